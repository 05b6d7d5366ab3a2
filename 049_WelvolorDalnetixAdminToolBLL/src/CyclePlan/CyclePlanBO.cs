/*
 * Turns data from the remote cycle plan service into the admin tool's view objects: plan
 * templates, per-user cycle plans with their items, visit frequency plans, ratings and call rates.
 * Each public list method gets the service from the locator, converts each DTO with a private
 * converter and, when asked, passes the result through ApplyChangesToList from the base class. The
 * converters fill in related records such as periods, persons, institutions, org units, rating
 * items and their groups with one lookup per converted item. Callers reach the class through a
 * lazily created shared instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.BLL.CoreData;
using Welvolor.Dalnetix.AdminTool.BLL.Institution;
using Welvolor.Dalnetix.AdminTool.BLL.OrgStructManager;
using Welvolor.Dalnetix.AdminTool.BLL.Periods;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.VO.CyclePlan;
using Welvolor.Dalnetix.AdminTool.VO.Periods;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Serilog;

namespace Welvolor.Dalnetix.AdminTool.BLL.CyclePlan
{
    public class CyclePlanBO : BaseBO
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<CyclePlanBO>();
        protected CyclePlanBO() : base() { }

        /// <summary>
        /// Created on the first read of Instance and reused after that. The protected constructor
        /// leaves Instance as the normal way to get the object.
        /// </summary>
        private static CyclePlanBO instance = null;
        public static CyclePlanBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CyclePlanBO();
                }

                return instance;
            }
        }

        /// <summary>
        /// Retrieves a list of cycle plan templates, based on specified period (From-To).
        /// </summary>
        /// <param name="pFrom">Date-time start of the period in question</param>
        /// <param name="pTo">Date-time end of the period in question</param>
        /// <returns>List of cycle plan templates that are valid in current period, otherwise an empty List</returns>
        public List<CyclePlanVO> ListCyclePlans(DateTime? pFrom, DateTime? pTo, bool pIncludeRpe)
        {
            // pFrom and pTo go to the service unchanged. pIncludeRpe is also passed into each
            // conversion, so the nested period lookup includes RPE data exactly when the list
            // itself does.
            List<CyclePlanVO> ret = Locator.Get<global::Dalnetix.CyclePlan.Contract.ICyclePlanService>("CyclePlanService")
             .ListPeriods(pFrom, pTo).Select(x => cyclePlanTemplateConvertDtoToVO(x, pIncludeRpe)).ToList(); // returns list of cycle plan templates filtered by specified period

            Log.Debug("Applying changes to list");
            if (pIncludeRpe)
                ret = ApplyChangesToList(ret);

            return ret;
        }

        /// <summary>
        /// Returns the first plan for this user and template, sorted by Id ascending and loaded
        /// with detail. If no plan is found, or approvedOnly is set and the status key is not
        /// APPROVED, it returns a placeholder whose Id is Guid.Empty instead of null.
        /// </summary>
        public UserCyclePlanVO CyclePlanByUserAndTemplate(User2VO user, CyclePlanVO template, bool pApplyRPEData, bool approvedOnly)
        {
            global::Dalnetix.CyclePlan.Contract.ICyclePlanService service = Locator.Get<global::Dalnetix.CyclePlan.Contract.ICyclePlanService>("CyclePlanService");
            Log.Debug("Listing object from service");
            global::Dalnetix.CyclePlan.Contract.Dto.CyclePlanDto dto;
            try
            {
                // A NullReferenceException anywhere in this call, including a null CurrentData, is
                // handled the same way as finding no plan.
                dto = service.SearchCyclePlans(
                     new global::Dalnetix.CyclePlan.Contract.Dto.SearchFilterDto()
                     {
                         User = user.Id,
                         Template = template.Id,
                         LoadDetail = true
                     },
                    new PagingInfoDto(),
                    new SortingInfoDto("Id", SortDirection.Ascending)
                ).CurrentData.FirstOrDefault();
            }
            catch (NullReferenceException)
            {
                Log.Debug("Nonexisting CPI with selected configuration");
                return new UserCyclePlanVO { Id = Guid.Empty }; //Return an UCP where Id is Guid.Empty because at the UI, this object is required if at least one user satisfies selected configuration.
            }

            if (dto == null)
            {
                Log.Debug("Nonexisting CPI with selected configuration");
                return new UserCyclePlanVO { Id = Guid.Empty };
            }

            // With approvedOnly false, the status is not checked. With approvedOnly true, any key
            // other than APPROVED returns the placeholder.
            if (dto.Status.Key != "APPROVED" & approvedOnly)
            {
                Log.Debug("Nonexisting CPI with APPROVED status");
                return new UserCyclePlanVO { Id = Guid.Empty }; //Return an UCP where Id is Guid.Empty because at the UI, this object is required if at least one user satisfies selected configuration.
            }

            Log.Debug("Converting UCP Dto to VO object");
            UserCyclePlanVO ret = userCyclePlanDtoToVo(dto);
            // This replaces the CyclePlan that the converter built from the DTO with the template
            // the caller passed in.
            ret.CyclePlan = template;
            // Keeps only the visit frequency plans whose OrgUnitId matches the user's first org
            // unit. A user with no org units gets an empty list, because Any() fails before
            // FirstOrDefault() is dereferenced.
            ret.VisitFrequencyItems = service.ListVisitFrequencyPlan()
                .Where(x =>
                    (user.OrgUnits.Any()) && // adding or condition for situations that user have not orgUnit
                    user.OrgUnits.FirstOrDefault().OrgUnit.Id == x.OrgUnitId
                )
                .Select(x => visitFreqPlanDtoToVo(x)).ToList(); ;
            Log.Debug("Applying changes to list");
            if (pApplyRPEData)
            {
                // The filter matches items whose UserCyclePlanId equals this plan's Id.
                // userCyclePlanDtoToVo sets that Id on every item.
                ret.Items = ApplyChangesToList(ret.Items, p => p.UserCyclePlanId == ret.Id);
            }

            return ret;
        }
        public List<VisitFrequencyVO> ListVisitFrequency(bool pIncludeRpe)
        {
            global::Dalnetix.CyclePlan.Contract.ICyclePlanService service = Locator.Get<global::Dalnetix.CyclePlan.Contract.ICyclePlanService>("CyclePlanService");
            // Specializations are loaded once, without RPE data, and shared by all rows. Each row
            // then takes its specialization from this list by Id instead of building a bare one.
            var specializations = CoreDataBO.Instance.ListSpecializations(pApplyRPEData: false);

            List<VisitFrequencyVO> ret = service.ListVisitFrequencyPlan()
                .Select(x => visitFreqPlanDtoToVo(x, specializations))
                .ToList();

            Log.Debug("Applying changes to list");
            if (pIncludeRpe)
            {
                ret = ApplyChangesToList(ret);
            }
            return ret;
        }
        public List<RatingVO> ListRatingVO()
        {
            // Keeps every dynamic field item whose key contains PMOBILERAT (the match is
            // case-sensitive) and converts each one with a group lookup. No RPE step is applied
            // here.
            List<RatingVO> ret = TelsaVio.Core.Objects.DynFldItemBO.ListAll()
                .Where(x => x.Key.Contains("PMOBILERAT"))
                .Select(x => dynFieldItemVOToRatingVO(x)).ToList();
            return ret;
        }
        public List<CallRateVO> ListCallRates(bool pIncludeRpe)
        {
            global::Dalnetix.CyclePlan.Contract.ICyclePlanService service = Locator.Get<global::Dalnetix.CyclePlan.Contract.ICyclePlanService>("CyclePlanService");
            // All three filter arguments are null. The converted sequence goes through
            // ApplyChanges with pIncludeRpe before it is turned into a list.
            List<CallRateVO> ret = service.ListCallRates(null, null, null).Select(x => callRateDtoToVo(x)).ApplyChanges(pIncludeRpe).ToList();


            return ret;
        }

        private CyclePlanVO cyclePlanTemplateConvertDtoToVO(global::Dalnetix.CyclePlan.Contract.Dto.CyclePlanDto dto, bool pIncludeRpe = false)
        {
            // Each call loads the full period list from PeriodBO and matches the period by Id.
            // SingleOrDefault returns null when nothing matches and throws when more than one
            // period has that Id.
            CyclePlanVO ret = new CyclePlanVO(dto.CyclePlanId)
            {
                Period = PeriodBO.Instance.ListPeriods(pIncludeNullOption: false, applyRPEData: pIncludeRpe)
                        .SingleOrDefault(x => x.Id == dto.Period.Id),
                OpenDate = dto.OpenDate,
                RepCloseDate = dto.RepCloseDate,
                AsmCloseDate = dto.AsmCloseDate
            };
            return ret;
        }

        private CyclePlanVO cyclePlanTemplateConvertDtoToVO(global::Dalnetix.CyclePlan.Contract.Dto.CyclePlanPeriodDto dto, bool pIncludeRpe = false)
        {
            // Works like the overload above, but takes the Id from PlanId.Value, which throws when
            // PlanId is null, and matches the period by PeriodId.
            CyclePlanVO ret = new CyclePlanVO(dto.PlanId.Value)
            {
                Period = PeriodBO.Instance.ListPeriods(pIncludeNullOption: false, applyRPEData: pIncludeRpe)
                        .SingleOrDefault(x => x.Id == dto.PeriodId),
                OpenDate = dto.OpenDate,
                RepCloseDate = dto.RepCloseDate,
                AsmCloseDate = dto.AsmCloseDate
            };
            return ret;
        }

        private PeriodVO periodConvertDtoToVO(global::Dalnetix.Common.Service.Contract.Dto.PeriodDto dto)
        {
            // Copies only the Id, the name and the date range.
            PeriodVO ret = new PeriodVO(dto.Id)
            {
                Name = dto.Name,
                DateFrom = dto.DateFrom,
                DateTo = dto.DateTo
            };

            return ret;
        }

        #region userCyclePlanDto convert
        private UserCyclePlanVO userCyclePlanDtoToVo(global::Dalnetix.CyclePlan.Contract.Dto.CyclePlanDto dto)
        {
            // The template part is always converted with RPE data included, whatever the caller's
            // flags are.
            UserCyclePlanVO ret = new UserCyclePlanVO
            {
                Id = dto.Id,
                CyclePlan = cyclePlanTemplateConvertDtoToVO(dto, true),
                Items = dto.Items.Select(userCyclePlanItemDtoToVO).ToList()
            };
            // Every item is stamped with the owning plan's Id, so later filters can tie the items
            // back to this plan.
            ret.Items.ForEach(x => x.UserCyclePlanId = dto.Id);
            return ret;
        }

        private UserCyclePlanItemVO userCyclePlanItemDtoToVO(global::Dalnetix.CyclePlan.Contract.Dto.CyclePlanItemDto dto)
        {
            UserCyclePlanItemVO ret = new UserCyclePlanItemVO();
            ret.Id = dto.Id;
            // Any plan type other than Person is treated as Institution.
            ret.CyclePlanType = dto.Type == global::Dalnetix.CyclePlan.Contract.Dto.PlanType.Person ? TargetType.Person : TargetType.Institution;
            if (ret.CyclePlanType == TargetType.Person)
            {
                // Person targets are loaded together with their workplaces before the factory
                // call, so the resulting PersonVO includes them.
                TelsaVio.Core.Objects.PersonBO personBO = new TelsaVio.Core.Objects.PersonBO();
                personBO.find(dto.Target.Id);
                personBO.Values.Workplaces = personBO.ListAllWorkplaces(false);
                ret.Person = Factories.CoreDataFactory.CreatePersonVO(personBO.Values);
            }
            else
            {
                ret.Institution = InstitutionBO.Instance.GetInstitution(dto.Target.Id);
            }

            // The rating is loaded by RatingId once for every item, and then goes through the
            // group lookup in dynFieldItemVOToRatingVO.
            TelsaVio.Core.Objects.DynFldItemBO ratingBO = new TelsaVio.Core.Objects.DynFldItemBO(null);
            ratingBO.find(dto.RatingId);
            ret.Rating = dynFieldItemVOToRatingVO(ratingBO.Values);

            ret.Status = new StatusVO { Id = dto.Status.Id, Key = dto.Status.Key, Name = dto.Status.Name };
            ret.CurrentRating = dto.CurrentRating;
            ret.ProposedRating = dto.ProposedRating;
            ret.CurrentFrequency = dto.CurrentFreq;
            ret.ProposedFrequency = dto.ProposedFreq;
            ret.Note = dto.Note;
            // A missing change date becomes DateTime.MinValue rather than staying null.
            ret.ChangeDate = dto.ChangedDate ?? DateTime.MinValue;
            ret.ChangeUser = dto.ChangedBy;

            return ret;
        }
        #endregion

        #region dynField convert
        private RatingVO dynFieldItemVOToRatingVO(TelsaVio.Core.Values.DynFldItemVO dynFldItemVO)
        {
            // Calls find on a group object built from the item's Group before the group's
            // DisplayName is read. For example, group Rating with item A gives the name "Rating /
            // A".
            new TelsaVio.Core.Objects.DynFldGroupBO(dynFldItemVO.Group).find();

            return new RatingVO
            {
                Id = dynFldItemVO.Id,
                Name = dynFldItemVO.Group.DisplayName + " / " + dynFldItemVO.DisplayName,
                Key = dynFldItemVO.Key,
                ValueList = dynFldItemVO.ListValues
            };
        }
        /// <summary>
        /// Builds the same "group / item" label as dynFieldItemVOToRatingVO, but straight from the
        /// DTO's fields with no lookup.
        /// </summary>
        private RatingVO dfItemDtoToVo(global::Dalnetix.Common.Service.Contract.Dto.DF.DFItemValueDto dto)
        {
            return new RatingVO
            {
                Id = dto.ItemId,
                Key = dto.Key,
                Name = dto.Group.Name + " / " + dto.Name,
                ValueList = dto.Value
            };
        }
        #endregion

        #region VisitFrequency convert
        /// <summary>
        /// Without a specialization list, only the Id is kept, in a new SpecializationVO. With a
        /// list, Find returns null when no entry has a matching Id.
        /// </summary>
        private VisitFrequencyVO visitFreqPlanDtoToVo(global::Dalnetix.CyclePlan.Contract.Dto.VisitFrequencyPlanDto dto, List<SpecializationVO> specializtations = null)
        {
            VisitFrequencyVO ret = new VisitFrequencyVO();
            ret.Id = dto.Id;
            // The org unit is fetched once for each row, without RPE data.
            ret.OrgUnit = OrgUnitBO.Instance.GetOrgUnit(dto.OrgUnitId, pApplyRpeData: false);
            if (specializtations == null)
                ret.Specialization = new SpecializationVO(dto.SpecializationId);
            else
                ret.Specialization = specializtations.Find(x => x.Id == dto.SpecializationId);

            // The rating item is loaded by the Rating's ItemId for each row, so converting many
            // rows costs one lookup per row.
            TelsaVio.Core.Objects.DynFldItemBO ratingBO = new TelsaVio.Core.Objects.DynFldItemBO(null);
            ratingBO.find(dto.Rating.ItemId);
            ret.Rating = dynFieldItemVOToRatingVO(ratingBO.Values);

            ret.TargetRating = dto.TargetRating;
            ret.TargetFrequency = dto.TargetFrequency;

            // DateTime.MinValue marks an unset date. Both ValidFrom and ValidTo map it to null, so
            // for example a plan with only ValidFrom set gets a null VisitFrequencyValidTo.
            if (dto.ValidFrom == DateTime.MinValue)
                ret.VisitFrequencyValidFrom = null;
            else
                ret.VisitFrequencyValidFrom = dto.ValidFrom;

            if (dto.ValidTo == DateTime.MinValue)
                ret.VisitFrequencyValidTo = null;
            else
                ret.VisitFrequencyValidTo = dto.ValidTo;

            // Only the exact string PERSON maps to Person. Any other value, including null, maps
            // to Institution.
            ret.CustomerType = dto.CustomerType == "PERSON" ? TargetType.Person : TargetType.Institution;

            return ret;
        }
        #endregion

        #region CallRate convert
        private CallRateVO callRateDtoToVo(global::Dalnetix.CyclePlan.Contract.Dto.CallRateDto dto)
        {
            CallRateVO ret = new CallRateVO(dto.Id);

            // The org unit is filled only when OrgUnitId has a value, so a rate with no org unit
            // keeps the default.
            if (dto.OrgUnitId.HasValue)
            {
                TelsaVio.Core.Objects.OrgUnitBO orgBO = new TelsaVio.Core.Objects.OrgUnitBO();
                TelsaVio.Core.Values.OrgUnitVO orgVO = new TelsaVio.Core.Values.OrgUnitVO(dto.OrgUnitId.Value);
                // find is given a VO that holds only the Id, and the result is built from that
                // same VO object.
                orgBO.find(orgVO, true);
                ret.OrgUnit = Factories.OrgUnitFactory.CreateOrgUnitVO(orgVO);
            }


            // The activity is filled only when ActivityTypeId is present. It is looked up directly
            // through ActivityTypeDO and converted with Guid.Empty as the second argument.
            if (dto.ActivityTypeId.HasValue)
            {
                var activityDetailVO = welvolor.dalnetix.Data.Sql.ActivityTypeDO.Instance.Find(new welvolor.dalnetix.Core.Values.ActivityTypeDetailVO(dto.ActivityTypeId.Value));
                ret.Activity = Factories.ActivityFactory.CreateActivityDetailVO(activityDetailVO, Guid.Empty);
            }



            ret.Rate = (int)dto.Rate;

            return ret;
        }


        #endregion
    }
}
