using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.Dto;

namespace Dalnetix.SYTEVIA.Service.Contract
{
    public interface IJOIContractService
    {
        IList<SYTEVIAGroupedContractDto> GetContracts();
        /// <summary>
        /// A two-argument call such as GetGroupedContract(ContractType.Gold, false) binds to this
        /// overload, because it needs no default filled in. The false therefore sets
        /// useTransactionFind, not onlyActive, so name the argument to reach the next overload.
        /// </summary>
        SYTEVIAGroupedContractDto GetGroupedContract(ContractType contractType, bool useTransactionFind = true);
        SYTEVIAGroupedContractDto GetGroupedContract(ContractType contractType, bool onlyActive, bool useTransactionFind = true);
        SYTEVIAContractDto GetContract(Guid idContract, bool loadAttachments = true);
        SYTEVIAContractDto GetContractWithConcept(Guid contractId);
        decimal GetEvaluation(SYTEVIAGroupedContractDto contract);
        decimal GetLastEvaluation(SYTEVIAGroupedContractDto contract);
        /// <summary>
        /// Overloaded by argument type: a contract id yields CoAttachmentDto items, a ContractType
        /// yields SyteviaContractAttachmentDto items.
        /// </summary>
        List<CoAttachmentDto> GetAttachments(Guid contractId);
        List<SyteviaContractAttachmentDto> GetAttachments(ContractType contractType);
        List<SyteviaPersonDto> GetClientsForAgent(Guid? personId = null, bool ownClientOnly = false);
        List<SyteviaAgentContractDto> GetContractsForAgent(Guid? personId = null);
        List<PersonSimpleDto> GetOZForPerson(Guid? personId = null);
        PersonSimpleDto GetUserInfo(Guid userId);
        CoAttachmentDto GetAttachment(Guid attachmentId);
        List<EvaluationList> GetEvaluationHistory(ContractType contractType);
        List<AbsoluteValueList> GetAbsoluteValue(SYTEVIAGroupedContractDto contractDto);
        List<ContractValueDto> GetCalculatedFields(Guid contractId, string contractTypeKey, List<ContractValueDto> dirtyFields, List<KeyValuePair<string, string>> SYTEVIA_CALC_fiels_copied_from_parent);
        IList<SYTEVIAGroupedContractDto> GetPublicContracts(string[] contractType);
        List<SyteviaContractAttachmentDto> GetPublicAttachments(string contractType);
        /// <summary>
        /// ResolveContractType turns a string into ContractType, and
        /// MapContractTypeToPublicDocumentType turns a ContractType back into a string, the form
        /// that GetPublicContracts and GetPublicAttachments accept.
        /// </summary>
        ContractType ResolveContractType(string type);
        string MapContractTypeToPublicDocumentType(ContractType mainContractType);
        string GetPublicProfileDocumentContractType();
        SyteviaContactDetailDto GetSyteviaPersonDetail(Guid id);
        OperationResultDto SavePerson(SyteviaContactDetailDto dto);
        bool Action_SYTEVIA_PROVIZE(Guid contractId);
        List<RamcovaSmlouva> GetActiveRamcoveSmlouvy(IEnumerable<Guid> suppliers);
        /// <summary>
        /// Returns nothing; percentage picks a figure per RamcovaSmlouva, and maxPercentPaid is
        /// 100m when omitted.
        /// </summary>
        void CalcCurrentCommission(decimal baseAmount, IEnumerable<Guid> suppliers, List<RamcovaSmlouva> ramcoveSmlouvy, Func<RamcovaSmlouva, decimal> percentage, decimal maxPercentPaid = 100m);
        void UpdateCommissions(Guid contractId, string commissionType, List<RamcovaSmlouva> commissions, decimal baseAmount, DateTime commissionDate);
        decimal GetContractValue(SYTEVIAContractDto contract, DateTime? date = null);
        bool Action_SYTEVIA_STAV_COMMISSION_get_Todo(out List<StavCommissionTodo> todo, out Dictionary<Guid, List<Guid>> managers, Guid? id);
        bool Action_SYTEVIA_STAV_COMMISSION_execute(StavCommissionTodo todo, Dictionary<Guid, List<Guid>> managers, Guid? id);
        /// <summary>
        /// Unlike the Action pairs this pair returns void, and the RamcovaSmlouva list produced
        /// here goes to ProcessVyroci_execute along with the managers map.
        /// </summary>
        void ProcessVyroci_get_Todo(out List<VyrociTodo> todo, out Dictionary<Guid, List<Guid>> managers, out List<RamcovaSmlouva> ramcoveSmlouvy);
        void ProcessVyroci_execute(VyrociTodo todo, Dictionary<Guid, List<Guid>> managers, List<RamcovaSmlouva> ramcoveSmlouvy);
        /// <summary>
        /// newState comes out with the work list and is passed to each
        /// Action_SYTEVIA_NETTO_CALC_execute call.
        /// </summary>
        bool Action_SYTEVIA_NETTO_CALC_get_Todo(out List<SyteviaNettoDto> todo, out DramerexTypeDto newState, Guid? id = null);
        bool Action_SYTEVIA_NETTO_CALC_execute(SyteviaNettoDto dto, DramerexTypeDto newState, Guid? id = null);
        /// <summary>
        /// The copied-field pairs returned here go back unchanged into Action_SYTEVIA_CALC_execute
        /// and into GetCalculatedFields.
        /// </summary>
        void Action_SYTEVIA_CALC_get_todo(out List<ContractDto> todo, out List<ContractFieldDto> fields, out DramerexTypeDto newState, out List<KeyValuePair<string, string>> SYTEVIA_CALC_fiels_copied_from_parent, Guid? id = null);
        bool Action_SYTEVIA_CALC_execute(ContractDto todo, List<ContractFieldDto> fields, DramerexTypeDto newState, List<KeyValuePair<string, string>> SYTEVIA_CALC_fiels_copied_from_parent, Guid? id = null);
        void SwitchStateForStavContracts(string inputStateKeys, string outputStateKey);
        List<ContractCommissionSummaryDto> GetCommisionSummariesForAgent(Guid? agentId = null);
        IDictionary<ContractDto, IEnumerable<ContractCommissionDto>> GetCommisionsForAgent(Guid? agentId = null);
        PersonSimpleDto FindPerson(Guid id);
        void RefreshClientsForAgent();
        void RefreshContractsForAgent();
        List<string> GetObmysleneOsoby(Guid personId);
        List<ContractNoteDto> ListNotesForContract(Guid contractId);
        bool CanSeeContract(Guid id);
        /// <summary>
        /// C# requires every out parameter to be assigned before a normal return, so callers always
        /// receive emailTemplate, to and the error map of string keys to message lists, whatever
        /// string comes back.
        /// </summary>
        string PrepareSyteviaExport(Guid contractId, Guid contractPersonId, Guid contractStateId, Guid contractTypeId, List<Guid> roles, out PrintTemplateDto emailTemplate, out string to, out Dictionary<string, List<string>> error);
        bool Action_SYTEVIA_LICENCE_FEE(Guid contractId, out Dictionary<string, List<string>> error);
        /// <summary>
        /// Shares the out parameters of PrepareSyteviaExport but returns bool;
        /// PrepareSyteviaEmailAgent differs only in taking no contractPersonId.
        /// </summary>
        bool PrepareSyteviaEmail(Guid contractId, Guid contractPersonId, string emailTemplateName, out PrintTemplateDto emailTemplate, out string to, out Dictionary<string, List<string>> error);
        bool PrepareSyteviaEmailAgent(Guid contractId, string emailTemplateName, out PrintTemplateDto emailTemplate, out string to, out Dictionary<string, List<string>> error);
    }
}
