/*
 * Keeps the activity-type list from the base class and picks types from it, either by a flag on
 * each value or through a chain of fallbacks to find a default. A second list holds the types
 * visible in the planner. It is fetched through ActivityTypeBO for a user on first request and
 * kept until Reload or Reset clears it. So the default lookups depend on whether that list was
 * already built, and for which user.
 */
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects.StaticLists;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class ActivityTypeSL : DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>
    {
        /// <summary>
        /// Planner list filled by ListOfVisibleActivityTypesInPlanner; null means it has not been
        /// fetched yet.
        /// </summary>
        private List<ActivityTypeVO> _activityTypeListForPlanner;

        private ActivityTypeSL() { }

        /// <summary>
        /// Each flag getter returns the first matching item in List, or null when no item has the
        /// flag.
        /// </summary>
        public ActivityTypeVO getBialaSobota()
        {
            return List.FirstOrDefault(vo => vo.IsBialaSobota);
        }

        public ActivityTypeVO getDoubleVisitWithAssesment()
        {
            return List.FirstOrDefault(vo => vo.IsDoubleVisitWithAssessment);
        }

        public ActivityTypeVO getPersonVisit()
        {
            return List.FirstOrDefault(vo => vo.IsPersonVisit);
        }

        public ActivityTypeVO getInstitutionVisit()
        {
            return List.FirstOrDefault(vo => vo.IsInstitutionVisit);
        }

        public ActivityTypeVO getDoubleVisit()
        {
            return List.FirstOrDefault(vo => vo.IsDoubleVisit);
        }

        public ActivityTypeVO getPersonVisitAdvertising()
        {
            return List.FirstOrDefault(vo => vo.IsPersonVisitAdvertising);
        }

        public ActivityTypeVO getPersonVisitOther()
        {
            return List.FirstOrDefault(vo => vo.IsPersonVisitOther);
        }

        /// <summary>
        /// Passes no user, so the planner list is used only if it is already cached.
        /// </summary>
        public ActivityTypeVO getDefaultActivityType(string pDefaultActivityType)
        {
            return getDefaultActivityType(pDefaultActivityType, null);
        }

        /// <summary>
        /// Tries in order: a default in the planner list, the type whose TypeKey equals
        /// pDefaultActivityType, the first person visit, then the first item. It returns null only
        /// when List is empty.
        /// </summary>
        public ActivityTypeVO getDefaultActivityType(string pDefaultActivityType, UserBO pUser)
        {
            // When the cache exists, the user branch is skipped even if the cache holds no
            // default, and the search goes on to the key match.
            if (_activityTypeListForPlanner != null)
            {
                foreach (var item in _activityTypeListForPlanner)
                {
                    if (item.ActivityDetail is not null && item.ActivityDetail.IsDefault)
                    {
                        return item;
                    }
                }
            }
            else if (pUser is not null)
            {
                // This call fills the cache for pUser, so later calls reuse that list.
                foreach (var item in ListOfVisibleActivityTypesInPlanner(pUser))
                {
                    if (item.ActivityDetail is not null && item.ActivityDetail.IsDefault)
                    {
                        return item;
                    }
                }
            }

            if (!string.IsNullOrEmpty(pDefaultActivityType))
            {
                foreach (var item in List)
                {
                    // The key is read through a new ActivityTypeBO for each item. A null or empty
                    // pDefaultActivityType skips this loop and falls through to the person visit.
                    if (new ActivityTypeBO(item).Values.TypeKey == pDefaultActivityType)
                    {
                        return item;
                    }
                }
            }

            ActivityTypeVO vo = List.FirstOrDefault(vo => vo.IsPersonVisit);
            if (vo is not null)
            {
                return vo;
            }

            return List.FirstOrDefault();
        }

        /// <summary>
        /// Prefers a planner default whose detail control is MasterForm, then the type whose
        /// TypeKey equals fallBackType, then the first person visit, and may return null. Reading
        /// the planner list caches it for pUser.
        /// </summary>
        public ActivityTypeVO getDefaultPersonActivityType(string fallBackType, UserBO pUser)
        {
            ActivityTypeVO at = ListOfVisibleActivityTypesInPlanner(pUser).FirstOrDefault(x => x.ActivityDetail is not null && x.ActivityDetail.IsDefault && x.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.MasterForm);

            if (at is null)
            {
                at = List.FirstOrDefault(x => x.TypeKey == fallBackType);
            }

            if (at is null)
            {
                at = List.FirstOrDefault(vo => vo.IsPersonVisit);
            }

            return at;
        }

        /// <summary>
        /// Same chain, with the InstitutionVisit control and the institution-visit flag as the last
        /// fallback.
        /// </summary>
        public ActivityTypeVO getDefaultInstitutionActivityType(string fallBackType, UserBO pUser)
        {
            ActivityTypeVO at = ListOfVisibleActivityTypesInPlanner(pUser).FirstOrDefault(x => x.ActivityDetail is not null && x.ActivityDetail.IsDefault && x.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.InstitutionVisit);

            if (at is null)
            {
                at = List.FirstOrDefault(x => x.TypeKey == fallBackType);
            }

            if (at is null)
            {
                at = List.FirstOrDefault(vo => vo.IsInstitutionVisit);
            }

            return at;
        }

        public override void Reload()
        {
            base.Reload();
            // Cleared after the base reload so the planner list is fetched again on next use.
            _activityTypeListForPlanner = null;
        }

        /// <summary>
        /// Supplies the full list of activity types from ActivityTypeBO.
        /// </summary>
        protected override List<ActivityTypeVO> ReloadInternal()
        {
            return ActivityTypeBO.GetList();
        }

        public override void Reset()
        {
            base.Reset();
            _activityTypeListForPlanner = null;
        }

        /// <summary>
        /// Fetched once for the user of the first call, then returned as is for any later user
        /// until Reload or Reset runs.
        /// </summary>
        public List<ActivityTypeVO> ListOfVisibleActivityTypesInPlanner(UserBO pUser)
        {
            if (_activityTypeListForPlanner is null)
            {
                _activityTypeListForPlanner = ActivityTypeBO.getVisibleActivitiesInPlanner(pUser);
            }

            return _activityTypeListForPlanner;
        }
    }
}
