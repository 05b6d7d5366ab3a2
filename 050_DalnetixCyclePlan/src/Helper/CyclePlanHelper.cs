/*
 * Creates, validates and edits user cycle plans and their items by combining injected DAOs and
 * services. CheckItemStatus is the gate: it compares each incoming item DTO with the stored plan's
 * item statuses for the requested action and throws StateMachineException on a mismatch.
 * CreatePlan saves a plan, then builds its items through CreatePlanItem, which saves and audits
 * each one. EditPlanItem first records a history row when a stored proposal would be overwritten.
 * GetPreviousPlan finds the same user's plan for the latest earlier period of the same type, and
 * CopyTG moves target-group profiles from one group to another and reports the resulting targets.
 */
using Dalnetix.Common.Dao.Contract;
using PRIVONOR.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.Resources;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan.Dto.Helper;
using Dalnetix.TerritoryManagement.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Audit.Contract;
using Spring.Context.Support;
using Dalnetix.Core.Dao;
using Dalnetix.Cache.Service.Contract;
using Serilog;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Core.Server;
using Welvolor.StateMachine;
using Dalnetix.Common.Service;
using Dalnetix.ModuleSettings;
using Spring.Transaction;
using System.Transactions;
using Dalnetix.Common.Domain;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.CyclePlan.Contract.ET;
using Dalnetix.CyclePlan.Dao.Contract;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Tools.Service.Contract.Dto;
using Dalnetix.Common.Dto.Helper;
using Spring.Util;
using Dalnetix.Core.Dto;

namespace Dalnetix.CyclePlan.Helper
{
    /// <summary>
    /// Every collaborator is a settable property that must be assigned before any method runs; none
    /// is checked for null, so an unset DAO or service fails at its first use.
    /// </summary>
    public class CyclePlanHelper
    {
        public virtual IUserCyclePlanDao UserCyclePlanDao { get; set; }
        public virtual IDao<UserCyclePlanItem> UserCyclePlanItemDao { get; set; }
        public virtual IDao<UserCyclePlanItemHistory> UserCyclePlanItemHistoryDao { get; set; }
        public virtual ICyclePlanTemplateDao CyclePlanTemplateDao { get; set; }
        public virtual IUserDao UserDao { get; set; }
        public virtual IDfItemDao DfItemDao { get; set; }
        public virtual IDfValueDao DfValueDao { get; set; }
        public virtual IWorkplaceDao WorkplaceDao { get; set; }
        public virtual IInstitutionDao InstitutionDao { get; set; }
        public virtual IVisitFrequencyPlanDao VisitFrequencyPlanDao { get; set; }
        public virtual ISecurityService SecurityService { get; set; }
        public virtual IToolsService ToolsService { get; set; }
        public virtual IMaintainDynamicValuesService DFService { get; set; }
        public virtual IManageOrgStructureService OrgStructureService { get; set; }
        public virtual IPersonSearchService PersonSearchService { get; set; }


        /// <summary>
        /// Used by CreatePlanItem(Guid, CyclePlanItemDto) and EditPlanItem to write one audit batch
        /// per saved item.
        /// </summary>
        public IAuditService AuditService { get; set; }

        /// <summary>
        /// Validates only and saves nothing. Edit accepts stored items that are AutoApproved or
        /// RequiresApproval, and Approve and Reject also accept Approved. Any other action on an
        /// existing item passes unchecked.
        /// </summary>
        public void CheckItemStatus(ItemAction action, Guid plan, IList<CyclePlanItemDto> items)
        {
            UserCyclePlan pln = UserCyclePlanDao.Find(plan);
            Guid curid = SecurityService.CurrentUser.Id;

            {
                OrgStructureService.GetEmployee(curid);
                
                foreach (CyclePlanItemDto item in items)
                {
                    if (item.Id != Guid.Empty)
                    {
                        // An Id that is not in pln.Items makes First throw
                        // InvalidOperationException; such an item is not treated as new.
                        UserCyclePlanItem upi = pln.Items.First(x => x.Id == item.Id);
                        if (action == ItemAction.Edit)
                        {
                            // For example, an item stored as Approved fails here for Edit but
                            // passes the Approve/Reject check below.
                            if (upi.Status.Id != CyclePlanItemStatus.AutoApproved.Id && upi.Status.Id != CyclePlanItemStatus.RequiresApproval.Id) throw new StateMachineException();
                        }
                        else if (action == ItemAction.Approve || action == ItemAction.Reject)
                        {
                            if (upi.Status.Id != CyclePlanItemStatus.AutoApproved.Id && upi.Status.Id != CyclePlanItemStatus.RequiresApproval.Id && upi.Status.Id != CyclePlanItemStatus.Approved.Id) throw new StateMachineException();
                        }
                    }
                    else
                    {
                        // An item without an id is new, so only Create is valid for it, and it must
                        // arrive without a status; CreatePlan sets AutoApproved itself.
                        if (action != ItemAction.Create) throw new StateMachineException();
                        if (action == ItemAction.Create && item.Status != null) throw new StateMachineException();
                    }
                }
            }
        }

        /// <summary>
        /// The plan is saved first so its Id exists before items reference it. With applyitemfilter
        /// only items marked Approved are copied; otherwise all are. Every copied item
        /// becomes AutoApproved, overwriting the DTO's status.
        /// </summary>
        public UserCyclePlan CreatePlan(CyclePlanDto plandto, bool applyitemfilter = false)
        {
            UserCyclePlan ucycp = new UserCyclePlan();
            // Initialised here so that the loop below can Add to it.
            ucycp.Items = new List<UserCyclePlanItem>();
            CyclePlanTemplate cpt = CyclePlanTemplateDao.Find(plandto.CyclePlanId);
            User usr = UserDao.Find(plandto.UserId);
            DfItem tg = DfItemDao.Find(plandto.TargetGroupId);
            ucycp.CyclePlanTemplate = cpt;
            ucycp.User = usr;
            ucycp.TargetGroup = tg;
            // plandto.Status must be non-null; only its Id is kept.
            ucycp.Status = new DramerexType(plandto.Status.Id);
            ucycp = UserCyclePlanDao.Save(ucycp);
            // Example: with applyitemfilter true and items whose ItemStatus is Approved, something
            // else and Approved, two items are created; with false, all three are.
            foreach (CyclePlanItemDto cpidto in plandto.Items.Where(x => (!applyitemfilter || x.ItemStatus == PlanItemStatus.Approved)))
            {
                // This changes the caller's DTO, and CreatePlanItem reads the status back from it.
                cpidto.Status = CyclePlanItemStatus.AutoApproved;
                UserCyclePlanItem ucpi = CreatePlanItem(ucycp.Id, cpidto);
                ucycp.Items.Add(ucpi);
            }
            return ucycp;
        }

        /// <summary>
        /// Converts a stored item to a DTO and fills its target using the Ids of the geo units that
        /// UserGeoUnits.ET holds for the plan owner's person. The item's plan, user and person must
        /// be reachable.
        /// </summary>
        public CyclePlanItemDto CreatePlanItem(UserCyclePlanItem cti)
        {
            var geos = new List<Guid>();
            geos = UserGeoUnits.ET[cti.UserCyclePlan.User.Person.Id].Select(x => x.Id).ToList();
            CyclePlanItemDto dto = cti.CreateDto();
            cti.PopulateTarget(dto, geos);
            return dto;
        }

        /// <summary>
        /// Plan, person and institution are referenced by stubs that carry only an Id, not loaded
        /// entities. The target is set only for Person or Institution, and any other type leaves
        /// both empty.
        /// </summary>
        public UserCyclePlanItem CreatePlanItem(Guid plan, CyclePlanItemDto cpi)
        {
            UserCyclePlanItem auci = new UserCyclePlanItem();
            DfItem ri = DfItemDao.Find(cpi.RatingId);
            auci.CurrentFreq = cpi.CurrentFreq;
            auci.CurrentRating = cpi.CurrentRating;
            auci.ProposedFreq = cpi.ProposedFreq;
            auci.ProposedRating = cpi.ProposedRating;
            auci.Rating = ri;
            auci.Status = new DramerexType(cpi.Status.Id);
            auci.UserCyclePlan = new UserCyclePlan { Id = plan };
            if (cpi.Type == PlanType.Person)
                auci.Person = new Person { Id = cpi.Target.Id };
            else if (cpi.Type == PlanType.Institution)
                auci.Institution = new Institution(cpi.Target.Id);
            // The saved instance replaces the local one before it is returned.
            auci = UserCyclePlanItemDao.Save(auci);
            AuditService.AuditBatch("CyclePlan", "CreateItem", cpi.CreateCPAuditItemDto(plan));
            return auci;
        }

        /// <summary>
        /// Status comes from statusid, not from the DTO. CurrentFreq and CurrentRating are never
        /// changed here; only the proposal, rating, status and note are overwritten.
        /// </summary>
        public UserCyclePlanItem EditPlanItem(Guid plan, CyclePlanItemDto cpi, Guid statusid)
        {
            UserCyclePlanItem ditem = UserCyclePlanItemDao.Find(cpi.Id);
            // Must run before the assignments below, because it reads the item's old proposal,
            // status and note.
            SnapshotProposalIfLost(ditem, cpi, statusid);
            ditem.ProposedFreq = cpi.ProposedFreq;
            ditem.ProposedRating = cpi.ProposedRating;
            ditem.Rating = new DfItem(cpi.RatingId);
            ditem.Status = new DramerexType(statusid);
            ditem.UserCyclePlan = new UserCyclePlan { Id = plan };
            ditem.Note = cpi.Note;
            ditem = UserCyclePlanItemDao.Save(ditem);
            AuditService.AuditBatch("CyclePlan", "EditItem", cpi.CreateCPAuditItemDto(plan));
            return ditem;
        }

        /// <summary>
        /// Writes a history row only when a stored proposal exists and the incoming one differs.
        /// Example: stored ProposedFreq 4 and incoming 6 gives a row holding 4. Stored null and
        /// incoming 6 gives no row, because nothing is lost.
        /// </summary>
        private void SnapshotProposalIfLost(UserCyclePlanItem ucpi, CyclePlanItemDto cpi, Guid statusid)
        {
            bool freqChanged = ucpi.ProposedFreq.HasValue && ucpi.ProposedFreq != cpi.ProposedFreq;
            bool ratingChanged = !String.IsNullOrEmpty(ucpi.ProposedRating)
                && ucpi.ProposedRating != cpi.ProposedRating;
            if (!freqChanged && !ratingChanged) return;

            // Marks an approval of a pending item whose new proposal equals its current values.
            // Example: current 3/"A", proposal 5/"A" RequiresApproval, approved with 3/"A": the
            // freq changed, so the reason is AUTO_REJECT.
            bool autoReject = ucpi.Status.Id == CyclePlanItemStatus.RequiresApproval.Id
                && statusid == CyclePlanItemStatus.Approved.Id
                && cpi.ProposedFreq == ucpi.CurrentFreq
                && cpi.ProposedRating == ucpi.CurrentRating;

            UserCyclePlanItemHistory history = new UserCyclePlanItemHistory
            {
                UserCyclePlanItem = ucpi,
                ItemStatus = ucpi.Status,
                ProposedRating = ucpi.ProposedRating,
                ProposedFreq = ucpi.ProposedFreq,
                Note = ucpi.Note,
                Reason = autoReject ? "AUTO_REJECT" : "EDIT"
            };
            UserCyclePlanItemHistoryDao.Save(history);
        }

        /// <summary>
        /// Steps back exactly one period: among periods with the same TypeKey, it takes the latest
        /// one that starts before the current one. Returns null when that period has no template or
        /// the user has no plan under it.
        /// </summary>
        public UserCyclePlan GetPreviousPlan(Guid currentid)
        {
            UserCyclePlan currentplan = UserCyclePlanDao.Find(currentid);
            PeriodDto curdto = Periods.ET.FindById(currentplan.CyclePlanTemplate.Period.Id);
            AssertUtils.ArgumentNotNull(curdto, "period");
            // Example: periods starting P1 < P2 < P3 with the current period at P3. The sorted
            // list is P2, P1, and P2 is taken.
            var prevperiods = Periods.ET.FindByTypeKey(curdto.TypeKey).Where(x => x.DateFrom < curdto.DateFrom).OrderByDescending(x => x.DateFrom).ToList();
            // Having no earlier period is reported as ArgumentNullException, not as null.
            if (prevperiods.Count == 0) throw new ArgumentNullException();
            PeriodDto prevperiod = prevperiods[0];
            CyclePlanTemplate cpt = CyclePlanTemplateDao.FindByPeriod(prevperiod.Id);
            Guid usrid = currentplan.User.Id;
            UserCyclePlan prevplan = null;
            if (cpt != null)
            {
                prevplan = UserCyclePlanDao.FindByUserAndTemplate(usrid, cpt);
            }
            return prevplan;
        }

        /// <summary>
        /// tglist is the output. Entries are appended, so anything already in it is kept.
        /// </summary>
        public void CopyTG(CyclePlanPeriodDto current, CyclePlanPeriodDto future, List<CyclePlanTargetDto> tglist)
        {
            PagingInfoDto info = new PagingInfoDto(0, 0);
            SortingInfoDto sort = new SortingInfoDto("SortName", SortDirection.Ascending);
            List<Guid> allids = new List<Guid>();
            EmployeeDto empDto = OrgStructureService.GetEmployee(current.UserId);
            // The geo units of the current user's employee limit both the source and the result
            // searches.
            List<Guid> geo = UserGeoUnits.ET[empDto.Id].Select(x => x.Id).ToList();
            Guid curid = current.UserId;
            bool all = true;
            Guid tggroupidcur = current.TargetGrpId;
            Guid tggroupidfut = future.TargetGrpId;

            PagedDataDto<Workplace> sresult = WorkplaceDao.SearchPersonWithPaging("", geo, null, null, info, sort, curid, tggroupidcur, null, all);
            // Person Ids and institution Ids share one list that is handed to SetProfiles.
            allids.AddRange(sresult.CurrentData.Select(x => x.Person.Id));
            PagedDataDto<Institution> iresult = InstitutionDao.SearchInstitutionWithPaging("", geo, null, info, sort, curid, null, tggroupidcur, all);
            allids.AddRange(iresult.CurrentData.Select(x => x.Id).Distinct());

            // Must sit between the two search pairs. The searches below read the future group
            // after SetProfiles has assigned the collected Ids, so tglist shows the copied
            // targets.
            DFService.SetProfiles(tggroupidfut, allids, curid, "1", false);

            // The same filters as above are used, with only the target group switched to the
            // future one.
            sresult = WorkplaceDao.SearchPersonWithPaging("", geo, null, null, info, sort, curid, tggroupidfut, null, all);
            tglist.AddRange(sresult.CurrentData.Select(x => new CyclePlanTargetDto() { Id = x.Person.Id, Type = PlanType.Person }));
            iresult = InstitutionDao.SearchInstitutionWithPaging("", geo, null, info, sort, curid, null, tggroupidfut, all);
            tglist.AddRange(iresult.CurrentData.Select(x => new CyclePlanTargetDto() { Id = x.Id, Type = PlanType.Institution }));
        }
    }
}
