/*
 * Serves contracts to callers as DTOs: it loads them through the contract DAOs, adds entries,
 * values, state-change dates and subcontracts, and returns lists, pages or single records.
 * Printing picks a Word template by id or by state, type, manufacturer and the user's roles, then
 * fills a placeholder dictionary from several sources and writes the result to a temporary file.
 * State changes go through the injected state machine with a process built by ProcessFactory, and
 * they clear the cached contract entry afterwards. The rest covers attachments stored as binary
 * data, commission records, the dynamic form made of group boxes and fields, and copying form
 * values onto contract properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using PRIVONOR.Core;
using Dalnetix.Audit.Contract;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.Contract.Service.StateMachine;
using Dalnetix.Contract.StateMachine;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.StateMachine;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Resources.Strings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.Helper;
using Dalnetix.StateMachine.Helper.Dto;
using Serilog;
using Spring.Objects.Factory;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Contract.Service
{
    /// <summary>
    /// Implements both the contract service and the contract form service on one instance. Every
    /// collaborator is a settable property, so they must all be assigned before any method runs.
    /// </summary>
    public class ContractService : IContractService, IContractFormService
    {
        /// <summary>
        /// Prefix for the cache keys this service touches. It is followed by a contract id when a
        /// contract's entry is dropped after an action, and by "ValidTrns_" plus a user id for the
        /// per-user transition list.
        /// </summary>
        private const string CacheRegionName = "ContractMgmt_";

        #region Dao

        public IContractDao ContractDao { get; set; }
        public IContractCommissionDao ContractCommissionDao { get; set; }
        public Dalnetix.Contract.Dao.Contract.ICoAttachmentDao CoAttachmentDao { get; set; }
        public IContractTemplateDao ContractTemplateDao { get; set; }
        public ICostCenterDao CostCenterDao { get; set; }
        public ICoGroupBoxDao CoGroupBoxDao { get; set; }
        public ICoFieldDao CoFieldDao { get; set; }
        public ICoValueDao CoValueDao { get; set; }

        #endregion Dao

        #region Services

        /// <summary>
        /// Source of the module settings. These give the print entry limit, the print formatting
        /// options and the commission type pairs.
        /// </summary>
        public Dto.Helper.ContractSettingsProvider SettingsProvider { get; set; }
        public IWorkplaceDao WorkplaceDao { get; set; }
        public IInstitutionDao InstitutionDao { get; set; }
        public ISecurityService SecurityService { get; set; }
        public Tools.Service.Contract.IExportService ExportService { get; set; }
        public IBinaryDataDao BinaryDataDao { get; set; }
        public IPrintTemplateDao PrintTemplateDao { get; set; }
        public Dalnetix.StateMachine.IDalnetixStateMachine StateMachine { get; set; }
        public ICacheService CacheService { get; set; }
        /// <summary>
        /// Calls GetPersisted again on every read instead of storing the model. Methods that read
        /// it twice, such as PerformAction, fetch it twice.
        /// </summary>
        public Welvolor.StateMachine.IStateModel StateModel => ModelPersistence.GetPersisted(ContractStates.ET.GroupKey);
        public Welvolor.StateMachine.IStateModelPersistenceSupport ModelPersistence { get; set; }
        public ProcessFactory ProcessFactory { get; set; }
        public PrintHelper PrintHelper { get; set; }
        /// <summary>
        /// Optional. When null, Print skips the custom replacement builders and uses only its
        /// built-in dictionaries.
        /// </summary>
        public IResolver CustomReplacersResolver { get; set; }


        #endregion Services

        #region ContractService

        /// <summary>
        /// Searching of contracts for pages
        /// </summary>
        public PagedDataDto<ContractDto> SearchWithPaging(
            Guid? supplierId,
            PagingInfoDto paging,
            SortingInfoDto sorting)
        {
            // Paging and sorting are done by the DAO. TotalItems is the full match count, not the
            // size of the current page.
            var finds = ContractDao.Search(supplierId, paging: paging, sorting: sorting);
            return new PagedDataDto<ContractDto>(MakeList(finds.CurrentData), finds.TotalItems);
        }

        [TransactionAttribute(ReadOnly = true)]
        private static List<ContractDto> MakeList(IEnumerable<ContractDomain> data)
        {
            // Turns each domain contract into a list row. It adds the date of the state change,
            // the summed entry amount and the field values, but not the entries themselves.
            var result = new List<ContractDto>();
            foreach (var c in data)
            {
                var dto = c.CreateDto();
                // Picks the newest history record whose Id matches the current state's Id. Its
                // Date becomes StateChangeDate, which stays unset when no record matches.
                var s = c.States.OrderByDescending(s => s.Date).FirstOrDefault(s => s.Id == c.State.Id);
                if (s != null)
                {
                    dto.StateChangeDate = s.Date;
                }

                // A contract with no Entries collection gets a total of 0. Otherwise every entry's
                // Amount is summed, for example 100 and 50 give 150.
                dto.TotalAmount = c.Entries?.Sum(e => e.Amount) ?? 0;
                dto.Values = c.Values?.Select(ContractExt.CreateDto).ToList();
                result.Add(dto);
            }

            return result;
        }

        [TransactionAttribute(ReadOnly = true)]
        public List<ContractDto> Search(Guid? supplierId = null, IList<Guid> stateIds = null,
            bool loadSubContracts = false,
            params string[] typeKeys)
        {
            // Type keys are turned into type ids by matching them against ContractTypes.ET. Keys
            // with no match are dropped, and when no keys are passed the DAO receives an empty id
            // array.
            var contracts = MakeList(ContractDao.Search(supplierId, stateIds,
                typeIds: ContractTypes.ET.Where(t => typeKeys.Any(x => x == t.Key)).Select(x => x.Id).ToArray()).
                CurrentData);
          
            if (loadSubContracts)
            {
                foreach (ContractDto contract in contracts)
                {
                    // Each subcontract is loaded in full through Find, one query per subcontract.
                    // Find returns null for deleted ones, so such a subcontract shows up as a null
                    // element in the list.
                    contract.Contracts =
                        ContractDao.FindSubcontracts(contract.Id)
                            .Select(x => Find(x.Id))
                            .ToList<ContractDto>();
                }
            }

            return contracts;
        }

        [TransactionAttribute(ReadOnly = true)]
        [LogOptions(Level = Serilog.Events.LogEventLevel.Debug)]
        public ContractDto Find(Guid contractId, bool loadSubContract = false)
        {
            // A missing contract and one flagged Deleted are both returned as null, so callers
            // cannot tell the two apart.
            ContractDomain contract = ContractDao.Find(contractId);

            if (contract == null || contract.Flag == ObjectState.Deleted)
            {
                return null;
            }

            var contractDto = contract.CreateDto();

            contractDto.Entries = contract.Entries?.Select(ContractExt.CreateDto).ToList();
            contractDto.Values = contract.Values?.Select(ContractExt.CreateDto).ToList();

            if (loadSubContract)
            {
                // The recursive Find calls use the default loadSubContract = false, so only one
                // level of subcontracts is loaded.
                contractDto.Contracts = ContractDao.FindSubcontracts(contractId).Select(x => Find(x.Id)).ToList();
            }

            return contractDto;
        }


        /// <summary>
        /// Returns only the basic DTO from CreateDto, without entries, values or subcontracts.
        /// Missing and deleted contracts give null, as in Find.
        /// </summary>
        public ContractDto FindLigthweigth(Guid contractId)
        {
            ContractDomain contract = ContractDao.Find(contractId);

            if (contract == null || contract.Flag == ObjectState.Deleted)
            {
                return null;
            }

            return contract.CreateDto();
        }


        [TransactionAttribute(ReadOnly = true)]
        public ContractDto FindWithCustomDisplayName(Guid contractId, bool loadSubContract = false)
        {
            // Unlike Find, this method does not check the Deleted flag. A soft-deleted contract is
            // still returned here.
            ContractDomain contract = ContractDao.Find(contractId);

            if (contract == null)
            {
                return null;
            }

            // The DTO's display number is replaced by the name that CommissionCustomDisplayName
            // builds from the domain object.
            ContractDto contractDto = contract.CreateDtoWithCustomDisplayNumber(contract.CommissionCustomDisplayName());
            contractDto.Entries = contract.Entries?.Select(ContractExt.CreateDto).ToList();
            contractDto.Values = contract.Values?.Select(ContractExt.CreateDto).ToList();

            if (!loadSubContract)
            {
                return contractDto;
            }

            // The subcontracts go through Find, so they carry the standard display number rather
            // than the custom one, and deleted ones come back as null.
            contractDto.Contracts = ContractDao.FindSubcontracts(contractId).Select(x => Find(x.Id)).ToList();

            return contractDto;
        }


        [TransactionAttribute(ReadOnly = true)]
        public ContractDto FindWithParentAndSiblings(Guid contractId)
        {
            ContractDomain contract = ContractDao.Find(contractId);

            if (contract == null)
            {
                return null;
            }

            var contractDto = contract.CreateDto();
            contractDto.Entries = contract.Entries?.Select(ContractExt.CreateDto).ToList();
            contractDto.Values = contract.Values?.Select(ContractExt.CreateDto).ToList();

            // The parent DTO produced by CreateDto is filled in further: it gets its entries and
            // values, and its subcontracts (the siblings) are loaded through Find.
            if (contractDto.ParentContract != null)
            {
                contractDto.ParentContract.Entries = contract.ParentContract?.Entries?.Select(ContractExt.CreateDto).ToList();
                contractDto.ParentContract.Values = contract.ParentContract?.Values?.Select(ContractExt.CreateDto).ToList();
                contractDto.ParentContract.Contracts =
                    ContractDao.FindSubcontracts(contractDto.ParentContract.Id)
                        .Select(x => Find(x.Id))
                        .ToList<ContractDto>();
            }


            return contractDto;
        }
        #endregion ContractService

        #region PrintSupport

        [TransactionAttribute(ReadOnly = true)]
        public List<ContractTemplateDto> ListTemplatesFor(ContractDto dto)
        {
            // Uses the DTO's current state and type. Because roles is left null, the current
            // user's roles are applied.
            return ListTemplatesFor(dto.State.Id, dto.Type.Id);
        }

        [TransactionAttribute(ReadOnly = true)]
        public List<ContractTemplateDto> ListTemplatesFor(Guid stateId, Guid typeId, List<Guid> roles = null)
        {
            // The manufacturer argument is null here. When roles is null, the ids of the current
            // user's roles are looked up and used instead.
            var registries = ContractTemplateDao
                .Find(stateId, typeId, null, roles ?? SecurityService.GetUserRoles(SecurityService.CurrentUser.Login).Select(r => r.Id));
            return registries.Select(t => t.CreateDto()).ToList();
        }

        [TransactionAttribute(ReadOnly = true)]
        public ContractTemplateDto FindContractTemplateByName(string wordTemplate)
        {
            // Matches the name exactly and case-sensitively. With several templates of the same
            // name, the first one returned by the DAO wins.
            var templates = ContractTemplateDao.List(true);
            var template = templates.FirstOrDefault(t => t.Name == wordTemplate);

            if (template == null)
            {
                return null;
            }

            return template.CreateDto();
        }

        [TransactionAttribute(ReadOnly = true)]
        public List<RoleDto> ListRolesForTemplate(Guid templateId, Guid stateId, Guid typeId)
        {
            var userRoles = SecurityService.GetUserRoles(SecurityService.CurrentUser.Login);
            // Only the template's roles for this state and type that the current user also holds
            // are returned. The result is the intersection of the two role sets.
            return ContractTemplateDao.GetRolesForTemplate(templateId, stateId, typeId)
                .Select(r => r.CreateDto())
                .Where(role => userRoles.Any(ur => ur.Id == role.Id)).ToList();
        }

        [TransactionAttribute(ReadOnly = true)]
        public string Print(Guid contractId, Guid? templateId, bool pdf = true, bool includeSeed = false,
            byte[]? seedImage = null)
        {
            // Builds a printed document for a contract and returns the path of a temporary file.
            // When templateId is null, a template is chosen from the contract's state and type,
            // the product's manufacturer and the user's roles.
            var contract = ContractDao.GetDetail(contractId);

            ContractTemplate template;
            if (templateId != null)
            {
                template = ContractTemplateDao.Find(templateId.Value, false);
            }
            else
            {
                // The manufacturer is filled in only when the contract has a product and that
                // product is found in Products.ET. Otherwise it stays null in the template search.
                Guid? manufacturerId1 = null;
                if (contract.Product != null)
                {
                    var product = Products.ET[contract.Product.Id];
                    if (product != null)
                    {
                        manufacturerId1 = product.Brand.ManufacturerId;
                    }
                }

                var roles = SecurityService.GetUserRoles(SecurityService.CurrentUser.Login).Select(r => r.Id).ToList();

                var templates = ContractTemplateDao.Find(contract.State.Id, contract.Type.Id,
                    manufacturerId1, roles);

                // With more than one match a warning is logged and the first template in DAO order
                // is used. For example, two matches print with the first one.
                if (templates.Count > 1)
                {
                    Log.Warning("Find multiple print templates, choosing first one");
                }

                template = templates.FirstOrDefault();
            }

            if (template == null)
            {
                // Reached both when the given id finds no template and when the automatic search
                // finds none.
                throw new ArgumentOutOfRangeException(nameof(templateId), "Can't find valid print template");
            }

            // Only placeholders that actually occur in the template are kept in the final
            // dictionary. The one exception is the table merge fields added below.
            var usedPlaceholders = ExportService.GetPlaceholdersFromTemplate(template.Data).ToList();

            var values = BuildDictionaryForReplacements(contract);

            // DAO-built values go in only for placeholders the template uses. Dictionary.Add
            // throws on a key that is already present, so these keys must not clash with the ones
            // PrintHelper and the cost-center code produced.
            var dict2 = ContractDao.BuildDictionaryForReplacements(contractId, template.Id);
            foreach (var kvp in dict2)
            {
                if (usedPlaceholders.Contains(kvp.Key))
                {
                    values.Add(kvp.Key, kvp.Value);
                }
            }
            // Add Custom Replace Dictioronaries From other Resolvers besides default
            if (CustomReplacersResolver != null)
            {
                // All builders registered under this name add their entries to the same
                // dictionary, under the same used-placeholder filter. A key that two sources
                // produce makes Add throw.
                var placeholderBuilders = CustomReplacersResolver.Resolve<List<ICustomReplaceDictionaryBuilder>>("ContractCustomReplaceDictionaryBuilder");
                foreach (var kvp in placeholderBuilders.SelectMany(b => b.BuildDictionaryForReplacement(contract)))
                {
                    if (usedPlaceholders.Contains(kvp.Key))
                    {
                        values.Add(kvp.Key, kvp.Value);
                    }
                }
            }

            // Drops the built-in placeholders the template does not use. It runs before the table
            // fields are added, so those are never filtered.
            values = values.Where(x => usedPlaceholders.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);


            // Merge fields for tables are added without any filter. They must not share a key with
            // anything already in the dictionary.
            var tableReplacements = ContractDao.BuildMergeFieldsForReplacements(contractId, template.Id);
            foreach (var kvp in tableReplacements)
            {
                values.Add(kvp.Key, kvp.Value);
            }


            var doc = ExportService.FillTemplate(template.Data, pdf, values, includeSeed: includeSeed, createUserLogin: SecurityService.CurrentUser.Login, seedImage: seedImage, useDocX: false);

            // The file gets a random name in the temp folder with a .pdf or .doc extension. The
            // caller receives the path and must remove the file itself.
            var fileName = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), (pdf ? ".pdf" : ".doc")));
            File.WriteAllBytes(fileName, doc);
            return fileName;
        }


        /// <summary>
        /// Builds the default placeholders. PrintHelper fills the general contract data, then the
        /// cost-center entries are numbered from zero as [CCENTERn_…] keys.
        /// </summary>
        private Dictionary<string, object> BuildDictionaryForReplacements(ContractDomain contract)
        {
            var cfgMaxEntries = GetSetting().MaxEntriesCount;
            var result = new Dictionary<string, object>();

            var printHelperSettings = new PrintHelper.PrintHelperSettings()
            {
                MaxEntryCount = cfgMaxEntries,
                UPKeys = SettingsProvider.Settings.OwnerUPKeysForPrint,
                ExportNumbersWithThousandSeparator = SettingsProvider.Settings.ExportNumbersWithThousandSeparator,
                PrintSeparatorForMultiValue = SettingsProvider.Settings.PrintSeparatorForMultiValue,
                NumberDecimalDigits = SettingsProvider.Settings.PrintNumberDecimalDigits
            };
            PrintHelper.PrepareData(result, contract, printHelperSettings);

            // Uses the abbreviation of the first currency type in the enumeration, or an empty
            // string when there is none.
            var currencyPri = CurrencyTypes.ET.FirstOrDefault();
            var currencyPriAbbrev = currencyPri != null ? currencyPri.Abbrev : string.Empty;

            var i = 0;
            foreach (var entry in contract.Entries)
            {
                // Deleted entries and entries with a zero amount are skipped without using up a
                // slot number. For amounts 100, 0 and 50, slots 0 and 1 are filled and [CCENTER]
                // holds the first entry's cost-center number.
                if (entry.Flag == ObjectState.Deleted || entry.Amount == 0) continue;

                if (i == 0)
                {
                    result.Add("[CCENTER]", entry.CostCenter.No);
                }

                result.Add($"[CCENTER{i:0}_NAME]", $"{entry.CostCenter.Name} {entry.CostCenter.No}");
                result.Add($"[CCENTER{i:0}_CAPTION]", entry.CostCenter.Name);
                result.Add($"[CCENTER{i:0}_NO]", entry.CostCenter.No);
                // N2 formats with the current culture. For example, 1234.5 prints as "1,234.50"
                // under en-US.
                result.Add($"[CCENTER{i:0}_AMOUNT]", $"{entry.Amount:N2}");
                result.Add($"[CCENTER{i:0}_AMOUNTWPRICUR]", $"{entry.Amount:N2} {currencyPriAbbrev}");

                // The secondary-currency amount is always printed blank.
                result.Add($"[CCENTER{i:0}_AMOUNTWSECCUR]", "");

                result.Add($"[CCENTER{i:0}_AMOUNTDESC]", entry.AmountDescription);

                // One DAO call per printed entry. A cost center without a parent gets empty parent
                // placeholders, so templates never show an unfilled parent key.
                var parent = CostCenterDao.GetParent(entry.CostCenter.Id);
                if (parent != null)
                {
                    result.Add($"[CCENTER{i:0}_PARENT_NAME]", $"{parent.Name} {parent.No}");
                    result.Add($"[CCENTER{i:0}_PARENT_CAPTION]", parent.Name);
                    result.Add($"[CCENTER{i:0}_PARENT_NO]", parent.No);
                }
                else
                {
                    result.Add($"[CCENTER{i:0}_PARENT_NAME]", $"");
                    result.Add($"[CCENTER{i:0}_PARENT_CAPTION]", $"");
                    result.Add($"[CCENTER{i:0}_PARENT_NO]", $"");
                }
                i++;
            }

            // When no entry was printed, [CCENTER] is set to empty, unless PrintHelper already put
            // that key in.
            if (i == 0 && !result.ContainsKey("[CCENTER]"))
            {
                result.Add("[CCENTER]", String.Empty);
            }

            // Pads empty placeholders up to the configured maximum so unused slots in the template
            // print blank. For example, with 2 printed entries and MaxEntriesCount 5, slots 2, 3
            // and 4 get empty strings. If more entries than the maximum were printed, nothing is
            // padded.
            for (int j = i; j < cfgMaxEntries; j++)
            {
                result.Add($"[CCENTER{j:0}_NAME]", "");
                result.Add($"[CCENTER{j:0}_CAPTION]", "");
                result.Add($"[CCENTER{j:0}_NO]", "");
                result.Add($"[CCENTER{j:0}_AMOUNT]", "");
                result.Add($"[CCENTER{j:0}_AMOUNTWPRICUR]", "");
                result.Add($"[CCENTER{j:0}_AMOUNTWSECCUR]", "");
                result.Add($"[CCENTER{j:0}_AMOUNTDESC]", "");
                result.Add($"[CCENTER{j:0}_PARENT_NAME]", "");
                result.Add($"[CCENTER{j:0}_PARENT_CAPTION]", "");
                result.Add($"[CCENTER{j:0}_PARENT_NO]", "");
            }

            return result;
        }

        #endregion PrintSupport

        #region StateMachineSupport

        [TransactionAttribute]
        public async Task<ActionResultDto<ContractDto>> PerformAction(ContractDto dto,
            string actionId,
            List<UserInput> userInputs = null, CancellationToken ct = default)
        {
            // Both arguments are checked up front. A null contract or action fails before any
            // process is built.
            Spring.Util.AssertUtils.ArgumentNotNull(dto, "contract");
            Spring.Util.AssertUtils.ArgumentNotNull(actionId, "action");
            // The process is built with the model marked valid and with the user inputs, then the
            // transition matching actionId is taken from the current state model.
            var process = ProcessFactory.CreateContractProcess(dto, StateModel, true, userInputs);
            var transition =
                await StateMachine.GetValidTransition(StateModel, process, null, actionId: actionId, ct: ct).ConfigureAwait(false);
            ActionResultDto<ContractDto> result;

            try
            {
                await StateMachine.ExecuteTransitionAsync(transition, process, ct).ConfigureAwait(false);
                result = process.GetActionResultDto<ContractDto>();
            }
            finally
            {
                // The contract's cache entry is removed even when the transition throws, so a
                // failed action still invalidates the cache.
                CacheService.Remove(CacheRegionName + dto.Id.ToString());
            }

            // The contract is reloaded through Find after the action, so the caller gets the
            // stored state rather than the process copy. A contract deleted by the action comes
            // back as null Data.
            result.Data = Find(result.Data.Id);
            return result;
        }

        [TransactionAttribute(ReadOnly = true)]
        public async Task<IList<ActionDto>> GetAvailableActions(ContractDto dto, bool modelStateIsValid = true, CancellationToken ct = default)
        {
            if (dto == null)
            {
                dto = new ContractDto { State = new Common.Service.Contract.Dto.DramerexTypeDto { Key = "__START__" } };
            }

            var process = ProcessFactory.CreateContractProcess(dto, StateModel, modelStateIsValid);
            IList<Welvolor.StateMachine.ITransition> trns = new List<Welvolor.StateMachine.ITransition>();
            try
            {
                trns = await StateMachine.GetValidTransitionsAsync(StateModel, process, null, ct: ct).ConfigureAwait(false);
            }
            catch (Welvolor.StateMachine.StateModelException ex)
            {
                // A StateModelException is logged and an empty action list is returned. Other
                // exceptions reach the caller.
                Log.Error(ex, ex.Message);
            }

            return trns.Localize(dto.State.Key).ToList();
        }

        public async Task<IEnumerable<TransitionDto>> GetValidTransitions(Guid? stateFrom = null, string requiredAction = null, CancellationToken ct = default)
        {
            // The cache is per user, because the transition check runs for a contract owned by the
            // current user.
            var cacheKey = CacheRegionName + "ValidTrns_" + SecurityService.CurrentUser.Id.ToString();
            var result = CacheService.Get<List<TransitionDto>>(cacheKey);
            if (result == null)
            {
                // The probe process has an empty contract id and marks every state of the model as
                // active. The state machine then returns each transition this user could take from
                // any state.
                var process = ProcessFactory.CreateContractProcess(new ContractDto(){Id = Guid.Empty,Owner=SecurityService.CurrentUser}, StateModel, true);
                process.ActiveStates = StateModel.States.Select(s => s.Id).ToList();
                result = (await StateMachine.GetValidTransitionsAsync(StateModel, process, null, ct: ct).ConfigureAwait(false)).Select(TransitionExt.Create)
                    .ToList();
                CacheService.Add(result,cacheKey);
            }
            
           // The cache holds the unfiltered list, and stateFrom and requiredAction are applied on
           // each call. The Where is lazy and is evaluated when the caller enumerates it.
           return result.Where(t =>
               (!stateFrom.HasValue || t.StateFrom == stateFrom)
               && (requiredAction==null || t.ActionIds.Contains(requiredAction)));


        }

        #endregion StateMachineSupport

        #region Settings

        [TransactionAttribute(ReadOnly = true)]
        public ContractModuleSettingDto GetSetting()
        {
            return SettingsProvider.Settings;
        }

        #endregion

        #region CoAttachment

        public List<CoAttachmentDto> GetCoAttachments(Guid contractId, bool withDependant = true)
        {
            // Whether attachments of dependent contracts are included depends on withDependant.
            var list = CoAttachmentDao.SearchWithDependantContracts(contractId, withDependant);

            var result = new List<CoAttachmentDto>();
            foreach (var coAttachment in list)
            {
                // Loads each attachment's binary data with its own DAO call, so the number of
                // queries grows with the number of attachments.
                result.Add(GetCoAttachmentDto(coAttachment, BinaryDataDao.Find(coAttachment.BinaryDataId, false)));
            }

            return result;
        }


        [TransactionAttribute]
        public OperationResultDto<CoAttachmentDto> SaveCoAttachment(Guid contractId, string fileName, byte[] data)
        {
            try
            {
                // The binary record is saved first because the attachment stores the id that this
                // save produces.
                var binaryData = new BinaryData
                {
                    FileName = fileName,
                    CompressedData = data
                };
                binaryData = BinaryDataDao.Save(binaryData);

                CoAttachment coAttachment = new CoAttachment
                {
                    BinaryDataId = binaryData.Id,
                    Contract = new ContractDomain { Id = contractId },
                    Name = fileName
                };

                coAttachment = CoAttachmentDao.Save(coAttachment);

                return new OperationResultDto<CoAttachmentDto>(GetCoAttachmentDto(coAttachment, binaryData));
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed result carrying the exception message, so callers
                // see no exception from this method.
                return new OperationResultDto<CoAttachmentDto>(ex.Message);
            }
        }

        [TransactionAttribute]
        public void DeleteCoAttachment(Guid coAttachmentId, Guid? binaryId)
        {
            // When the caller does not pass the binary id, it is read from the attachment before
            // the attachment is deleted. If the attachment is not found, the id stays null and no
            // binary data is deleted.
            if (binaryId == null)
            {
                binaryId = CoAttachmentDao.Find(coAttachmentId)?.BinaryDataId;
            }
            CoAttachmentDao.Delete(coAttachmentId);

            if (binaryId != null)
            {
                BinaryDataDao.Delete((Guid)binaryId);
            }
        }

        [TransactionAttribute]
        public CoAttachmentDto GetCoAttachment(Guid attachmentId)
        {
            var coAttachment = CoAttachmentDao.Find(attachmentId);

            // Assumes the attachment exists. The Find result is dereferenced without a null check.
            return GetCoAttachmentDto(coAttachment, BinaryDataDao.Find(coAttachment.BinaryDataId, false));
        }


        private CoAttachmentDto GetCoAttachmentDto(CoAttachment attachment,
            BinaryData binnaryData)
        {
            // The attachment type comes from the text after the last dot of the stored file name.
            // "report.final.pdf" gives ".pdf", and a name without a dot, such as "readme", gives
            // ".readme". Without binary data the type is Unknown and the data fields are null.
            var coAttachmentDto = new CoAttachmentDto
            {
                Id = attachment.Id,
                Name = attachment.Name,
                Status = AttachmentStatus.Unknown,
                Type = binnaryData != null
                    ? AttachmentDto.GetAttachmentType("." + binnaryData.FileName.Split('.').Last())
                    : AttachmentType.Unknown,
                Data = binnaryData?.CompressedData,
                FileName = binnaryData?.FileName,
                Updated = binnaryData?.Changedate,
                Contract = attachment.Contract.CreateDto(),
                BinaryDataId = binnaryData?.Id
            };
            return coAttachmentDto;
        }

        #endregion CoAttachment

        #region ExtSysDataSupport

        public PersonSimpleDto GetUserInfo(Guid contractId)
        {
            // The address prefers the first workplace whose address type is the company type.
            // Otherwise the first workplace's address is used, and a person with no workplaces
            // gets a null address.
            var person = ContractDao.GetUserInfo(contractId);

            var personDto = person.CreateDto();

            personDto.Address = person.Workplaces != null && person.Workplaces.Count > 0 ?
                (person.Workplaces.Any(x => x.Address != null &&
                                                                x.Address.AddressType != null &&
                                                                x.Address.AddressType.Key == AddressTypes.MapEnum(AddressTypes
                                                                    .AddressTypeEnum.Company)) ?
                    person.Workplaces.First(x => x.Address != null &&
                                                                x.Address.AddressType != null &&
                                                                x.Address.AddressType.Key == AddressTypes.MapEnum(AddressTypes
                                                                    .AddressTypeEnum.Company)).Address.CreateDto() :

                    person.Workplaces[0].Address.CreateDto()) : null;
            return personDto;
        }

        /// <summary>
        /// Adds one placeholder per address part. With no coValue the key is "[" + prefix + part +
        /// "]". With a coValue the prefix and part are inserted just before the last character of
        /// the field's placeholder, so "[SUPPL]" with prefix "W_" gives "[SUPPLW_CITY]". A null
        /// workplace gives empty values.
        /// </summary>
        private static void AddWorkplacePlaceholders(Dictionary<string, object> result, ContractValueDto coValue, Workplace w,
            string prefix)
        {
            var addressPrintParts = new Dictionary<string, string>
            {
                {"ADDLINE1", w == null ? string.Empty : w.Address.Line1 },
                {"CITY", w == null ? string.Empty : w.Address.City},
                {"ZIP",w == null ? string.Empty : w.Address.Zip},
                {"PRINTADDRESS", w == null ? string.Empty : w.Address.PrintName},
                {"PARISH", w == null ? string.Empty : w.Address.Parish},
                {"EMAILWORK", w == null ? string.Empty : w.Address.EmailWork},
                {"EMAILHOME", w == null ? string.Empty : w.Address.EmailHome},
                {"CELLPHONE", w == null ? string.Empty : w.Address.PhoneCell},
                {"PHONEWORK1", w == null ? string.Empty : w.Address.PhoneWork1},
                {"COUNTRY", w == null ? string.Empty : w.Address.Country == null ? string.Empty : Dalnetix.Resources.ET.Translations.GetLocalizedCountryName(w.Address.Country.Idno1, w.Address.Country.Name)}
            };

            foreach (var part in addressPrintParts)
            {
                var co_key = string.Format("{0}{1}", prefix, part.Key);
                var s = coValue == null ? ("[" + co_key + "]") : coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, co_key);
                // Add throws on a duplicate key, so each combination of prefix and field
                // placeholder may be added to a dictionary only once.
                result.Add(s, part.Value);
            }
        }

        /// <summary>
        /// Builds its keys the same way as the workplace placeholders. A null person gives empty
        /// values for every part.
        /// </summary>
        private static void AddPersonPlaceholders(Dictionary<string, object> result, ContractValueDto coValue, Person p, string prefix)
        {
            var personPrintParts = new Dictionary<string, string>
            {
                {"PRINTNAME", p == null ? string.Empty : p.PrintName},
                {"SORTNAME", p == null ? string.Empty : p.SortName},
                {"LASTNAME", p == null ? string.Empty : p.LastName},
                {"FIRSTNAME", p == null ? string.Empty : p.FirstName},
                {"TITLE1", p == null ? string.Empty : p.Title1},
                {"TITLE2", p == null ? string.Empty : p.Title2},
                {"BIRTHNUMBER", p == null ? string.Empty : p.BirthNumber},
                {"BIRTHDATE_SHORT", p?.BirthDate == null ? string.Empty : p.BirthDate.Value.ToShortDateString()},
                {"BIRTHDATE_d.M.yyyy", p?.BirthDate == null ? string.Empty : p.BirthDate != null ? p.BirthDate.Value.ToString("d.M.yyyy") : ""},
                {"ICO", p == null ? string.Empty : p.Ico},
                {"IDNO1", p == null ? string.Empty : p.Idno1 },
                {"IDNO2", p == null ? string.Empty : p.Idno2 },
                {"IDNO3", p == null ? string.Empty : p.Idno3 },
                {"PERSONTYPE", p == null ? string.Empty : p.PersonType == null ? string.Empty : p.PersonType.Name},
                {"GENDER", p == null ? string.Empty : p.Gender == "M" ? Messages.genderItemMale : p.Gender == "F" ? Messages.genderItemFemale : string.Empty},
                {"SALUTATION", p == null ? string.Empty : p.Gender == "M" ? Dalnetix.Resources.Resource.Localize(() => "SalutationMale") : p.Gender == "F" ? Dalnetix.Resources.Resource.Localize(() => "SalutationFemale") : Dalnetix.Resources.Resource.Localize(() => "SalutationUnknown")}
            };

            foreach (var part in personPrintParts)
            {
                var co_key = string.Format("{0}{1}", prefix, part.Key);
                var s = coValue == null ? ("[" + co_key + "]") : coValue.Field.PlaceHolder.Insert(coValue.Field.PlaceHolder.Length - 1, co_key);
                result.Add(s, part.Value);
            }
        }

        #endregion ExtSysDataSupport

        #region Contract detail

        [TransactionAttribute(ReadOnly = true)]
        public List<ContractDto> SearchAvailableContractsForCommission(ContractDto contractDto, bool searchingProfiting, string searchText)
        {
            if (contractDto == null)
            {
                return new List<ContractDto>();
            }

            // Each pair links a source contract type key to a profiting type key. Given the pair
            // (A, B), a type A contract searching for profiting contracts gets type B, and a type
            // B contract searching for sources gets type A.
            var sourceContractTirPairs = SettingsProvider.Settings.CommissionSourceProfitingTypePairs;
            var availableTypes = searchingProfiting
                ? sourceContractTirPairs.Where(kvp => kvp.Key == contractDto.Type.Key).Select(kvp => kvp.Value).Distinct()
                : sourceContractTirPairs.Where(kvp => kvp.Value == contractDto.Type.Key).Select(kvp => kvp.Key).Distinct();

            // The search text and the resulting type ids go to the DAO. The results carry the
            // commission display name and are sorted by it.
            return ContractDao.Search(searchText, ContractTypes.ET.Where(t => availableTypes.Any(x => x == t.Key))
                .Select(x => x.Id).ToList()).Select(x => x.CreateDtoWithCustomDisplayNumber(x.CommissionCustomDisplayName()))
                .OrderBy(x => x.CustomDisplayName).ToList();

        }

        [TransactionAttribute(ReadOnly = true)]
        public ContractCommissionDto GetContractCommission(Guid ContractCommissionId)
        {
            return ContractCommissionDao.GetDetail(ContractCommissionId).CreateDto();
        }

        [TransactionAttribute]
        public void SaveContractCommission(ContractCommissionDto ContractCommissionDto)
        {
            if (ContractCommissionDto == null)
            {
                return;
            }

            // The existing record is updated when found, and a new one is created otherwise. The
            // referenced contracts and commission type are set as id-only stubs.
            ContractCommission contractCommission = ContractCommissionDao.GetDetail(ContractCommissionDto.Id);
            if (contractCommission == null)
            {
                contractCommission = new ContractCommission();
            }

            contractCommission.SourceContract = new ContractDomain() { Id = ContractCommissionDto.SourceContract.Id };
            contractCommission.ProfitingContract = new ContractDomain() { Id = ContractCommissionDto.ProfitingContract.Id };
            contractCommission.SystemCalculated = ContractCommissionDto.SystemCalculated;
            contractCommission.Amount = ContractCommissionDto.Amount;
            contractCommission.CommissionBase = ContractCommissionDto.CommissionBase;
            contractCommission.Currency = ContractCommissionDto.Currency;
            contractCommission.Date = ContractCommissionDto.Date;
            contractCommission.CommissionType = new Common.Domain.DramerexType() { Id = ContractCommissionDto.CommissionType.Id };
            contractCommission.Note = ContractCommissionDto.Note;


            this.ContractCommissionDao.Save(contractCommission);
        }

        [TransactionAttribute]
        public void DeleteContractCommission(Guid id)
        {
            // Soft delete: the record is only flagged Deleted and saved again.
            var del = ContractCommissionDao.Find(id);
            del.Flag = ObjectState.Deleted;
            ContractCommissionDao.Save(del);
        }

        public List<ContractTemplateDto> GetTemplatesForUserRightsAndState(IEnumerable<Guid> RoleIds, Guid CoStateId, Guid CoTypeId)
        {
            // Unlike ListTemplatesFor, the role ids always come from the caller. No manufacturer
            // filter is applied.
            return ContractTemplateDao.Find(CoStateId, CoTypeId, null, RoleIds).Select(i => i.CreateDto()).ToList();
        }


        [TransactionAttribute(ReadOnly = true)]
        public IEnumerable<ContractCommissionDto> ListContractCommissionsForContract(Guid contractId,
            List<Guid> commissiontypes = null)
        {
            var commissionDomains = this.ContractCommissionDao.ListForContract(contractId, types: commissiontypes);
            return commissionDomains.Select(ContractExt.CreateDto);
        }

        [TransactionAttribute(ReadOnly = true)]
        public decimal GetCommisionAmount(Guid contractId, List<Guid> commissiontypes = null)
        {
            return this.ContractCommissionDao.GetAmount(contractId, commissiontypes);
        }

        [TransactionAttribute(ReadOnly = true)]
        public int GetCommisionCount(Guid contractId, List<Guid> commissiontypes = null)
        {
            return this.ContractCommissionDao.GetCount(contractId, commissiontypes);
        }

        [TransactionAttribute(ReadOnly = true)]
        public IEnumerable<ContractCommissionSummaryDto> ListContractCommissionSummaries(IEnumerable<ContractDto> contracts)
        {
            // An iterator, so the body and its DAO calls run only when the result is enumerated,
            // and again on each new enumeration.
            foreach (ContractDto contract in contracts)
            {
                var contractCommissionSummary = new ContractCommissionSummaryDto()
                {
                    Contract = contract,
                    CommissionsValue = this.ContractCommissionDao.GetAmount(contract.Id, null),
                    AttachmentId = this.CoAttachmentDao.HasAttachments(contract.Id) ? Guid.Empty : null
                };

                yield return contractCommissionSummary;
            }
        }

        #endregion

        #region log

        /// <summary>
        /// A static logger tagged with this class's type, shared by every instance.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(ContractService));

        #endregion log

        #region xtenders

        [TransactionAttribute]
        public string GetCoValueWithParent(Guid contractId, string coFieldKey, out Guid ParentContractId)
        {
            // The parent id comes back through the out parameter. The return value is the
            // contract's value for the given field key.
            ParentContractId = ContractDao.GetParentId(contractId);

            return ContractDao.GetCoValue(contractId, coFieldKey);
        }

        [TransactionAttribute]
        public async Task<Welvolor.StateMachine.IActionResult> ExecuteAction(string action, string parameters, Guid contractId, Guid? stateFromId)
        {
            try
            {
                // Resolves the object named "STATEMACHINE_CONTRACTS_" plus the action name. The
                // non-empty parameter string is passed to SetParams before the action runs.
                var stateMachineAction = Core.ServiceLocator.Locator.Get<Welvolor.StateMachine.IAction>("STATEMACHINE_CONTRACTS_" + action);
                if (!string.IsNullOrWhiteSpace(parameters))
                {
                    stateMachineAction.SetParams(parameters);
                }
                // The process carries only the contract id and, when a state id is given, the
                // source state looked up in ContractStates.ET.
                var process = new ContractProcess
                {
                    Contract = new ContractDto { Id = contractId }
                };
                if ((stateFromId ?? null) != null)
                {
                    process.FromState = ContractStates.ET[stateFromId.Value];
                }

                return await stateMachineAction.ExecuteAsync(process).ConfigureAwait(false);
            }
            catch (NoSuchObjectDefinitionException)
            {
                Log.Information("Action {0} doesn't exists, skipping", action);
                // An action name with no registered object is logged and treated as a successful
                // no-op, returning an OK result.
                return new Welvolor.StateMachine.ActionResult { State = Welvolor.StateMachine.ResultState.OK };
            }
        }

        [TransactionAttribute]
        public string PrepareExportPdf(Guid contractId, Guid contractStateId, Guid contractTypeId, List<Guid> roles, string templateName, out string suggestedFileName,
            out Dictionary<string, List<string>> error)
        {
            error = new Dictionary<string, List<string>>();
            suggestedFileName = null;
            // The named template is looked up among all templates. Only the first two are kept
            // otherwise: one is enough to pick a default, and two are enough to detect ambiguity.
            var allTemplates = ListTemplatesFor(contractStateId, contractTypeId, roles);
            var templates = allTemplates.Take(2).ToList();
            var template = allTemplates.FirstOrDefault(t => t.Name == templateName);
            // A template matching templateName is used no matter how many exist. With no match,
            // several templates are an error listing their names, for example "X,Y". A single
            // template is used as the default.
            if (templates.Count > 1 && template == null)
            {
                error.Add("ErrMultipleTemplateStartsWith", new List<string> { $"{string.Join(",", templates.Select(t => t.Name))}" });
                return null;
            }
            if (!templates.Any())
            {
                // Reports the state, type and role ids searched, so the caller can show why
                // nothing matched.
                error.Add("ErrNoTemplateStartingWithFound", new List<string>{$"contract state:{contractStateId} type:{contractTypeId} roles:{string.Join(",",roles)}"});
                return null;
            }
            if (template == null)
            {
                template = templates.First();
            }

            // Print runs with its defaults: PDF output, no seed and the template chosen here.
            var fileName = Print(contractId, template.Id);

            // The suggested name is today's date in yyyyMMdd form, an underscore and the template
            // name. The extension comes from the generated file, normally ".pdf".
            var suggestedFileNameInternal = DateTime.Today.ToString("yyyyMMdd") + "_" + template.Name;

            suggestedFileName = suggestedFileNameInternal + Path.GetExtension(fileName);
            return fileName;
        }
        #endregion xtenders

        #region ContractForm


        public List<ParsedContractGroupBoxDto> GetSortedGroupboxes(ContractDto contractDto,
            List<KeyValuePair<Guid, int>> priorities, Guid? coState = null, Guid? coType = null)
        {
            // Builds the contract form. It gathers the group-box and field rows the current user's
            // roles can see, removes duplicates, then groups them into boxes with their fields.
            var allRoleIds = SecurityService.GetUserRoles(SecurityService.CurrentUser.Login).Select(x => x.Id).ToList();

            IList<CoGroupBoxFlatObject> allGroupBoxes;
            try
            {
                // A null contract is passed as an empty id. If the call throws
                // NullReferenceException, the boxes are looked up by the optional state and type
                // instead.
                allGroupBoxes = this.CoGroupBoxDao.GetCoGroupBoxForContractAndRigths(new ContractDomain
                {
                    Id = contractDto == null ? Guid.Empty : contractDto.Id
                }, allRoleIds);
            }
            catch (NullReferenceException)
            {
                allGroupBoxes = this.CoGroupBoxDao.GetCoGroupBoxForContractAndRigths(null, coState, coType, allRoleIds);
            }

            // Field definitions and stored values are loaded in bulk by their distinct ids, then
            // matched to rows in memory.
            var cfTitles =
                this.CoFieldDao.ListFieldsIn(allGroupBoxes.Select(x => x.Id_Field).Distinct().ToArray())
                    .Select(x => x.CreateDto());

            var cfValues =
                this.CoValueDao.ListFieldsIn(
                        allGroupBoxes.Where(x => x.Id_CoValue != null).Select(x => x.Id_CoValue.Value).Distinct().ToArray())
                    .Select(x => x.CreateDto());

            var tmpGroupBoxes = new List<CoGroupBoxFlatObject>();

            // When the same field appears in the same box through several visibility rows, only
            // the first is kept. Sorting by Editable_GroupBoxVisibility in descending order lets
            // the row with the higher value win.
            foreach (var item in allGroupBoxes.OrderByDescending(x => x.Editable_GroupBoxVisibility))
            {
                if (!tmpGroupBoxes.Any(fi => fi.Id_GroupBox == item.Id_GroupBox && fi.Id_Field == item.Id_Field))
                {
                    tmpGroupBoxes.Add(item);
                }
            }

            var groupBoxes = new List<ParsedContractGroupBoxDto>();

            // Boxes are grouped by the pair of box and visibility. Each group becomes one form
            // section.
            var groupedGrouboxes = from gb in tmpGroupBoxes
                                   group gb by new
                                   {
                                       GroupBox = gb.CoGroupBox,
                                       Visibility = gb.CoGroupBoxVisibility
                                   };

            foreach (var group in groupedGrouboxes)
            {
                var groupBox = new ParsedContractGroupBoxDto
                {
                    Id = group.Key.GroupBox.Id,
                    Key = group.Key.GroupBox.Key,
                    Name = group.Key.GroupBox.Name,
                    IsEditable = group.Key.Visibility.IsEditable,
                    Row = group.Key.Visibility.Row
                };

                {
                    groupBox.FieldValues = new List<ParsedContractGroupBoxDto.ContractValueFieldDto>();
                    foreach (var obj in group)
                    {
                        groupBox.FieldValues.Add(new ParsedContractGroupBoxDto.ContractValueFieldDto
                        {
                            Sorder = obj.Sorder_FieldGroupBox,
                            Field = cfTitles.First(x => x.Id == obj.Id_Field),
                            Value = cfValues.FirstOrDefault(x => x.Id == obj.Id_CoValue)
                        });
                    }

                    groupBox.FieldValues = groupBox.FieldValues.OrderBy(x => x.Sorder).ToList();
                }

                groupBoxes.Add(groupBox);
            }

            // Sections are returned in Row order, and fields within a section in Sorder order.
            return groupBoxes.OrderBy(x => x.Row).ToList();
        }


        public ContractDto CreateContractForSupplier(PersonSimpleDto personDto, DramerexTypeDto contractType,
            List<KeyValuePair<Guid, int>> priorities)
        {
            // The new contract is not saved here. It is returned as a draft for the form.
            var contract = new ContractDto
            {
                Person = personDto,
                Owner = SecurityService.CurrentUser,
                Values = new List<ContractValueDto>(),
                Type = contractType,
                Supplier = personDto.PrintName
            };

            // Empty properties are filled from the latest contract of the same person and type. On
            // a fresh DTO they are all empty, so each one is copied.
            var previousContract =
                ContractDao.GetLatest(personDto.Id, contractType.Id);
            if (previousContract != null)
            {
                    if (string.IsNullOrEmpty(contract.Street))
                        contract.Street = previousContract.Street;
                    if (string.IsNullOrEmpty(contract.City))
                        contract.City = previousContract.City;
                    if (string.IsNullOrEmpty(contract.Zip))
                        contract.Zip = previousContract.Zip;
                    if (string.IsNullOrEmpty(contract.Rc))
                        contract.Rc = previousContract.Rc;
                    if (string.IsNullOrEmpty(contract.Ico))
                        contract.Ico = previousContract.Ico;
                    if (string.IsNullOrEmpty(contract.Dic))
                        contract.Dic = previousContract.Dic;
                    if (string.IsNullOrEmpty(contract.AccountNumber))
                        contract.AccountNumber = previousContract.AccountNumber;
                    if (string.IsNullOrEmpty(contract.Bank))
                        contract.Bank = previousContract.Bank;
                    if (string.IsNullOrEmpty(contract.SpecSymbol))
                        contract.SpecSymbol = previousContract.SpecSymbol;
                    if (string.IsNullOrEmpty(contract.ConstSymbol))
                        contract.ConstSymbol = previousContract.ConstSymbol;
                    if (string.IsNullOrEmpty(contract.Iban))
                        contract.Iban = previousContract.Iban;
            }

            var values = CoValueDao.ListPreviousValues(personDto.Id);

            foreach (var v in values)
            {
                // Only values whose field allows loading from earlier contracts are carried over.
                // Their Id is reset to Guid.Empty so they count as new values.
                if (v.Field.LoadFromPrevious)
                {
                    var vdto = v.CreateDto();
                    vdto.Contract = contract;
                    vdto.Id = Guid.Empty;
                    vdto.Type = contract.Type;
                    contract.Values.Add(vdto);
                }
            }

            // Runs after the copying, so mapped form values override data taken from the earlier
            // contract. A previous supplier-name value, for example, replaces PrintName as
            // Supplier.
            WrithroughContract(contract, priorities);

            return contract;
        }

        public List<ContractValueDto> GetValues(ContractDto contractDto, List<KeyValuePair<Guid, int>> priorities)
        {
            // Gets one entry per visible field, flattened across sections. Fields without a stored
            // value contribute null.
            var allFieldValues =
                GetSortedGroupboxes(contractDto, priorities).SelectMany(x => x.FieldValues).Select(x => x.Value);

            return allFieldValues.ToList();
        }

        public void WrithroughContract(ContractDto dto, List<KeyValuePair<Guid, int>> priorities)
        {
            // Only fields shown on the user's form take part. When no field is visible, nothing is
            // changed.
            var allFields =
                GetSortedGroupboxes(dto, priorities).SelectMany(x => x.FieldValues).ToList();

            if (allFields.Count == 0)
            {
                return;
            }

            foreach (var cf in dto.Values)
            {
                // Values whose field is not on the form are skipped.
                var ccf = allFields.Find(x => x.Field.Id == cf.Field.Id)?.Field;
                if (ccf != null)
                {
                    WritethroughCF(dto, cf, ccf);
                }
            }
        }

        public void WritethroughCF(ContractDto contract, ContractValueDto value, ContractFieldDto field)
        {
            // Copies a form value onto the matching contract property based on the field's
            // write-through key. Unknown keys are ignored, and "CF_SUPPL_ADDRESS_STR" and
            // "CF_SUPPL_ADDRESS_STREET" both set Street.
            switch (field.WriteThroughType.Key)
            {
                case "CF_SUPPL_NAME":
                    contract.Supplier = value.Value;
                    break;
                case "CF_SUPPL_ADDRESS_STR":
                case "CF_SUPPL_ADDRESS_STREET":
                    contract.Street = value.Value;
                    break;
                case "CF_SUPPL_ADDRESS_CIT":
                case "CF_SUPPL_ADDRESS_CITY":
                    contract.City = value.Value;
                    break;
                case "CF_SUPPL_ADDRESS_ZIP":
                    contract.Zip = value.Value;
                    break;
                case "CF_SUPPL_BIRTHDATE":
                    // The birth-date field is stored in Rc.
                    contract.Rc = value.Value;
                    break;
                case "CF_SUPPL_BANK_CODE":
                    contract.Bank = value.Value;
                    break;
                case "CF_SUPPL_ACCOUNT_NO":
                    contract.AccountNumber = value.Value;
                    break;
                case "CF_SIGNATURE_DATE":
                    {
                        // Parsing uses the current culture. Text that does not parse leaves
                        // SignatureDate unchanged.
                        if (DateTime.TryParse(value.Value, out var dd))
                        {
                            contract.SignatureDate = dd;
                        }
                        break;
                    }
            }
        }

        #endregion
    }
}
