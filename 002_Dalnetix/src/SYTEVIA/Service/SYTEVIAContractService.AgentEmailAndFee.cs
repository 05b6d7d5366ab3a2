/*
 * Provides two transactional actions for contracts: one resolves an email template and a recipient
 * list for the contract's agent, the other writes a licence-fee commission as a percentage of the
 * contract's other commissions. Both read module settings from SyteviaSettingsProvider and look up
 * a contract field with ContractService.GetCoValueWithParent, whose out Guid is then used for a
 * second lookup or as the source contract. A failure returns false with an error dictionary keyed
 * by message code, holding the template name or contract id as its argument.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using Dalnetix.SYTEVIA.Service.Settings;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Newtonsoft.Json;
using Serilog;
using Spring.Transaction.Interceptor;

using Dalnetix.Core.Domain;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.ModuleSettings;

namespace Dalnetix.SYTEVIA.Service
{
    public partial class SYTEVIAContractService : IJOIContractService
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<SYTEVIAContractService>();

        private static readonly string[] ParentCommittedStates = { "SMLOUVA_AKTIVNI", "SMLOUVA_ZMENA_UDAJU" };

        private static JsonSerializerSettings JsonSettings = new JsonSerializerSettings()
                {ReferenceLoopHandling = ReferenceLoopHandling.Ignore, NullValueHandling = NullValueHandling.Ignore, MaxDepth = 1};

        /// <summary>
        /// Returns true with the template DTO and a comma-joined recipient list; on false,
        /// emailTemplate and to stay null and error holds one entry.
        /// </summary>
        [Transaction]
        public bool PrepareSyteviaEmailAgent(Guid contractId, 
                                         string emailTemplateName,
                                         out PrintTemplateDto emailTemplate,
                                         out string to,
                                         out Dictionary<string, List<string>> error)
        {
            emailTemplate = null;
            to = null;
            error = new Dictionary<string, List<string>>();
            
            SyteviaModuleSettingDto syteviaSettings = SyteviaSettingsProvider.Settings;

            // The template must match emailTemplateName exactly; if several match, the first one
            // listed is used.
            PrintTemplate printTemplate =
                    PrintTemplateDao.List(true)
                                    .FirstOrDefault(t => t.Name == emailTemplateName);

            if (printTemplate == null)
            {
                error.Add("ErrNoTemplateStartingWithFound", new List<string>() {emailTemplateName});
                return false;
            }

            emailTemplate = printTemplate.CreateDto();

            Guid ozGuid = Guid.Empty;
            
            string oz_Id = ContractService.GetCoValueWithParent(contractId,
                                                                "CF_EX_OZ",
                                                                out ozGuid);

            // If the contract gives no CF_EX_OZ value but the lookup reported a related record,
            // the field is read once more from that record; no further levels are tried.
            if (oz_Id == null && ozGuid != Guid.Empty)
            {
                oz_Id = ContractService.GetCoValueWithParent(ozGuid, "CF_EX_OZ", out ozGuid);
            }
            
            // A missing value and a value that is not a Guid get different error codes, but both
            // carry the contract id.
            if (oz_Id == null)
            {
                error.Add("ErrAgentNotFoundForContract", new List<string>() {contractId.ToString()});
                return false;
            }
            else if (!Guid.TryParse(oz_Id, out Guid agentId))
            {
                error.Add("ErrAgentIdInvalid", new List<string>() {contractId.ToString()});
                return false;
            }
            else
            {
                // This runs only when SendEmailToClient is set. Among the agent's workplaces with
                // a non-empty work email, those flagged IsMailAddress come first, because
                // descending order puts true before false, and the first address is taken.
                string clientEmail = 
                        syteviaSettings.SendEmailToClient
                                ? WorkplaceDao.PersonFindWithWorkplace(agentId, null)
                                              .Where(w => !string.IsNullOrEmpty(w.Address.EmailWork))
                                              .OrderByDescending(w => w.Address.IsMailAddress)
                                              .Select(w => w.Address.EmailWork)
                                              .FirstOrDefault()
                                : null;
                            
                // Union drops duplicates, and blank or null entries are filtered out. For example,
                // SendTo {"a@x","b@x"} with client "a@x" gives "a@x,b@x". If no address remains,
                // the result is an empty string and the method still returns true.
                to = string.Join(",", syteviaSettings.SendTo.Union(new[] {clientEmail})
                                                         .Where(s => !string.IsNullOrWhiteSpace(s)));
            }
            return true;
        }

        /// <summary>
        /// Pripise licencni poplatek v % z castky ostatnich provizi smlouvy, s datem z CF_M_DAY
        /// </summary>
        /// <param name="contractId">id smlouvy</param>
        /// <param name="error">chyby podle klice</param>
        [Transaction]
        public bool Action_SYTEVIA_LICENCE_FEE(Guid                                    contractId,
                                           out Dictionary<string, List<string>> error)
        {
            error = new Dictionary<string, List<string>>();
            
            SyteviaModuleSettingDto syteviaSettings = SyteviaSettingsProvider.Settings;
            
            Guid ramcovaSmlouvaGuidId = Guid.Empty;
            
            // The CF_M_DAY value becomes the commission date, and the out Guid becomes the
            // commission's source contract, so both must be present.
            string dateStr = ContractService.GetCoValueWithParent(contractId,
             "CF_M_DAY",
                out ramcovaSmlouvaGuidId);

            if (dateStr == null)
            {
                error.Add("ErrDateFieldNotFound", new List<string>() {contractId.ToString()});
                return false;
            }
            else if (ramcovaSmlouvaGuidId == Guid.Empty)
            {
                error.Add("ErrRamcovaProvizniSmlouvaNotFound", new List<string>() {contractId.ToString()});
                return false;
            }

            // Only the first existing LICENCE_FEE commission of the contract is reused.
            ContractCommissionDto licenceFeeContractCommission =
                    ContractService.ListContractCommissionsForContract(contractId,
                                    ContractCommissionTypes.ET.Where(t => t.Key == "LICENCE_FEE").Select(t => t.Id).ToList())
                                   .FirstOrDefault();
            
           // The base sums every commission type except LICENCE_FEE, so the fee never counts
           // toward its own base.
           decimal commisionFromContractAmount =
                   ContractService.GetCommisionAmount(contractId,
                                 new List<Guid>(ContractCommissionTypes.ET
                                                                       .Where(t => t.Key != "LICENCE_FEE")
                                                                       .Select(t => t.Id)));
            
            // Percentage is a whole-number percent: with a base of 20000 and a setting of 5, the
            // fee is 20000 × 5 / 100 = 1000.
            decimal newValue = commisionFromContractAmount * syteviaSettings.LicenceFeePercentage/100; 
            
            // DateTime.Parse throws on text that is not a date in the current culture, and this
            // happens before anything is saved.
            var tryParseDate = dateStr == null ? DateTime.MinValue : DateTime.Parse(dateStr);
            // Every field is overwritten, so running the action again recalculates the fee instead
            // of adding a second one.
            if (licenceFeeContractCommission != null)
            {
                licenceFeeContractCommission.Amount = newValue;
                licenceFeeContractCommission.CommissionBase = commisionFromContractAmount;
                licenceFeeContractCommission.Date = tryParseDate;
                licenceFeeContractCommission.SourceContract = new ContractDto {Id = ramcovaSmlouvaGuidId};
                licenceFeeContractCommission.ProfitingContract = new ContractDto {Id = contractId};

                ContractService.SaveContractCommission(licenceFeeContractCommission);
            }
            else
            {
                // With no existing fee, the same source contract, base, amount, contract and date
                // are handed to CreateCommission under the LICENCE_FEE key.
                CreateCommission(
                    ramcovaSmlouvaGuidId,
                    "LICENCE_FEE",
                    commisionFromContractAmount,
                    newValue,
                    contractId,
                    tryParseDate);
            }
            
            return true;
        }
    }
}
