/*
 * Manages cycle plans: per-user plans for a period and target group whose items each name a person
 * or institution target with current and proposed visit frequency and rating. Read methods load
 * plans, templates and periods through the DAOs and map them to DTOs, and they attach the actions
 * the state machine allows from the plan's status. Write methods change items by their ItemStatus
 * and record audit batches. Generation runs GetNextPeriod, then the helper's CopyTG, then
 * GetPreviousOrDefault to pick each item's starting values, and ends in Submit or
 * PartialItemSubmit. The target group handlers find a user's plan through TargetGroups and
 * SearchCyclePlans, then add items through PartialGenerate or remove them through
 * PartialItemSubmit. Each public method declares its own Spring transaction, and methods that only
 * read are marked read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVONOR.Core;
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Audit.Contract;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.CyclePlan.Contract.ET;
using Dalnetix.CyclePlan.Dao.Contract;
using Dalnetix.CyclePlan.Domain;
using Dalnetix.CyclePlan.Dto.Helper;
using Dalnetix.CyclePlan.Helper;
using Dalnetix.CyclePlan.Settings;
using Dalnetix.CyclePlan.StateMachine;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Tools.Service.Contract;
using NHibernate;
using Serilog;
using Spring.Data.NHibernate.Support;
using Spring.Transaction;
using Spring.Transaction.Interceptor;
using Spring.Util;
namespace Dalnetix.CyclePlan
{
	/// <summary>
	/// Collaborators are assigned through public settable properties, and the methods use them
	/// directly without null checks, so each one must be set before the service is called.
	/// </summary>
	public class CyclePlanService : ICyclePlanService
	{
		public virtual IUserCyclePlanDao UserCyclePlanDao { get; set; }
		public virtual IDao<UserCyclePlanItem> UserCyclePlanItemDao { get; set; }
		public virtual IDao<UserCyclePlanItemHistory> UserCyclePlanItemHistoryDao { get; set; }
		public virtual ICyclePlanTemplateDao CyclePlanTemplateDao { get; set; }
		public virtual IUserDao UserDao { get; set; }
		public virtual IVisitFrequencyPlanDao VisitFrequencyPlanDao { get; set; }
		public virtual ISecurityService SecurityService { get; set; }
		/// <summary>
		/// Used only for SetProfiles after items are created or removed. Rating lookups go through
		/// MaintainDynamicValuesService, which has the same interface type.
		/// </summary>
		public virtual IMaintainDynamicValuesService DFService { get; set; }
		public virtual IManageOrgStructureService OrgStructureService { get; set; }
		public virtual IPersonSearchService PersonSearchService { get; set; }
		public virtual CyclePlanHelper CyclePlanHelper { get; set; }
		public virtual CpSettingsProvider Settings { get; set; }
		public virtual ICacheService CacheService { get; set; }
		public virtual IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }
		public virtual IProcessFactory ProcessFactory { get; set; }
		public IStateMachine StateMachine { get; set; }
		/// <summary>
		/// Read again from ModelPersistence on every access, keyed by the cycle plan status group
		/// key. GetAvailableActions and PerformAction each read it more than once per call.
		/// </summary>
		public IStateModel StateModel => this.ModelPersistence.GetPersisted(CyclePlanStatus.ET.GroupKey);
		public IProcessPersistenceSupport ProcessPersistence { get; set; }
		public IStateModelPersistenceSupport ModelPersistence { get; set; }
		public IManageContactDetailService ManageContactDetailService { get; set; }
		public ICalendarService CalendarService { get; set; }
		public IManageActivityService ManageActivityService { get; set; }
		public IDao<CallRate> CallRateDao { get; set; }
		private static readonly ILogger Log = Serilog.Log.ForContext<CyclePlanService>();
		public IAuditService AuditService { get; set; }
		/// <summary>
		/// Picks the period to show for a user, defaulting to the current user. Returns null when
		/// the user has no active target group. Templates are walked in open-date order. A template
		/// is taken when its period covers today, or when the user has a plan for it with the
		/// active target group and nothing has been picked yet. A later match overwrites an earlier
		/// one. The loop stops as soon as the picked dto's target group differs from the active
		/// one.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public CyclePlanPeriodDto GetCurrentPeriod(Guid? userid)
		{
			if (userid == null)
			{
				userid = SecurityService.CurrentUser.Id;
			}
			// GetPlanTempaltes has already dropped templates for which the user has no target
			// group, so only those periods are considered here.
			var allperiods = GetPlanTempaltes(null, userid).OrderBy(x => x.OpenDate);
			IList<UserCyclePlan> userplans = UserCyclePlanDao.FindByUser(userid.Value, null);
			DFItemValueWithPeriodTypeDto currentTg = ManageContactDetailService.GetActiveTg(new Guid?(userid.Value));
			CyclePlanPeriodDto pdto = null;
			if (currentTg == null)
			{
				return pdto;
			}
			// Today's date is converted to UTC and compared inclusively with the period's DateFrom
			// and DateTo.
			DateTime currenttime = DateTime.Now.Date.ToUtcDate();
			userplans = userplans.OrderBy(x => x.CyclePlanTemplate.OpenDate).ToList();
            //period containing current date
			foreach (CyclePlanPeriodDto tmp in allperiods)
			{
				var pinfo = Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Common.Service.Contract.ET.Periods
					, Dalnetix.Common.Service.Contract.Dto.PeriodDto>.ET[tmp.PeriodId];
				DateTime startTime = pinfo.DateFrom;
				DateTime endTime = pinfo.DateTo;
				// TemplateId.Value is safe to read here because GetPlanTempaltes sets TemplateId
				// on every dto it returns.
				UserCyclePlan plan = userplans.FirstOrDefault(x => x.CyclePlanTemplate.Id == tmp.TemplateId.Value );
                // Example with active group G: template A covers today and has a plan with group
                // G, so A is picked and the loop keeps going. Template B does not cover today, and
                // although its plan has group G, pdto is already set, so B is skipped and A is
                // returned. If A's plan had group H instead, TargetGrpId would become H, the loop
                // would break, and A would be returned with H.
                if ((startTime <= currenttime && endTime >= currenttime) || (plan != null && plan.TargetGroup.Id == currentTg.ItemId && pdto == null))
				{
					pdto = tmp;
					// Plan details are written onto the dto taken from allperiods, so the returned
					// object is the same instance that was in that list.
					if (plan!=null)
					{
						pdto.TargetGrpId = plan.TargetGroup.Id;
						pdto.TargetGrpName = plan.TargetGroup.Name;
						pdto.UserId = userid.Value;
						pdto.UserName = plan.User.Name;
					    pdto.PlanId = plan.Id;
					}
					else
					{
						pdto.PlanId = null;
					}
                    if (pdto.TargetGrpId != currentTg.ItemId)
                    {
                        break;
                    }
                }
			}
			return pdto;
		}
		/// <summary>
		/// Finds the period just before a template's period among periods with the same type key.
		/// Returns the user's plan for that earlier period when SearchCyclePlans finds one.
		/// Otherwise it builds a dto from the template that opens just before templateid in
		/// open-date order.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public CyclePlanPeriodDto GetPreviousPeriod(Guid userid, Guid templateid)
		{
			var template=CyclePlanTemplateDao.Find(templateid,false);
			var curdto = Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Common.Service.Contract.ET.Periods
				, Dalnetix.Common.Service.Contract.Dto.PeriodDto>.ET.FindById(template.Period.Id);
			AssertUtils.ArgumentNotNull(curdto, "period");

			var listperiods = Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Common.Service.Contract.ET.Periods
				, Dalnetix.Common.Service.Contract.Dto.PeriodDto>.ET.FindByTypeKey(curdto.TypeKey).Where(x => x.DateFrom < curdto.DateFrom).OrderByDescending(x => x.DateFrom)
				.ToList();
			// There is no earlier period of the same type, so the method throws instead of
			// returning a value.
			if (listperiods.Count == 0)
			{
				throw new ArgumentNullException();
			}
			var foldto = listperiods[0];

			// Results are sorted by Id ascending, so when several plans match, the one with the
			// lowest id is used.
			var planlist = SearchCyclePlans(new SearchFilterDto()
			{
				Period = foldto.Id,
				User = userid
			}, new PagingInfoDto(0, 0), new SortingInfoDto("Id", SortDirection.Ascending)).CurrentData.ToList();
			if (planlist.Count > 0)
			{
				return planlist[0].ExtractPeriod(false);
			}

			var list=CyclePlanTemplateDao.List(true).OrderBy(x => x.OpenDate).ToList();
			int i = 0;
			// Finds the index of templateid among all templates ordered by open date.
			for (; i < list.Count; i++)
			{
				if (list[i].Id == templateid)
				{
					break;
				}
			}

			CyclePlanTemplate ucp;
			// When the requested template is the earliest one (index 0), that template itself is
			// used as its own predecessor.
			if (i > 0)
			{
				ucp = list[i - 1];
			}
			else
			{
				ucp = list[i];
			}

		var cpdto=new CyclePlanPeriodDto();
			cpdto.PeriodId = ucp.Period.Id;
			cpdto.PeriodName = ucp.Period.Name;
			cpdto.PeriodStartDate = ucp.OpenDate;
			cpdto.OpenDate = ucp.OpenDate;
			cpdto.RepCloseDate = ucp.RepCloseDate;
			cpdto.AsmCloseDate = ucp.AsmCloseDate;
			// First throws InvalidOperationException when the user has no target group for the
			// chosen template's period.
			var grp =
				TargetGroups.ET[userid].Where(x => x.PeriodId == cpdto.PeriodId).First();
			cpdto.TargetGrpId = grp.DfItemId;
			cpdto.TargetGrpName = grp.Name;
			cpdto.UserId = userid;
			cpdto.UserName=string.Empty;
			cpdto.TemplateId = ucp.Id;
			return cpdto;
		}
		/// <summary>
		/// Lists the templates from CyclePlanTemplateDao.List(true) that open on or after opendate,
		/// or every template when opendate is null. Each result is for the given user, defaulting
		/// to the current user. A template gives a dto only when the user has a target group for
		/// its period. UserName is left empty and PlanId is not set.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public IList<CyclePlanPeriodDto> GetPlanTempaltes(DateTime? opendate, Guid? userid)
		{
			List<CyclePlanPeriodDto> list = new List<CyclePlanPeriodDto>();
			if (userid == null)
			{
				userid = SecurityService.CurrentUser.Id;
			}
			// With a null opendate, the lifted comparison x.OpenDate >= opendate is false. The
			// !opendate.HasValue test is what lets every template through in that case.
			foreach (CyclePlanTemplate ucp in CyclePlanTemplateDao.List(true)
				.Where(x => x.OpenDate >= opendate || !opendate.HasValue).ToList())
			{
				CyclePlanPeriodDto dto = new CyclePlanPeriodDto();
				dto.PeriodId = ucp.Period.Id;
				dto.PeriodName = ucp.Period.Name;
				dto.PeriodStartDate = ucp.OpenDate;
                dto.OpenDate = ucp.OpenDate;
                dto.RepCloseDate = ucp.RepCloseDate;
                dto.AsmCloseDate = ucp.AsmCloseDate;
                var grp =
				TargetGroups.ET[userid.Value].FirstOrDefault(x => x.PeriodId == ucp.Period.Id);
				if (grp != null)
				{
					dto.TargetGrpId = grp.DfItemId;
					dto.TargetGrpName = grp.Name;
					dto.UserId = userid.Value;
					dto.UserName = string.Empty;
					dto.TemplateId = ucp.Id;
					list.Add(dto);
				}
			}

			return list;
		}
        /// <summary>
        /// Lists a user's plan periods. With forManagers set, it ignores userid and returns
        /// template periods that intersect the range from fromDate to one month ahead, latest open
        /// date first. Otherwise it returns one dto per plan that FindByUser yields for the user,
        /// defaulting to the current user.
        /// </summary>
        [Transaction(ReadOnly = true)]
		public IList<CyclePlanPeriodDto> GetPlanPeriods(Guid? userid,bool? finalStateOnly,bool? forManagers=null)
		{
            forManagers ??= false;
            List<CyclePlanPeriodDto> list = new List<CyclePlanPeriodDto>();
			List<string> states = null;
			bool useHistory = Settings.Settings.UseHistoryForce;
            var fromDate=DateTime.Now.Date.ToUtcDate();
            // When finalStateOnly is null or false, the lookback is PeriodHistoryCount months back
            // from today, and no state filter is applied. For example, with a count of 6, fromDate
            // is six months before today. When it is true, only FinalStates are requested, and the
            // lookback applies only when UseHistoryForce is set. Otherwise fromDate stays at
            // today's date in UTC.
            if (finalStateOnly == null || finalStateOnly.Value==false)
			{
                fromDate = DateTime.Today.AddMonths(-Settings.Settings.PeriodHistoryCount);
            }
            else
            {
                states = Settings.Settings.FinalStates.ToList();
                if (useHistory)
                {
                    fromDate = DateTime.Today.AddMonths(-Settings.Settings.PeriodHistoryCount);
                }
            }
            if (forManagers.Value)
			{
                list = ListPeriods(fromDate.Date, DateTime.Today.AddMonths(1)).OrderByDescending(x => x.OpenDate).ToList();
                return list;
			}

           

			if (userid == null)
			{
				userid = SecurityService.CurrentUser.Id;
			}
			IList<UserCyclePlan> userplans = UserCyclePlanDao.FindByUser(userid.Value, fromDate,
				states);
			
			foreach (UserCyclePlan ucp in userplans)
			{
				CyclePlanPeriodDto dto = new CyclePlanPeriodDto();
				dto.PeriodId = ucp.CyclePlanTemplate.Period.Id;
				dto.PeriodName = ucp.CyclePlanTemplate.Period.Name;
				dto.TargetGrpId = ucp.TargetGroup.Id;
				dto.TargetGrpName = ucp.TargetGroup.Name;
				dto.UserId = userid.Value;
				dto.UserName = ucp.User.Name;
				dto.PlanId = ucp.Id;
				list.Add(dto);
			}
            
			return list;
		}
		/// <summary>
		/// Returns null when the plan does not exist. loaditems defaults to true. AvailableActions
		/// is computed in every case, even when items are not loaded.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public CyclePlanDto GetPlan(Guid plan, bool? loaditems)
		{
			loaditems = loaditems ?? true;
			var pfromdb = UserCyclePlanDao.Find(plan, false);
			if (pfromdb == null)
			{
				return null;
			}
			var dto = pfromdb.CreateDto();
			pfromdb.Populate(dto);
			if (loaditems.Value)
			{
				List<Guid> taggrpids = new List<Guid>();
				// Ids of the geo units of the plan user's person. Each item uses them in
				// PopulateTarget.
				taggrpids = UserGeoUnits.ET[pfromdb.User.Person.Id].Select(x => x.Id).ToList();
				Dictionary<Guid, DFItemValueDto> ratings = new Dictionary<Guid, DFItemValueDto>();
				foreach (UserCyclePlanItem item in pfromdb.Items)
				{
					// Items flagged Deleted are left out of the dto. Items with any other flag are
					// included.
					if (item.Flag == ObjectState.Deleted)
					{
						continue;
					}
					var cpitem = item.CreateDto();
					DFItemValueDto dfitem;
					// Rating values are cached per RatingId for the duration of this call. For
					// example, ten items sharing two rating ids cost two GetValue calls.
					if (!ratings.TryGetValue(cpitem.RatingId, out dfitem))
					{
						dfitem = MaintainDynamicValuesService.GetValue(null, cpitem.RatingId, false);
						ratings[cpitem.RatingId] = dfitem;
					}
					cpitem.Rating = dfitem;
					item.PopulateTarget(cpitem, taggrpids);
					dto.Items.Add(cpitem);
				}
				
			}
		    dto.AvailableActions = GetAvailableActions(dto);
			return dto;
		}
		/// <summary>
		/// Each of the three arguments is asserted non-null. Paging, sorting and filtering are
		/// passed to the DAO, and its TotalItems is returned unchanged. Ratings and
		/// AvailableActions are not filled here.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public PagedDataDto<CyclePlanDto> SearchCyclePlans(SearchFilterDto search, PagingInfoDto pi, SortingInfoDto si)
		{
			AssertUtils.ArgumentNotNull(search, "filter");
			AssertUtils.ArgumentNotNull(pi, "paging");
			AssertUtils.ArgumentNotNull(si, "sorting");
			var data = UserCyclePlanDao.Search(search.States, search.Period, search.User, search.Template, pi.PageIndex,
				pi.PageSize, si.SortingColumn, si.SortDirection);
			List<CyclePlanDto> loaded = new List<CyclePlanDto>();
			foreach (UserCyclePlan ucp in data.CurrentData)
			{
				CyclePlanDto dto = ucp.CreateDto();
				ucp.Populate(dto);
				if (search.LoadDetail)
				{
					List<Guid> taggrpids = new List<Guid>();
					taggrpids = UserGeoUnits.ET[ucp.User.Person.Id].Select(x => x.Id).ToList();

					// Unlike GetPlan, which skips only Deleted items, this includes only items
					// flagged Active.
					foreach (var item in ucp.Items.Where(x => x.Flag == ObjectState.Active))
					{
						var cpitem = item.CreateDto();
						item.PopulateTarget(cpitem, taggrpids);
						dto.Items.Add(cpitem);
					}
				}
				
				loaded.Add(dto);
			}
			return new PagedDataDto<CyclePlanDto>(loaded, data.TotalItems);
		}
		/// <summary>
		/// Applies item changes to a plan according to each item's ItemStatus. The result lists
		/// created and edited items. Removed items and items with any other ItemStatus, such as
		/// Unknown, do not appear in it.
		/// </summary>
		[Transaction()]
		public OperationResultDto<IList<CyclePlanItemDto>> PartialItemSubmit(Guid plan,
			IList<CyclePlanItemDto> items)
		{
			// The plan is loaded with its items so that targets can be matched. A missing plan
			// fails the assertion below.
			CyclePlanDto plandto = GetPlan(plan, true);
			AssertUtils.ArgumentNotNull(plandto, "plan");
			IList<CyclePlanItemDto> loadedite = new List<CyclePlanItemDto>();
			foreach (CyclePlanItemDto item in items)
			{
				// A New item whose target is already in the plan is sent to the edit branch
				// instead of being created a second time.
				if (item.ItemStatus == PlanItemStatus.New && !plandto.Items.Any(x => x.Target.Id == item.Target.Id))
				{
					
					Log.Information("New plan item {0}, {1}, {2}", plan, item.Target.Id,item.ItemStatus);
					loadedite.Add(CyclePlanHelper.CreatePlanItem(plan, item).CreateDto());
				}
				else if (item.ItemStatus == PlanItemStatus.Updated ||
				         (item.ItemStatus == PlanItemStatus.New && plandto.Items.Any(x => x.Target.Id == item.Target.Id)))
				{
					var uci = CyclePlanHelper.EditPlanItem(plandto.Id, item, item.Status.Id);
					// A New item that reaches the edit path is logged at Error level first, and
					// then at Information level like every other edit.
					if (item.ItemStatus != PlanItemStatus.Updated)
					{
						Log.Error("Updating plan item {0}, {1}, {2}", plan, item.Target.Id, item.ItemStatus);
					}
					Log.Information("Updating plan item {0}, {1}, {2}", plan, item.Target.Id, item.ItemStatus);
					loadedite.Add(uci.CreateDto());
				}
				else if (item.ItemStatus == PlanItemStatus.Removed)
				{
					// Deletes by item.Id, so a removed item must carry its stored id rather than
					// Guid.Empty.
					UserCyclePlanItemDao.Delete(item.Id);
					// Audit remove item
					AuditService.AuditBatch("CyclePlan", "DeleteItem", item.CreateCPAuditItemDto(plan));
					// end Audit remove item
				}
			}
			OperationResultDto<IList<CyclePlanItemDto>> opres =
				new OperationResultDto<IList<CyclePlanItemDto>>(loadedite);

			return opres;
		}
		/// <summary>
		/// A plan with a non-empty Id is reconciled against the stored plan by matching targets. A
		/// plan with an empty Id is created through CreatePlan. For an existing plan, null Items
		/// deletes the whole plan and returns null. The existing-plan path returns the caller's dto
		/// with its Id, not a reloaded plan.
		/// </summary>
		[Transaction()]
		public OperationResultDto<CyclePlanDto> Submit(CyclePlanDto plandto)
		{
			AssertUtils.ArgumentNotNull(plandto, "plan");
			if (plandto.Id != Guid.Empty)
			{
				var fromdb=UserCyclePlanDao.Find(plandto.Id, false);
				if (plandto.Items == null)
				{
					UserCyclePlanDao.Delete(plandto.Id);
					return null;
				}
				List<CyclePlanItemDto> loadedite=new List<CyclePlanItemDto>();
				foreach (var cpi in plandto.Items)
				{
					// A stored item matches when either its institution or its person has the dto
					// target's id.
					var ucpi = fromdb.Items.FirstOrDefault(x => (x.Institution != null && x.Institution.Id == cpi.Target.Id) || (x.Person != null && x.Person.Id == cpi.Target.Id));
					if (ucpi == null)
					{
						var ucpinew = CyclePlanHelper.CreatePlanItem(fromdb.Id, cpi);
						// The new item is attached to fromdb.Items and saved along with the plan
						// at the end.
						fromdb.Items.Add(ucpinew);
						loadedite.Add(ucpinew.CreateDto());
					}
					else if (ucpi.Flag == ObjectState.Deleted)
					{
						// A target that was removed earlier and is submitted again is reactivated
						// and audited as renewed, not created anew.
						ucpi.Flag = ObjectState.Active;
						UserCyclePlanItemDao.Save(ucpi);
						// Audit renew item
                        CyclePlanItemDto aucpi = CyclePlanHelper.CreatePlanItem(ucpi);
                        AuditService.AuditBatch("CyclePlan", "RenewItem", aucpi.CreateCPAuditItemDto(plandto.Id));
						// end Audit renew item
                    }
				}
				// Items added by the first loop are also in fromdb.Items. They match their own
				// dto, so they take the edit branch below and get an EditItem audit as well.
				foreach (UserCyclePlanItem ucpi in fromdb.Items)
				{
					var cpi = plandto.Items.FirstOrDefault(x => ucpi.Person != null && x.Target.Id == ucpi.Person.Id || ucpi.Institution != null && x.Target.Id == ucpi.Institution.Id);
					if (cpi == null)
					{
						// A stored item missing from the dto is deleted only if it is Active.
						// Items already flagged Deleted stay as they are.
						if (ucpi.Flag == ObjectState.Active)
						{
							UserCyclePlanItemDao.Delete(ucpi);
							// Audit delete item
							CyclePlanItemDto aucpi = CyclePlanHelper.CreatePlanItem(ucpi);
							AuditService.AuditBatch("CyclePlan", "DeleteItem", aucpi.CreateCPAuditItemDto(plandto.Id));
							// end Audit delete item
						}

					}
					else
					{
						ucpi.ProposedFreq = cpi.ProposedFreq;
						ucpi.ProposedRating = cpi.ProposedRating;
						ucpi.Note = cpi.Note;
						UserCyclePlanItemDao.Save(ucpi);
						// Audit edit item
						CyclePlanItemDto aucpi = CyclePlanHelper.CreatePlanItem(ucpi);
						AuditService.AuditBatch("CyclePlan", "EditItem", aucpi.CreateCPAuditItemDto(plandto.Id));
						// end Audit edit item
						loadedite.Add(aucpi);
					}
				}
			
				
				UserCyclePlanDao.Save(fromdb);

				var opres1 = new OperationResultDto<CyclePlanDto>() {Data = plandto};
				opres1.Id = plandto.Id;
				return opres1;
			}
			// New plan path: every item that CreatePlan attached is turned into a dto, and the
			// plan's new Id is returned.
			UserCyclePlan ucp = CyclePlanHelper.CreatePlan(plandto, false);
			var opres = new OperationResultDto<CyclePlanDto>();
			CyclePlanDto dto1 = ucp.CreateDto();
			foreach (UserCyclePlanItem ucpitem in ucp.Items)
			{
				CyclePlanItemDto cpi=CyclePlanHelper.CreatePlanItem(ucpitem);
				dto1.Items.Add(cpi);
			}
			opres.Data = dto1;
			opres.Id = dto1.Id;
			return opres;
		}

		/// <summary>
		/// Generates items for the targets through PartialGenerate. When that succeeds, it reloads
		/// the plan and calls SetProfiles with the plan's target group, the created target ids, the
		/// plan user and the flag "1". The remove action uses "0" instead.
		/// </summary>
		private OperationResultDto<IList<CyclePlanItemDto>> CreateItems(Guid plan, IList<CyclePlanItemDto> items)
		{
			var res = PartialGenerate(plan, items.Select(x => x.Target).ToList());
			if (res.Result==OperationResultDto.OpResult.OK)
			{
				var data=GetPlan(plan,null);
				Guid tag=	data.TargetGroupId;
				List<Guid> entityids = res.Data.Select(x => x.Target.Id).ToList();
				DFService.SetProfiles(tag, entityids,data.UserId,"1");
			}
			return res;
		}
		/// <summary>
		/// Dispatches on the action name, ignoring case. Any name not handled below raises
		/// NotSupportedException. Every branch ends in PartialItemSubmit, either directly or
		/// through CreateItems.
		/// </summary>
		[Transaction]
		public OperationResultDto<IList<CyclePlanItemDto>> PerformItemAction(string action, Guid plan,
			IList<CyclePlanItemDto> items)
		{
			try
			{
				if (action.Equals("create", StringComparison.InvariantCultureIgnoreCase))
				{
					return CreateItems(plan, items);
					
				}
				else if (action.Equals("edit", StringComparison.InvariantCultureIgnoreCase))
				{
					// Edit validates the items, marks them RequiresApproval and leaves ItemStatus
					// as the caller sent it. The caller's ItemStatus therefore decides which
					// branch PartialItemSubmit takes.
					CyclePlanHelper.CheckItemStatus(ItemAction.Edit, plan, items);
					foreach (CyclePlanItemDto t in items)
					{
						t.Status = CyclePlanItemStatus.RequiresApproval;
					}
					return PartialItemSubmit(plan, items);
				}
				else if (action.Equals("approve", StringComparison.InvariantCultureIgnoreCase))
				{
					CyclePlanHelper.CheckItemStatus(ItemAction.Approve, plan, items);
					foreach (CyclePlanItemDto item in items)
					{
						// Items still in RequiresApproval go through RevertUserValues before every
						// item is marked Approved and Updated.
						if (item.Status == CyclePlanItemStatus.RequiresApproval)
						{
							RevertUserValues(item);
						}
						item.Status = CyclePlanItemStatus.Approved;
						item.ItemStatus = PlanItemStatus.Updated;
					}
					return PartialItemSubmit(plan, items);
				}
				else if (action.Equals("reject", StringComparison.InvariantCultureIgnoreCase))
				{
					CyclePlanHelper.CheckItemStatus(ItemAction.Reject,plan, items);
					foreach (CyclePlanItemDto item in items)
					{
						// Reject gives every item its current values back, sets the localized
						// note, and marks it Approved and Updated.
						RevertUserValues(item);
						item.ItemStatus = PlanItemStatus.Updated;
					}
					return PartialItemSubmit(plan, items);
				}
				else if (action.Equals("mapprove", StringComparison.InvariantCultureIgnoreCase))
				{
					// The manager variants skip CheckItemStatus. mapprove keeps the proposed
					// values as they are.
					foreach (CyclePlanItemDto item in items)
					{
						item.Status = CyclePlanItemStatus.Approved;
					    item.ItemStatus = PlanItemStatus.Updated;
					}
					return PartialItemSubmit(plan, items);
				}
				else if (action.Equals("mreject", StringComparison.InvariantCultureIgnoreCase))
				{
					foreach (CyclePlanItemDto item in items)
					{
						// mreject copies current values over the proposed ones and approves the
						// item.
						item.ProposedFreq = item.CurrentFreq;
						item.ProposedRating = item.CurrentRating;
						item.Status = CyclePlanItemStatus.Approved;
					    item.ItemStatus = PlanItemStatus.Updated;
					}
					return PartialItemSubmit(plan, items);
				}
				else if (action.Equals("mcreate", StringComparison.InvariantCultureIgnoreCase))
				{
				    return CreateItems(plan, items);
				}
				else if (action.Equals("mremove", StringComparison.InvariantCultureIgnoreCase))
				{
					// Select is used to mark each dto Removed, and ToList forces that to happen
					// before the submit. The caller's dto objects are changed in place.
					items = items.Select(x =>
					{
						x.ItemStatus = PlanItemStatus.Removed;
						return x;
					}).ToList();
					var res = PartialItemSubmit(plan, items);
					if (res.Result == OperationResultDto.OpResult.OK)
					{
						var data = GetPlan(plan, null);
						Guid tag = data.TargetGroupId;
						// SetProfiles receives every requested target, whether or not its item was
						// actually deleted.
						List<Guid> entityids = items.Select(x => x.Target.Id).ToList();
						DFService.SetProfiles(tag, entityids, data.UserId,"0");
					}
					return res;
				}
			    else if (action.Equals("reopen", StringComparison.InvariantCultureIgnoreCase) || action.Equals("mreopen", StringComparison.InvariantCultureIgnoreCase))
			    {
			        // mreopen sets RequiresApproval and reopen sets AutoApproved. Either one
			        // applies only to items whose status is Approved after RestoreLastProposal
			        // runs.
			        var setstate = action.Equals("mreopen", StringComparison.InvariantCultureIgnoreCase)
			            ? CyclePlanItemStatus.RequiresApproval
			            : CyclePlanItemStatus.AutoApproved;
                    foreach (CyclePlanItemDto item in items)
			        {
			            // RestoreLastProposal can replace Status from history first, so the
			            // Approved check below sees the restored status.
			            RestoreLastProposal(item);
			            if (item.Status == CyclePlanItemStatus.Approved)
			            {
			                item.Status = setstate;                        
			            }
                        item.ItemStatus = PlanItemStatus.Updated;
                    }
                    return PartialItemSubmit(plan, items);
                }
				throw new NotSupportedException(action);
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Discards the user's proposal: the proposed values take the current ones, the status
		/// becomes Approved and the note is the localized auto-reject message.
		/// </summary>
		private void RevertUserValues(CyclePlanItemDto item)
		{
			item.Status = CyclePlanItemStatus.Approved;
			item.ProposedFreq = item.CurrentFreq;
			item.ProposedRating = item.CurrentRating;
			item.Note = Resource.Localize(() => "msgCPAutoRejected");
		}

        /// <summary>
        /// Takes the newest history row for the item, ordered by Adddate. When there is none, the
        /// item is left unchanged. When the status lookup finds nothing, the existing Status is
        /// kept.
        /// </summary>
        private void RestoreLastProposal(CyclePlanItemDto item)
		{
			//get item from history
			var hitem = UserCyclePlanItemHistoryDao.Query(true).Where(x => x.UserCyclePlanItem.Id == item.Id).OrderByDescending(x => x.Adddate).FirstOrDefault();
			if (hitem == null)
			{
				return;
			}
			item.ProposedFreq = hitem.ProposedFreq;
			item.ProposedRating = hitem.ProposedRating;
			item.Note = hitem.Note;
			item.Status = CyclePlanItemStatus.FindDramerexTypeDtoById(hitem.ItemStatus.Id) ?? item.Status;
		}
		/// <summary>
		/// Builds or refills the plan for the future period from the targets of the current one.
		/// When future is null, GetNextPeriod supplies it. The finished plan goes to Submit.
		/// </summary>
		[Transaction()]
		public OperationResultDto<CyclePlanDto> Generate(CyclePlanPeriodDto current, CyclePlanPeriodDto future)
		{
			AssertUtils.ArgumentNotNull(current, "period");
			if (future == null)
			{
				future = GetNextPeriod(current);
			}
			AssertUtils.ArgumentNotNull(future, "period");
			//get tgentities
			List<CyclePlanTargetDto> currententites = new List<CyclePlanTargetDto>();

			// currententites is only filled by CopyTG. The loop below creates one item per entry.
			CyclePlanHelper.CopyTG(current, future, currententites);
			// The future period must have a template, otherwise the assertion throws.
			CyclePlanTemplate ucpperidod = CyclePlanTemplateDao.FindByPeriod(future.PeriodId);
			AssertUtils.ArgumentNotNull(ucpperidod, "cycleplantemplate");

			// current must carry a PlanId. An id that finds no plan is replaced by an empty dto,
			// so GetPreviousOrDefault then has no earlier items to reuse.
			CyclePlanDto prevplan = GetPlan(current.PlanId.Value, null);
		    if (prevplan == null)
		    {
		        prevplan=new CyclePlanDto();
		    }
            CyclePlanDto newplan = new CyclePlanDto();
			// An existing future plan is reused. Otherwise a new dto is filled from the template
			// and the future period and starts in status Created.
			if (future.PlanId != null && future.PlanId.Value != Guid.Empty)
			{
				newplan = GetPlan(future.PlanId.Value, null);
			}
			else
			{
				ucpperidod.Populate(newplan);
				newplan.Period = Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Common.Service.Contract.ET.Periods
					, Dalnetix.Common.Service.Contract.Dto.PeriodDto>.ET[future.PeriodId];
                newplan.Status= CyclePlanStatus.Created;
				newplan.TargetGroupId = future.TargetGrpId;
				newplan.TargetGroupName = future.TargetGrpName;
				newplan.UserId = future.UserId;
			}
			List<CyclePlanItemDto> newitems = new List<CyclePlanItemDto>();
			var employee=OrgStructureService.GetEmployee(newplan.UserId, null, null, false);
			var eouitem=OrgStructureService.GetOgrUnitForEmp(employee.Id, null);
			// The employee must have at least one org unit, and the first one decides which
			// defaults apply.
			PRIVONORAssertUtils.ArgumentHasLength(eouitem, "orgunit");
			OrgUnitDto eou = eouitem[0];
			foreach (CyclePlanTargetDto cptgitem in currententites)
			{
				// Each item starts from cloned default or previous values. Its id is cleared and
				// it is marked New, and its proposed values are cleared so that only current
				// values carry over.
				CyclePlanItemDto planitemdto = GetPreviousOrDefault(prevplan,cptgitem, future, eou).CloneValues();
				planitemdto.Id = Guid.Empty;
				planitemdto.ItemStatus = PlanItemStatus.New;
				planitemdto.ProposedFreq = null;
				planitemdto.ProposedRating = null;
				planitemdto.Target = cptgitem;
				newitems.Add(planitemdto);
				
			}
			// The items are replaced entirely. For an existing future plan, Submit therefore
			// deletes stored Active items whose targets are not in this list.
			newplan.Items = newitems;
			var result = Submit(newplan);
			return result;
		}

        /// <summary>
        /// Chooses the starting rating and frequency for a target. The fallbacks are tried in this
        /// order: a specialization-specific default, a default without specialization, the latest
        /// approved plan of the user that holds the target, and the general default when
        /// UseGeneralDefault is set. If none applies, ArgumentNullException is thrown. An item for
        /// the target in plan can then override the current values.
        /// </summary>
        private CyclePlanItemDto GetPreviousOrDefault(CyclePlanDto plan, CyclePlanTargetDto tgitem, CyclePlanPeriodDto future, OrgUnitDto ou)
        {
            // Defaults are looked up for the day after the period starts.
            var defplan = VisitFrequencyPlanDao.FindByDfItemDate(future.PeriodStartDate.AddDays(1.0));
            PRIVONORAssertUtils.ArgumentHasLength(defplan, "Defaults");
            Guid? spec = null;

            string types = "INSTITUTION";
            ContactInformationDto wp=null;
            if (tgitem.Type == PlanType.Person)
            {
                // For a person, the first contact detail returned supplies the specialization. At
                // least one is required.
                var wps = PersonSearchService.GetContactDetail(tgitem.Id, null, false, false, true, false,
                    true, false, false);
                PRIVONORAssertUtils.ArgumentHasLength(wps, "workplace");
                wp = wps[0];
                if (wp.Person.Specialization != null)
                {
                    spec = wp.Person.Specialization.Id;
                }

                types = "PERSON";
            }
            // First throws InvalidOperationException when no default exists for this customer type
            // and org unit. This default supplies the rating value item and the DfItem for the
            // later fallbacks.
            var oudefault = defplan.First(x => x.CustomerType.Equals(types, StringComparison.InvariantCultureIgnoreCase) &&
                x.OrgUnitId == ou.Id);
            var pvalue = MaintainDynamicValuesService.GetValue(oudefault.DfItem.Id, tgitem.Id, null, null, null,
                false, false, false, false, false).FirstOrDefault();
            VisitFrequencyPlan planitem = null;
            if (spec != null)
            {
                
                // With a rating value R on the target, only defaults whose Rating equals R match.
                // When the target has no value, the first default in defplan order that matches
                // the other conditions is taken.
                planitem = defplan.FirstOrDefault(x => x.CustomerType.Equals(types, StringComparison.InvariantCultureIgnoreCase) &&
                    x.OrgUnitId == ou.Id
                    && x.Specialization?.Id == spec &&
                    (pvalue == null || pvalue.Value == null || x.Rating == pvalue.Value));
            }
            if (planitem == null)
            {
                planitem = defplan.FirstOrDefault(x => x.CustomerType.Equals(types, StringComparison.InvariantCultureIgnoreCase) &&
                    x.OrgUnitId == ou.Id && x.Specialization == null &&
                    (pvalue == null || pvalue.Value == null || x.Rating == pvalue.Value));
            }
            //Find prev
            if (planitem == null)
            {
                Log.Information("Looking for values in previous CP of user {0} for {1} with id {2}",plan.UserId,types,tgitem.Id);
                SearchFilterDto search=new SearchFilterDto();
                search.User = plan.UserId;
                search.LoadDetail = true;
                // Searches all of the user's plans with details loaded. It keeps Approved plans
                // where the target's item is Approved or AutoApproved, and takes the one with the
                // latest open date.
                var dataold = SearchCyclePlans(search, new PagingInfoDto(0, 0), new SortingInfoDto("Changedate", SortDirection.Descending)).CurrentData
              .Where(x => x.Status.Id == CyclePlanStatus.Approved.Id && (x.Items.ToList().Exists(y => y.Target.Id == tgitem.Id && (y.Status.Id == CyclePlanItemStatus.Approved.Id || y.Status.Id == CyclePlanItemStatus.AutoApproved.Id)))).OrderByDescending(x=>x.OpenDate).FirstOrDefault();
                if (dataold != null)
                {
                    var dataolditem = dataold.Items.ToList().FirstOrDefault(x => x.Target.Id == tgitem.Id);
                    planitem = new VisitFrequencyPlan();
                    VisitFrequencyPlan visitf = oudefault;
                    if (visitf == null)
                    {
                        Log.Warning("Achtung! Using defplan.First() !!!");
                        visitf = defplan.First();
                    }

                    planitem.DfItem = visitf.DfItem;
                    // Proposed values win over current ones when they are present.
                    planitem.Rating = dataolditem.ProposedRating ?? dataolditem.CurrentRating;
                    planitem.TargetFreq = dataolditem.ProposedFreq ?? dataolditem.CurrentFreq;
                }
            }
			if (planitem == null)
			{
				//try to find a default
				if (Settings.Settings.UseGeneralDefault)
				{
					Log.Information("Using general default type {0}, org {1}, rat {2}, spec {3}  ",types,ou.Id,pvalue != null ? pvalue.Value : "#N/A#",spec ?? Guid.Empty);
					VisitFrequencyPlan visitFrequencyPlan = oudefault;
					if (visitFrequencyPlan == null)
					{
						Log.Warning("Achtung! Using defplan.First()!!!!!!!!! ");
						visitFrequencyPlan = defplan.First();
					}
					var dfitem = MaintainDynamicValuesService.GetValue(null,visitFrequencyPlan.DfItem.Id, false);
					// The fallback rating is the last allowed value, or the one before it when the
					// last is empty. For example, values [x, y, ""] give y.
					int count = dfitem.Values.Count;
					string outrat =dfitem.Values[count - 1];
					if (string.IsNullOrEmpty(outrat))
					{
						outrat = dfitem.Values[count - 2];
					}
					planitem=new VisitFrequencyPlan();
					planitem.DfItem=visitFrequencyPlan.DfItem;
					// The target's own rating is kept only when it is among the allowed values.
					// Otherwise the fallback rating is used. The frequency starts at 0.
					planitem.Rating = pvalue?.Value != null && dfitem.Values.Contains(pvalue?.Value) ? pvalue.Value : outrat;
					planitem.TargetFreq = 0;

				}
			}
			if (planitem == null)
			{
				Log.Error("No visitf {0}, {1}", ou.Id, types);
				throw new ArgumentNullException("visitf");
			}
			CyclePlanItemDto currenttgitem = new CyclePlanItemDto();
			currenttgitem.RatingId = planitem.DfItem.Id;
			currenttgitem.CurrentRating = planitem.Rating;
			currenttgitem.CurrentFreq = planitem.TargetFreq;
			currenttgitem.ItemStatus = PlanItemStatus.Unknown;
			currenttgitem.Status = CyclePlanItemStatus.RequiresApproval;
			currenttgitem.Target = tgitem;
			currenttgitem.Type = tgitem.Type;
			// The earlier plan's item for this target, if any, can carry its values forward.
			var existingitem = plan.Items.FirstOrDefault(x => x.Target.Id == tgitem.Id);
			if (existingitem != null)
			{
				// Example: the existing item has an empty proposed rating and current rating R. If
				// R is allowed, CurrentRating becomes R, and CurrentFreq becomes the proposed
				// frequency or, failing that, the current one.
				if (MaintainDynamicValuesService.GetValue(null,planitem.DfItem.Id, false).Values.Contains(string.IsNullOrEmpty(existingitem.ProposedRating) ? existingitem.CurrentRating : existingitem.ProposedRating))
				{
				    //set propose rating and freq only if item is in defplan
					currenttgitem.CurrentRating = string.IsNullOrEmpty(existingitem.ProposedRating)
						? existingitem.CurrentRating
						: existingitem.ProposedRating;
					currenttgitem.CurrentFreq = existingitem.ProposedFreq ?? existingitem.CurrentFreq;
				}
			}
			return currenttgitem;
		}

		/// <summary>
		/// Adds items for the given targets to an existing plan. Values come from
		/// GetPreviousOrDefault against the plan that CyclePlanHelper.GetPreviousPlan returns.
		/// Unlike Generate, the cloned proposed values are not cleared. PartialItemSubmit turns New
		/// items whose target is already present into edits.
		/// </summary>
		[Transaction()]
		public OperationResultDto<IList<CyclePlanItemDto>> PartialGenerate(Guid planid,
			IList<CyclePlanTargetDto> targets)
		{
			CyclePlanDto plan = GetPlan(planid, null);
			List<CyclePlanItemDto> loadedite = new List<CyclePlanItemDto>();
			// The employee is resolved as of the plan period's start date. The first org unit
			// chooses the defaults.
			var employee = OrgStructureService.GetEmployee(plan.UserId, plan.Period.DateFrom, null, false);
			var eouitem = OrgStructureService.GetOgrUnitForEmp(employee.Id, null);
			PRIVONORAssertUtils.ArgumentHasLength(eouitem, "orgunit");
			var eou = eouitem[0];
            UserCyclePlan prevplan =CyclePlanHelper.GetPreviousPlan(planid);
			var currplanitems = prevplan != null ? prevplan.CreateDto() : new CyclePlanDto();
			CyclePlanPeriodDto future = plan.ExtractPeriod(false);
			// The start date is taken from the plan's own period, so defaults are looked up for
			// the day after it.
			future.PeriodStartDate = plan.Period.DateFrom;
			foreach (CyclePlanTargetDto cptgitem in targets)
			{
				CyclePlanItemDto planitemdto = GetPreviousOrDefault(currplanitems, cptgitem, future, eou).CloneValues();
				planitemdto.Id = Guid.Empty;
				planitemdto.ItemStatus = PlanItemStatus.New;
				planitemdto.Target = cptgitem;
				planitemdto.Status = CyclePlanItemStatus.RequiresApproval;
				planitemdto.Type = cptgitem.Type;
				loadedite.Add(planitemdto);
			}
			return PartialItemSubmit(planid, loadedite);
		}
		/// <summary>
		/// Finds the period that follows the given one within the same period type, together with
		/// the user's target group, plan id and template dates for it.
		/// </summary>
		public CyclePlanPeriodDto GetNextPeriod(CyclePlanPeriodDto period)
		{
			var curdto= Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Common.Service.Contract.ET.Periods
				, Dalnetix.Common.Service.Contract.Dto.PeriodDto>.ET.FindById(period.PeriodId);
			AssertUtils.ArgumentNotNull(curdto, "period");
			
			var listperiods = Dalnetix.EnumerationTables.AbstractEnumerationTable<Dalnetix.Common.Service.Contract.ET.Periods
				, Dalnetix.Common.Service.Contract.Dto.PeriodDto>.ET.FindByTypeKey(curdto.TypeKey);
			//generating from planpage
			IList<PeriodDto> list;
			bool isnotallowed = false;
			// When the period has a plan, it checks whether that plan currently offers an action
			// with code Generate.
			if (period.PlanId != null && period.PlanId.Value != Guid.Empty)
			{
				isnotallowed = GetPlan(period.PlanId.Value, false).AvailableActions.Any(x => "Generate".Equals(x.Code, StringComparison.InvariantCultureIgnoreCase));
			}
			// Example with periods P1, P2, P3 and current P2: when the plan offers Generate, or
			// there is no plan, the list is [P2, P3] and P2 is returned. When the plan does not
			// offer Generate, only later periods qualify and P3 is returned.
			if ((!isnotallowed) && period.PlanId != null && period.PlanId.Value != Guid.Empty)
			{
				//Get for exact period
				list = listperiods.Where(x => x.DateFrom > curdto.DateFrom).OrderBy(x => x.DateFrom).ToList();
			}
			else
			{
				//Get for period name
				list = listperiods.Where(x => x.DateFrom>=curdto.DateFrom).OrderBy(x => x.DateFrom).ToList();
			}
			if (list.Count == 0)
			{
				throw new ArgumentNullException();
			}
			var foldto = list[0];

			var user = UserDao.Find(period.UserId, false);
			AssertUtils.ArgumentNotNull(user, "user");
			// Target groups match the period by id, or else have an empty PeriodId and valid dates
			// equal to the period's range. grp[0] throws when neither kind exists.
			var grp = TargetGroups.ET[period.UserId].Where(x => x.PeriodId == foldto.Id || (x.PeriodId == Guid.Empty && foldto!=null
				&& x.ValidFrom==foldto.DateFrom && x.ValidTo==foldto.DateTo)).ToList();
            
            CyclePlanPeriodDto cptemp = new CyclePlanPeriodDto();
            cptemp.PeriodId = foldto.Id;
			cptemp.PeriodName = foldto.Name;
			cptemp.PeriodStartDate = foldto.DateFrom;
			cptemp.TargetGrpId = grp[0].DfItemId;
			cptemp.TargetGrpName = grp[0].Name;
			cptemp.UserId = user.Id;
			cptemp.UserName = user.Name;
			SearchFilterDto search = new SearchFilterDto();
			search.Period = cptemp.PeriodId;
			search.User = cptemp.UserId;
			// PlanId is set only when a plan exists for the user and that period. Otherwise it
			// stays unset.
			var data=SearchCyclePlans(search, new PagingInfoDto(0, 0), new SortingInfoDto("Id", SortDirection.Ascending)).CurrentData.ToList();
			if (data.Count>0)
			{
                cptemp.PlanId = data[0].Id;
            }
            var template = CyclePlanTemplateDao.FindByPeriod(cptemp.PeriodId);
            if (template != null)
		    {
		        cptemp.OpenDate = template.OpenDate;
		        cptemp.AsmCloseDate = template.AsmCloseDate;
		        cptemp.RepCloseDate = template.RepCloseDate;
		    }
		    return cptemp;

		}
		/// <summary>
		/// Edits each item with its own status through EditPlanItem. There is no CheckItemStatus
		/// call here and no audit record, unlike PerformItemAction.
		/// </summary>
		[Transaction()]
		public OperationResultDto<IList<CyclePlanItemDto>> EditItemPlan(Guid plan, IList<CyclePlanItemDto> items)
		{
			IList<CyclePlanItemDto> loadedite = new List<CyclePlanItemDto>();
			foreach (CyclePlanItemDto item in items)
			{
				UserCyclePlanItem uci = CyclePlanHelper.EditPlanItem(plan, item, item.Status.Id);
				loadedite.Add(uci.CreateDto());
			}
			OperationResultDto<IList<CyclePlanItemDto>> opres = new OperationResultDto<IList<CyclePlanItemDto>>(loadedite);
			return opres;
		}

        /// <summary>
        /// Returns the number of working days in the plan's period and one combined call rate. The
        /// rate is the sum of the Active call rates of the employee's first org unit. For example,
        /// rates 3.5 and 2 give 5.5, reported with an empty ActivityTypeId.
        /// </summary>
        [Transaction]
		public CallCapacityInfoDto GetCallCapacity(Guid planid)
		{
			CallCapacityInfoDto dto = new CallCapacityInfoDto();
			var plan = UserCyclePlanDao.Find(planid, false);
			Period period = plan.CyclePlanTemplate.Period;
			var datedetail=CalendarService.GetDateRangeDetail(period.DateFrom, period.DateTo);
			var list=CallRateDao.List(true);
			var employee=OrgStructureService.GetEmployee(plan.User.Id,period.DateFrom,null,true);
			var orgitem = OrgStructureService.GetOgrUnitForEmp(employee.Id, null);
			OrgUnitDto ou = orgitem[0];
			var filtered = list.Where(x => x.Flag == ObjectState.Active && x.OrgUnit.Id == ou.Id).ToList();
			dto.NoOfWorkingDays = datedetail.NoOfWorkingDays;
			decimal totalrate = filtered.Sum(x => x.Rate);
			dto.CallRates = new List<CallRateDto>() { new CallRateDto() { Rate = totalrate, ActivityTypeId = Guid.Empty, OrgUnitId = ou.Id } };
			return dto;
		}
		/// <summary>
		/// A null filter does not restrict on its field, and all given filters must match. For
		/// example, with only orgUnitId set, every rate of that org unit is returned.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public IList<CallRateDto> ListCallRates(Guid? orgUnitId = null, Guid? activityType = null, decimal? callRate = null)
		{
			return CallRateDao.List(true).Where(x =>
			{
				if (orgUnitId == null || orgUnitId.Value == x.OrgUnit.Id)
				{
					if (activityType == null || activityType.Value == x.ActivityType.Id)
					{
						if (callRate == null || callRate.Value == x.Rate)
						{
							return true;
						}
					}
				}
				return false;
			}).Select(x => x.CreateDto()).ToList();
		}
		/// <summary>
		/// Returns templates whose period range intersects from and to, as decided by
		/// AreDateRangesIntersecting.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public IList<CyclePlanPeriodDto> ListPeriods(DateTime? from, DateTime? to)
		{
			return CyclePlanTemplateDao.List(true).AreDateRangesIntersecting(c => c.Period.DateFrom, c => c.Period.DateTo, from, to).Select(x => x.CreateDto()).ToList();
		}

		/// <summary>
		/// Adds or removes one target in the user's plan for the given target group, but only while
		/// that plan is Opened. Returns false when the reload finds no plan, or when an added
		/// target is already present. Returns true otherwise, including when the plan is not Opened
		/// and only a warning is logged.
		/// </summary>
		[Transaction]
		public bool HandleTGChange(Guid userId, Guid targetGroupId, Guid relatedObjectId, bool isAdd,bool isInstitution)
		{
			Log.Information("Changing CP upon TG change. User: {0}, TgId: {1}, relObj: {2}, adding: {3}, isInst: {4}", userId, targetGroupId, relatedObjectId,isAdd,isInstitution);
			//find period from tg id
			SearchFilterDto search = new SearchFilterDto();
			var availabletg = TargetGroups.ET[userId].FirstOrDefault(x => x.DfItemId == targetGroupId);
			search.Period = availabletg.PeriodId;
			search.User = userId;
			PagingInfoDto paging = new PagingInfoDto(0, 0);
			SortingInfoDto sorting = new SortingInfoDto("Id", SortDirection.Ascending);
			// First throws when the user has no plan for this target group in that period.
			var plan = SearchCyclePlans(search, paging, sorting).CurrentData.ToList().First(x => x.TargetGroupId == targetGroupId);
			plan = GetPlan(plan.Id, null);
			if (plan == null)
			{
				return false;
			}
		    if (plan.Status.Id == CyclePlanStatus.Opened.Id)
		    {
		        if (isAdd)
		        {
		            //add as new item, if not exists
		            if (plan.Items.Any(x => x.Target.Id == relatedObjectId))
		            {
		                Log.Information("Entity with id '{0}' already exists in plan '{1}'", relatedObjectId, plan.Id);
		                return false;
		            }
		            var ti = new CyclePlanTargetDto();
		            ti.Id = relatedObjectId;
		            ti.Type = isInstitution ? PlanType.Institution : PlanType.Person;
		            // A single target goes through PartialGenerate, and its result is not checked.
		            PartialGenerate(plan.Id, new List<CyclePlanTargetDto>() {ti});
		        }
		        else
		        {
		            //remove item, if exists
		            List<CyclePlanItemDto> found = plan.Items.Where(x => x.Target.Id == relatedObjectId).ToList();
		            if (found.Count > 0)
		            {
                        foreach (var item in found)
                        {
                            item.ItemStatus = PlanItemStatus.Removed;
                        }
 
		                PartialItemSubmit(plan.Id, found);
		            }
		        }
            }
            else
            {
                Log.Warning("CP is not Open!");
            }
            return true;
		}
		/// <summary>
		/// True only when a plan exists for the target group and its status is not Approved.
		/// </summary>
		[Transaction()]
		public bool IsAsociatedCyclePlanEditable(Guid userId, Guid targetGroupId)
		{
			var plan = GetPlanForTg(userId, targetGroupId);
			if (plan == null)
			{
				return false;
			}
			return plan.Status.Id != CyclePlanStatus.Approved.Id;
		}
		/// <summary>
		/// True only when a plan exists for the target group and its status is Opened.
		/// </summary>
		[Transaction()]
		public bool IsAsociatedCyclePlanOpened(Guid userId, Guid targetGroupId)
		{
			var plan = GetPlanForTg(userId, targetGroupId);
			if (plan == null)
			{
				return false;
			}
			return plan.Status.Id == CyclePlanStatus.Opened.Id;
		}

		/// <summary>
		/// Returns null when the user has no plan for the target group in the group's period.
		/// Otherwise it returns the plan reloaded with its items and actions.
		/// </summary>
		private CyclePlanDto GetPlanForTg(Guid userId, Guid targetGroupId)
		{
			SearchFilterDto search = new SearchFilterDto();
			var availabletg = TargetGroups.ET[userId].FirstOrDefault(x => x.DfItemId == targetGroupId);
			search.Period = availabletg.PeriodId;
			search.User = userId;
			PagingInfoDto paging = new PagingInfoDto(0, 0);
			SortingInfoDto sorting = new SortingInfoDto("Id", SortDirection.Ascending);
			var plan = SearchCyclePlans(search, paging, sorting).CurrentData.ToList().FirstOrDefault(x => x.TargetGroupId == targetGroupId);
			if (plan != null)
			{
				plan = GetPlan(plan.Id,null);
			}
			return plan;
		}
		/// <summary>
		/// Each tuple holds a target id and whether it is an institution. Unlike HandleTGChange,
		/// this works in any status except Approved. Returns null when there is no plan, when the
		/// plan is Approved, or when nothing is removed. Otherwise it returns the added or removed
		/// target ids.
		/// </summary>
		[Transaction]
		public List<Guid> HandleTGChangeMulti(Guid userId, Guid targetGroupId, List<Tuple<Guid, bool>> relatedObjectId, bool isAdd)
		{
		//find period from tg id
			SearchFilterDto search = new SearchFilterDto();
			var availabletg = TargetGroups.ET[userId].FirstOrDefault(x => x.DfItemId == targetGroupId);
			search.Period = availabletg.PeriodId;
			search.User = userId;
			PagingInfoDto paging = new PagingInfoDto(0, 0);
			SortingInfoDto sorting = new SortingInfoDto("Id", SortDirection.Ascending);
			var presents=SearchCyclePlans(search, paging, sorting).CurrentData.ToList();
			var plan = presents.FirstOrDefault(x => x.TargetGroupId == targetGroupId);
			if (plan == null)
			{
				return null;
			}
			plan = GetPlan(plan.Id, null);
			if (plan == null)
			{
				return null;
			}
		    if (plan.Status.Id != CyclePlanStatus.Approved.Id)
		    {
		        if (isAdd)
		        {
		            //add as new item
		            relatedObjectId = relatedObjectId.Where(x => !plan.Items.Any(z => z.Target.Id == x.Item1)).ToList();
		            return PartialGenerate(plan.Id,
				            relatedObjectId.Select(x => new CyclePlanTargetDto() {Id=x.Item1,Type=x.Item2?PlanType.Institution:PlanType.Person}).ToList()).Data
				        .Where(x => x.Target != null).Select(x => x.Target.Id).ToList();
				}

		        List<CyclePlanItemDto> itemsToRemove = plan.Items.Where(x => relatedObjectId.Select(z => z.Item1).Contains(x.Target.Id)).ToList();
		        if (itemsToRemove.Count > 0)
		        {
		            foreach (var item in itemsToRemove)
                    {
                        item.ItemStatus = PlanItemStatus.Removed;
                    }
                 
		            PartialItemSubmit(plan.Id, itemsToRemove);
		            return itemsToRemove.Select(x => x.Target.Id).ToList();
		        }
		        
		    }
		    return null;
        }
		/// <summary>
		/// With an id, returns the actions GetPlan computed for that plan, and throws
		/// ArgumentNullException when the plan is missing. Without an id, returns the actions for a
		/// new, empty plan dto.
		/// </summary>
		public IList<ActionDto> GetAvailableActions(Guid? id)
		{
			CyclePlanDto dto = new CyclePlanDto();
			if (id != null)
			{
				dto = GetPlan(id.Value, null);
				if (dto == null)
				{
					throw new ArgumentNullException();
				}
				return dto.AvailableActions;
			}
			else
			{
				return GetAvailableActions(dto);
			}
		}
		/// <summary>
		/// Asks the state machine for the transitions valid from the dto's state and maps each one
		/// to an ActionDto. The process is created with false as the third argument, while
		/// PerformAction passes true. A null transition list gives an empty list.
		/// </summary>
		public IList<ActionDto> GetAvailableActions(CyclePlanDto dto)
		{
            if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
            {
                Log.Debug("GetAvailableActions started {0}", DateTime.Now);
            }
			CyclePlanProcess process = ProcessFactory.CreateProcess(dto, StateModel, false, null);         
            IList<ITransition> trans=new List<ITransition>();
            try
            {
                // The asynchronous query is run synchronously and blocks the calling thread until
                // it completes.
                trans =AsyncHelpers.RunSync<IList<ITransition>>(() => StateMachine.GetValidTransitionsAsync(StateModel, process, null, ""));
                List<ActionDto> list = new List<ActionDto>();
                if (trans == null)
                {
                    return list;
                }

                foreach (ITransition dalnetixTransition in trans)
                {
                    ActionDto a = new ActionDto()
                        {Id = dalnetixTransition.Id, Description = dalnetixTransition.Description, IsVirtual = dalnetixTransition.IsVirtual};
                    // Code is filled only for transitions of the state machine's own transition
                    // class. Other transitions leave Code unset.
                    Dalnetix.StateMachine.DalnetixTransition etran = dalnetixTransition as Dalnetix.StateMachine.DalnetixTransition;
                    if (etran != null)
                    {
                        a.Code = etran.Code;
                    }
                    list.Add(a);
                    // A transition described as __SAVE__ marks the local process as editable.
                    if (dalnetixTransition.Description == "__SAVE__")
                    {
                        process.IsEditable = true;
                    }
                }
                if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
                {
                    Log.Debug("GetAvailableActions finished {0}", DateTime.Now);
                }
                return list;
            }
            catch (StateModelException e)
            {
                Log.Error(e,e.Message);
                throw;
            }
        }
		/// <summary>
		/// Runs the transition with the given id from the plan's current state. A previous period,
		/// when given, goes with the process so that generating can copy from it. A failed action
		/// gives a failed result with its messages.
		/// </summary>
		[Transaction]
		public OperationResultDto<CyclePlanDto> PerformAction(string action, CyclePlanDto plan, CyclePlanPeriodDto prev = null)
		{
			AssertUtils.ArgumentNotNull(action, "action");
			AssertUtils.ArgumentNotNull(plan, "plan");
			CyclePlanProcess process = ProcessFactory.CreateProcess(plan, StateModel, true, prev);
			var trans = AsyncHelpers.RunSync<IList<ITransition>>(() => StateMachine.GetValidTransitionsAsync(StateModel, process, null, ""));
			// The action is matched against the transition Id, not against its Code. When the
			// action is not available, nothing runs and a failure result with "Invalid action" is
			// returned.
			var transition = trans?.FirstOrDefault(x => x.Id == action);
			if (transition == null)
			{
				return new OperationResultDto<CyclePlanDto>("Invalid action");
			}
			StateMachine.ExecuteTransitionAsync(transition, process).GetAwaiter().GetResult();
			// The outcome is read from the process after the transition has run. A Failed result
			// returns the process plan together with its messages.
			Dalnetix.StateMachine.ProcessExt.TryGetCurrentActionResult(process, out var ares);
			if (ares != null && ares.State == ResultState.Failed)
			{
				var failed = new OperationResultDto<CyclePlanDto>(process.CyclePlan) { Result = OperationResultDto.OpResult.Fail };
				foreach (var msg in ares.Messages ?? new List<string>())
				{
					failed.ErrorMessages.Add(msg);
				}
				return failed;
			}
			// The result object is used when it is a CyclePlanDto, otherwise the process plan.
			// Actions are then recomputed for the new state.
			var dto = ares?.ResultObject as CyclePlanDto ?? process.CyclePlan;
			dto.AvailableActions = GetAvailableActions(dto);
			return new OperationResultDto<CyclePlanDto>(dto);
		}
		/// <summary>
		/// Builds per-target counts for a plan from the DAO's institution and workplace
		/// projections. Returns null for an unknown plan.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public CyclePlanSummaryDto GetPlanSummary(Guid planid)
		{
			var plan = UserCyclePlanDao.Find(planid, false);
			if (plan == null)
			{
				return null;
			}
			var dto = plan.CreateDto();
			plan.Populate(dto);
			CyclePlanSummaryDto pdto=new CyclePlanSummaryDto();
			pdto.PeriodId = dto.Period.Id;
			pdto.PeriodName = dto.Period.Name;
			pdto.PeriodStartDate = dto.Period.DateFrom;
			pdto.PeriodEndDate = dto.Period.DateTo;
			pdto.PlanId = dto.Id;
			pdto.TargetGrpId = dto.TargetGroupId;
			pdto.TargetGrpName = dto.TargetGroupName;
			pdto.Status = dto.Status;
			//Get entities
			IList<InstitutionPlan> institutions = UserCyclePlanDao.GetPlanForInstitution(planid,plan.User.Id);
			IList<WorkplacePlan> workplaces = UserCyclePlanDao.GetPlanForWorkplace(planid,plan.User.Id);
			foreach (InstitutionPlan ip in institutions)
			{
				CyclePlanSummaryItemDto cit = new CyclePlanSummaryItemDto();
				cit.Target = new CyclePlanTargetDto();
				cit.Target.Id = ip.Id;
				cit.Target.Type = PlanType.Institution;
				cit.Target.PrintName = ip.PrintName;
				cit.Target.Address = ip.Address.PrintName;

				cit.Target.TypeName = ip.InstitutionType.Name;
				cit.Target.InstitutionTypeKey = ip.InstitutionType.Key;
				cit.Target.SortName = ip.SortName;
				// Missing counts are treated as 0. Example: Frequency 4, Reported 1 and Scheduled
				// 2 give Unreported 3 and Unscheduled 1. Either value goes negative when the
				// counts exceed the frequency.
				cit.Scheduled = ip.ActivityCount ?? 0;
				cit.Reported = ip.VisitCount ?? 0;
				cit.Frequency = ip.Frequency;
				cit.Unreported = cit.Frequency - cit.Reported;
				cit.Unscheduled = cit.Frequency - (cit.Reported + cit.Scheduled);
				pdto.Items.Add(cit);
			}
			foreach (WorkplacePlan ip in workplaces)
			{
				CyclePlanSummaryItemDto cit = new CyclePlanSummaryItemDto();
				cit.Target = new CyclePlanTargetDto();
				cit.Target.Id = ip.Id;
				cit.Target.Type = PlanType.Person;
				cit.Target.PrintName = ip.Person.PrintName;
				cit.Target.Details = ip.Institution.PrintName;
				cit.Target.Address = ip.Address.PrintName;

				cit.Target.TypeName = ip.Person.PersonType.Name;
				cit.Target.Specialization = ip.Spec1==null?null:ip.Spec1.Name;
				cit.Target.Gender = ip.Person.Gender;
				cit.Target.SortName = ip.Person.SortName;
				cit.Scheduled = ip.ActivityCount??0;
				cit.Reported = ip.VisitCount??0;
				cit.Frequency = ip.Frequency;
				cit.Unreported = cit.Frequency - cit.Reported;
				cit.Unscheduled = cit.Frequency - (cit.Reported + cit.Scheduled);
				pdto.Items.Add(cit);
			}
			// Institutions and workplaces are merged into one list ordered by target print name.
			pdto.Items = pdto.Items.OrderBy(x => x.Target.PrintName).ToList();
			return pdto;
		}
		/// <summary>
		/// Maps every visit frequency default from VisitFrequencyPlanDao.List(true) to a dto.
		/// </summary>
		[Transaction()]
		public IList<VisitFrequencyPlanDto> ListVisitFrequencyPlan()
		{
			return VisitFrequencyPlanDao.List(true).Select(x => x.CreateDto(false).Populate(x,false)).ToList();
		}
	}
}
