using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Common.Service.Contract.Dto;
using Welvolor.StateMachine;

namespace Dalnetix.Contract.Service.Contract
{    
    /// <summary>
    /// Interfaccia del service per la gestione dei Contratti.
    /// </summary>
    public interface IContractService : IContractFormService
    {

        /// <summary>
        /// Esegue la ricerca dei contratti filtrati per fornitore, in base all'autorizzazione dell'operatore loggato.
        /// </summary>
        PagedDataDto<ContractDto> SearchWithPaging(Guid? supplierId, PagingInfoDto paging,
            SortingInfoDto sorting);

        /// <summary>
        /// Esegue la ricerca dei contratti specificando pochi filtri non grafici.
        /// </summary>
        List<ContractDto> Search(Guid? supplierId = null, IList<Guid> stateIds = null, bool loadSubContracts = false, params string[] typeKeys);

        /// <summary>
        /// Recupero di un contratto del caricamento dei sotto contratti.
        /// </summary>
        ContractDto Find(Guid contractId, bool loadSubContracts = false);
        /// <summary>
        /// Recupera un contratto in forma light, quindi senza attachments, senzxa rme dipendenze.
        /// </summary>
        /// <param name="contractId">Id del contratto da recuperare.</param>
        /// <returns>Il contratto.</returns>
        ContractDto FindLigthweigth(Guid contractId);

        /// <summary>
        /// Recupero della lista dei template del contratto filtrati per ruoli.
        /// </summary>
        List<ContractTemplateDto> ListTemplatesFor(ContractDto dto);


        /// <summary>
        /// If roles is left null, it is up to the implementation to decide how templates are
        /// filtered by role.
        /// </summary>
        List<ContractTemplateDto> ListTemplatesFor(Guid stateId, Guid typeId, List<Guid> roles = null);

        /// <summary>
        /// Lists the roles that can use a template for the given state and type pair.
        /// </summary>
        List<RoleDto> ListRolesForTemplate(Guid templateId, Guid stateId, Guid typeId);

        /// <summary>
        /// Stampa del contratto.
        /// </summary>
        string Print(Guid contractId, Guid? templateId, bool pdf, bool includeSeed, byte[] seedImage);

        /// <summary>
        /// Esposizione parametri configurazione SmartContract.
        /// </summary>
        ContractModuleSettingDto GetSetting();

        /// <summary>
        /// Recupera la lista degli attachments di un Contratto
        /// </summary>
        /// <param name="withDependant">Per caricare le dipendenza dell'attachment (note, copie ecc.)</param>
        List<CoAttachmentDto> GetCoAttachments(Guid contractId, bool withDependant = true);

        /// <summary>
        /// Recupera un attachment per id.
        /// </summary>
        CoAttachmentDto GetCoAttachment(Guid attachmentId);

        /// <summary>
        /// Cancella un allegato associato ad un contratto.
        /// </summary>
        void DeleteCoAttachment(Guid coAttachmentId, Guid? binaryId);

        /// <summary>
        /// Recupera il proprietario del contratto e due info aggiuntive che possono servire nel form.
        /// </summary>
        PersonSimpleDto GetUserInfo(Guid contractId);

        /// <summary>
        /// Recupera il contratto e un flag per sapere se ci sono fratelli precedenti.
        /// </summary>
        ContractDto FindWithParentAndSiblings(Guid contractId);

        /// <summary>
        /// The searchingProfiting flag chooses which side of the commission relationship to search
        /// for; searchText narrows the candidates.
        /// </summary>
        List<ContractDto> SearchAvailableContractsForCommission(ContractDto contractDto,
            bool searchingProfiting, string searchText);

        /// <summary>
        /// Looks up a commission record by its own id, not by a contract id.
        /// </summary>
        ContractCommissionDto GetContractCommission(Guid ContractCommissionId);

        /// <summary>
        ///  Funzione di caricamento del singolo contratto per la generazione del display name unico
        /// </summary>
        ContractDto FindWithCustomDisplayName(Guid contractId, bool loadSubContract = false);

        /// <summary>
        /// One call covers both saving a new commission and updating an existing one.
        /// </summary>
        void SaveContractCommission(ContractCommissionDto ContractCommissionDto);

        void DeleteContractCommission(Guid id);


        /// <summary>
        /// Calcola il totale delle commsissioni sul singolo contratto
        /// </summary>
        /// <param name="commissiontypes">Per filtrare tra ASSENZA PREMIO, COMMISSIONE PRINCIPALE (profiting/non profitting)</param>
        decimal GetCommisionAmount(Guid contractId, List<Guid> commissiontypes = null);
        /// <summary>
        /// The parameters are written in PascalCase, unlike the other members, so callers that use
        /// named arguments must match that spelling.
        /// </summary>
        List<ContractTemplateDto> GetTemplatesForUserRightsAndState(
            IEnumerable<Guid> RoleIds, Guid CoStateId, Guid CoTypeId);

        /// <summary>
        /// A null commissiontypes means no filter by commission type, the same convention as the
        /// amount and count queries.
        /// </summary>
        IEnumerable<ContractCommissionDto> ListContractCommissionsForContract(Guid ContractId, List<Guid> commissiontypes = null);

        /// <summary>
        /// Calcola il numero delle commsissioni sul singolo contratto
        /// </summary>
        /// <param name="commissiontypes">Per filtrare tra ASSENZA PREMIO, COMMISSIONE PRINCIPALE (profiting/non profitting)</param>
        int GetCommisionCount(Guid contractId, List<Guid> commissiontypes = null);

        /// <summary>
        /// Builds summaries for a whole set of contracts in one call, which avoids one query per
        /// contract.
        /// </summary>
        IEnumerable<ContractCommissionSummaryDto> ListContractCommissionSummaries(IEnumerable<ContractDto> contracts);

        /// <summary>
        /// Salvataggio di un allegato.
        /// </summary>
        /// <param name="contractId">Id del contratto.</param>
        /// <param name="fileName">Nome del file da allegare.</param>
        /// <param name="data">Dati del file da allegare.</param>
        OperationResultDto<CoAttachmentDto> SaveCoAttachment(Guid contractId, string fileName, byte[] data);

        /// <summary>
        /// Estraggo il valore di un campo del controverso passando la chiave anche
        /// se associato al parent contratto.
        /// </summary>
        string GetCoValueWithParent(Guid contractId,
            string coFieldKey,
            out Guid ParentContractId);

        /// <summary>
        /// The parameters arrive as a single string, and stateFromId is optional so an action can
        /// run without a known starting state.
        /// </summary>
        Task<IActionResult> ExecuteAction(string action, string parameters, Guid contractId, Guid? stateFromId);
        /// <summary>
        /// Gives back the suggested file name and a map of errors as out values; the errors are
        /// grouped by a string key with a list of messages for each.
        /// </summary>
        string PrepareExportPdf(Guid contractId, Guid contractStateId, Guid contractTypeId, List<Guid> roles, string templateName, out string suggestedFileName, out Dictionary<string, List<string>> error);

        /// <summary>
        /// The lookup goes by template name, so names have to be unique for the result to be
        /// predictable.
        /// </summary>
        ContractTemplateDto FindContractTemplateByName(string wordTemplate);
    }
}
