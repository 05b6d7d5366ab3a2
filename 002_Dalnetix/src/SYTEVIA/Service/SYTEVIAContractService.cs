/*
 * Builds SYTEVIA contract views from contracts returned by ContractService, either for the current
 * user or for public listing. Each contract and its child contracts become DTOs whose amount,
 * date, number and currency are read from keyed field values. Listing methods search, convert each
 * result, keep contracts whose state key is in the required set for their resolved type, and group
 * them by that type. Attachment methods build on these listings and pair each contract or child
 * with its own attachments, sorted by update time, then order the pairs by contract date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Serilog;
using Welvolor.StateMachine;

using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.SYTEVIA.Service.Contract;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.SYTEVIA.Service.Settings;

namespace Dalnetix.SYTEVIA.Service
{
    public partial class SYTEVIAContractService : IJOIContractService
    {
        private Guid _nettoCastkaFieldId;
        private Guid _bruttoZiskSyteviaFieldId;

        public ISecurityService SecurityService { get; set; }
        public IContractService ContractService { get; set; }
        public IManageContactDetailService ContactDetailService { get; set; }
        public IPersonSearchService PersonSearchService { get; set; }
        public IManageOrgStructureService OrgStructureService { get; set; }

        public ICacheService CacheService { get; set; }
        public IHibernateDaoSupportImpl Dao { get; set; }
        public IContractDao ContractDao { get; set; }
        public ICoValueDao CoValueDao { get; set; }
        public IContractNoteDao ContractNoteDao { get; set; }
        public ISQLRunnerDao SqlRunner { get; set; }
        public SyteviaSettingsProvider SyteviaSettingsProvider { get; set; }
        public IDramerexTypeDao DramerexTypeDao { get; set; }
        public IPrintTemplateDao PrintTemplateDao { get; set; }
        public ICacheService UserCacheService { get; set; }
        public IWorkplaceDao WorkplaceDao { get; set; }
        public IUserDao UserDao { get; set; }
        public ICostCenterDao CostCenterDao { get; set; }

        public SYTEVIAContractDto GetContract(Guid contractId, bool loadAttachments = true)
        {
            var contract = CreateSYTEVIAContract(ContractService.Find(contractId, true), loadAttachments);

            return contract;
        }

        /// <summary>
        /// Unlike GetContract, this loads no attachments and filters child contracts with the
        /// concept-aware non-visible set instead of the plain one.
        /// </summary>
        public SYTEVIAContractDto GetContractWithConcept(Guid contractId)
        {
            return CreateSYTEVIAContract(ContractService.Find(contractId, true), false, true);
        }

        public IList<SYTEVIAGroupedContractDto> GetContracts()
        {
            return GetContracts(SyteviaConstants.BaseTypes);
        }

        public IList<SYTEVIAGroupedContractDto> GetContracts(string[] contractType)
        {
            // Searches by the current user's person id and builds every result with attachments
            // loaded, so each listed contract costs its own attachment lookup.
            var contracts = ContractService.Search(SecurityService.CurrentUser.PersonId, null, true, contractType)
                .Select(contract =>
                {
                    return CreateSYTEVIAContract(contract, true);
                })
                .Where(x =>
                {
                    // The allowed states depend on the resolved ContractType, not the raw type
                    // key, so two raw types that resolve alike share one state rule.
                    return SyteviaConstants.GetRequiredStateKeys(x.ContractType).Contains(x.State.Key);
                })
                .ToList();

            // Within each type group, Filter drops contracts whose state key is in the non-visible
            // set.
            var resultGroup = contracts.GroupBy(x => x.ContractType)
                .Select(c => new SYTEVIAGroupedContractDto
                {
                    ContractType = c.Key,
                    Contracts = Filter(c.ToList())
                })
                .ToList();
            return resultGroup;
        }

        public IList<SYTEVIAGroupedContractDto> GetPublicContracts(string[] contractType)
        {
            // Unlike GetContracts, no person id is passed, and top-level contracts are not run
            // through Filter.
            var contracts = ContractService.Search(null, null, false, contractType)
                .Select(contract =>
                {
                    return CreateSYTEVIAContract(contract, true);
                })
                .Where(contract =>
                {
                    return SyteviaConstants.GetRequiredStateKeys(contract.ContractType).Contains(contract.State.Key);
                })
                .ToList();


            var resultGroup = contracts.GroupBy(x => x.ContractType)
                .Select(c => new SYTEVIAGroupedContractDto
                {
                    ContractType = c.Key,
                    Contracts = c.ToList()
                })
                .Where(x =>
                {
                    return x.Contracts.Any();
                })
                .ToList();
            return resultGroup;
        }

        /// <summary>
        /// A null input gives an empty list, so a contract whose Contracts is null (through the ?.
        /// call) ends up with an empty child list rather than null.
        /// </summary>
        private static List<T> Filter<T>(List<T> contracts) where T : IJOIContract
        {
            if (contracts == null)
            {
                return new List<T>();
            }
            return contracts.Where(x => !SyteviaConstants.NonVisibleContractTypes.Contains(x.State.Key)).ToList();
        }

        private static List<T> FilterInclConcept<T>(List<T> contracts) where T : IJOIContract
        {
            if (contracts == null)
            {
                return new List<T>();
            }
            return contracts.Where(x => !SyteviaConstants.NonVisibleContractTypesWithConcept.Contains(x.State.Key)).ToList();
        }

        public List<CoAttachmentDto> GetAttachments(Guid contractId)
        {
            return ContractService.GetCoAttachments(contractId, true);
        }

        public List<SyteviaContractAttachmentDto> GetAttachments(ContractType contracType)
        {
            var group = GetGroupedContract(contracType, true);

            // Top-level entries keep only the attachments whose Contract.Id matches the contract
            // itself.
            IEnumerable<SyteviaContractAttachmentDto> lv1 = group.Contracts.Select(
                c => new SyteviaContractAttachmentDto
                {
                    Attachments = c.Attachments.Where(a => a.Contract.Id == c.Id)
                        .OrderBy(x => x.Updated)
                        .ToList(), 
                    SyteviaContract = c
                });

            // Child contracts have no attachment list of their own here; their attachments are
            // picked from the parent's list by matching the child's id.
            IEnumerable<SyteviaContractAttachmentDto> lv2 = group.Contracts.SelectMany(c => c.Contracts).Select(
                c => new SyteviaContractAttachmentDto
                {
                    Attachments = c.ParentContract.Attachments.Where(a => a.Contract.Id == c.Id)
                        .OrderBy(x => x.Updated)
                        .ToList(), 
                    SyteviaContract = c
                });

            // Union drops entries equal to one already yielded, so duplicates collapse only as far
            // as SyteviaContractAttachmentDto defines equality.
            IEnumerable<SyteviaContractAttachmentDto> union = lv1.Union(lv2);

            // Contracts without a CF_M_DAY field carry DateTime.MinValue and so sort first.
            var result = union.OrderBy(x => x.SyteviaContract.Date)
                .ToList();
            return result;
        }

        public List<SyteviaContractAttachmentDto> GetPublicAttachments(string contractType)
        {
            // Only the first group is used; an empty result returns an empty list rather than
            // null.
            var group = GetPublicContracts(new[] { contractType })
                .FirstOrDefault();

            if (group == null)
            {
                return new List<SyteviaContractAttachmentDto>();
            }

            var ret = group.Contracts.Select(c => new SyteviaContractAttachmentDto
            {
                Attachments = c.Attachments.Where(a => a.Contract.Id == c.Id)
                    .OrderBy(x => x.Updated)
                    .ToList(),
                SyteviaContract = c
            })
                .OrderBy(x => x.SyteviaContract.Date)
                .ToList();

            return ret;
        }

        public CoAttachmentDto GetAttachment(Guid attachmentId)
        {
            return ContractService.GetCoAttachment(attachmentId);
        }

        /// <summary>
        /// Order matters: fields are parsed first, child DTOs are built with a reference to this
        /// parent, attachments are loaded, and only then is Value replaced by GetContractValue,
        /// which therefore sees children and attachments already set.
        /// </summary>
        private SYTEVIAContractDto CreateSYTEVIAContract(ContractDto contract, bool loadAttachments, bool includeConcepts = false)
        {
            var res = new SYTEVIAContractDto
            {
                Id = contract.Id,
                Intermediary = contract.Owner,
                ContractType = ResolveContractType(contract.Type.Key),
                Owner = contract.Person,
                State = contract.State,
                Type = contract.Type
            };

            res = FillContractFields(res, contract);

            // Keeps the raw parsed CF_M_CASTKA amount, because Value is overwritten by the
            // computed value at the end.
            res.InitialValue = res.Value;

            // Both branches map children through CreateSYTEVIASubContract; they differ only in
            // which non-visible state set removes children.
            res.Contracts = includeConcepts
                ? FilterInclConcept(contract.Contracts?.Select(x => CreateSYTEVIASubContract(x, res)).ToList())
                : Filter(contract.Contracts?.Select(x => CreateSYTEVIASubContract(x, res)).ToList());

            if (loadAttachments)
            {
                res.Attachments = GetAttachments(res.Id);
            }

            res.Value = GetContractValue(res);

            return res;
        }

        private SYTEVIASubContractDto CreateSYTEVIASubContract(ContractDto dto, SYTEVIAContractDto parent)
        {
            var res = new SYTEVIASubContractDto
            {
                Id = dto.Id,
                Type = ResolveSubContractType(parent.ContractType, dto.Type),
            };

            res = FillContractFields(res, dto);

            res.State = dto.State;
            res.DataType = dto.Type;
            res.ParentContract = parent;

            return res;
        }
        private static T FillContractFields<T>(T res, ContractDto contract) where T : IJOIContract
        {
            // Amount: a missing or blank field gives 0; otherwise whitespace is removed before
            // decimal.Parse, so "12 500" becomes 12500. Any other non-numeric text throws.
            var field = contract.Values.FirstOrDefault(x => x.Field.Key == "CF_M_CASTKA");
            res.Value = field == null || string.IsNullOrWhiteSpace(field.Value)
                ? 0
                : decimal.Parse(field.Value.RemoveWhitespace());

            field = contract.Values.FirstOrDefault(x => x.Field.Key == "CF_M_DAY");
            // A missing date field gives DateTime.MinValue, but a present value that
            // DateTime.Parse cannot read throws.
            res.Date = (field == null) ? DateTime.MinValue : DateTime.Parse(field.Value);

            field = contract.Values.FirstOrDefault(x => x.Field.Key == "CF_M_CSP");
            // Missing number or currency fields become empty strings, never null.
            res.Number = field?.Value ?? "";

            field = contract.Values.FirstOrDefault(x => x.Field.Key == "CF_M_MENACASTKY");
            res.Currency = field?.Value ?? "";
            return res;
        }

        /// <summary>
        /// Without a date argument, null is passed on to GetValue together with false.
        /// </summary>
        public decimal GetContractValue(SYTEVIAContractDto contract, DateTime? date = null)
        {
            return GetValue(contract, false, date);
        }
    }
}
