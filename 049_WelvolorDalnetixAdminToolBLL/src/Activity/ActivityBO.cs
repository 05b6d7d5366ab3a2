/*
 * Reads activity types, activity records, role assignments and culture codes, and maps them into
 * the admin tool's activity value objects. ListActivities is the hub: it loads type records,
 * optionally attaches detail through GetActivityTypeDetail, converts each with ActivityFactory and
 * optionally passes the list through ApplyChangesToList, and ListRoleAssignments builds on it.
 * Record queries go through ActivityDO.Instance, and populateActivityInstanceVO flattens each row.
 * Each public method rethrows any exception as a BusinessException with the same message and the
 * original as the inner exception.
 */
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Trials;
using welvolor.dalnetix.Data.Sql;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.RPE;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Linq;
using static TelsaVio.Core.Values.TypeVO;
using TypeVO = TelsaVio.Core.Values.TypeVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.Activity
{
    /// <summary>
    /// One shared instance is reached through Instance, and the protected constructor stops code
    /// outside derived types from creating more.
    /// </summary>
    public class ActivityBO : BaseBO
    {
        #region Singleton
        protected static ActivityBO _instance;
        /// <summary>
        /// The instance is created on the first read, and the same object is returned afterwards.
        /// </summary>
        public static ActivityBO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ActivityBO();

                return _instance;
            }
        }

        protected ActivityBO()
        {
        }
        #endregion Singleton

        /// <summary>
        /// Builds one ActivityVO for each type in the Activities type group, and
        /// applyOnlyActiveRecords goes straight to TypeBO.List to limit which types are read.
        /// </summary>
        public List<VO.Activities.ActivityVO> ListActivities(bool pApplyRPEData,
            bool pLoadDetails,
            bool applyOnlyActiveRecords = true)
        {
            try
            {
                List<VO.Activities.ActivityVO> result = new List<VO.Activities.ActivityVO>();


                List<ActivityTypeVO> tmp = new List<ActivityTypeVO>();
                foreach (ActivityTypeVO vo in TelsaVio.Core.Objects.TypeBO.List(TypeVO.TypeGroup.Activities, applyOnlyActiveRecords))
                {
                    // Each detail load makes several more lookups for its type (detail,
                    // translations, translation assignments and role assignments), so it runs only
                    // when asked.
                    if (pLoadDetails)
                    {
                        vo.ActivityDetail = GetActivityTypeDetail(vo.Id);
                    }
                    tmp.Add(vo);
                }


                foreach (TelsaVio.Core.Values.ActivityTypeVO item in tmp)
                {
                    VO.Activities.ActivityVO actVO = ActivityFactory.CreateActivityVO(item);

                    result.Add(actVO);
                }

                // The list is passed with a null second argument, and its return value replaces
                // result.
                if (pApplyRPEData) result = ApplyChangesToList<VO.Activities.ActivityVO>(result, null);

                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Gives one group object for each value of GroupKeys, in the order Enum.GetValues returns
        /// them, with nothing read from storage.
        /// </summary>
        public List<VO.Activities.ActivityGroupVO> ListActivityGroups()
        {
            try
            {
                List<VO.Activities.ActivityGroupVO> result = new List<VO.Activities.ActivityGroupVO>();

                foreach (var item in Enum.GetValues(typeof(VO.Activities.GroupKeys)))
                {
                    VO.Activities.ActivityGroupVO vo = new VO.Activities.ActivityGroupVO();
                    vo.Group = (VO.Activities.GroupKeys)item;
                    result.Add(vo);
                }

                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns true whenever the owner count for userId is not zero, so 0 gives false and 3
        /// gives true.
        /// </summary>
        public bool HasAnyActivity(Guid userId)
        {
            try
            {
                return ActivityDO.Instance.getCountForOwner(userId) != 0;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Collects the Name of each culture the loaded system info lists, such as en-US, and an
        /// empty culture list gives an empty result.
        /// </summary>
        public List<string> ListCultureCodes()
        {
            try
            {
                List<string> result = new List<string>();

                SystemInfoBO infoBO = new SystemInfoBO(new SystemInfoVO());
                infoBO.load();
                foreach (System.Globalization.CultureInfo culture in infoBO.Values.Cultures) result.Add(culture.Name);

                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Attaches a newly built detail to the passed object itself, so the caller's pVO changes
        /// even when pApplyRPEData is false, and the returned object may be a different one when
        /// changes are applied.
        /// </summary>
        public VO.Activities.ActivityVO GetActivityForDetail(VO.Activities.ActivityVO pVO, bool pApplyRPEData)
        {
            try
            {
                VO.Activities.ActivityDetailVO actDetailVO = ActivityFactory.CreateActivityDetailVO(GetActivityTypeDetail(pVO.Id), pVO.Id);
                pVO.Detail = actDetailVO;

                if (pApplyRPEData) pVO = RequestObjectContainer.ApplyChangesToItem(pVO);

                return pVO;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<VO.Activities.ActivityRoleAssignmentVO> ListRoleAssignments()
        {
            try
            {
                // Asks for changes applied, details loaded and active records only, because the
                // loop below reads Detail.RoleAssignments from every activity.
                List<VO.Activities.ActivityVO> activities = ListActivities(true, true, true);

                List<VO.Activities.ActivityRoleAssignmentVO> result = new List<VO.Activities.ActivityRoleAssignmentVO>();
                foreach (VO.Activities.ActivityVO activity in activities) result.AddRange(activity.Detail.RoleAssignments);

                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Never returns null, because a missing detail becomes an empty ActivityTypeDetailVO
        /// without translations, and role assignments for activityId are listed in both cases.
        /// </summary>
        private ActivityTypeDetailVO GetActivityTypeDetail(Guid activityId)
        {
            ActivityTypeDetailVO activityTypeDetailVO = ActivityTypeBO.FindForActivity(new ActivityTypeVO(activityId));

            if (activityTypeDetailVO != null)
            {
                activityTypeDetailVO.Translations = TranslationBO.ListForActivityDetail(activityTypeDetailVO);
                activityTypeDetailVO.TranslationAssignments = ActivityTypeBO.ListTranslationAssignmentsForActivityDetail(activityTypeDetailVO);
            }
            else
            {
                activityTypeDetailVO = new ActivityTypeDetailVO();
            }

            // This is set outside the if, so an activity with no stored detail still carries its
            // role assignments.
            activityTypeDetailVO.RoleAssignments = ActivityTypeBO.ListRoleAssignmentsForActivity(new ActivityTypeVO(activityId));

            return activityTypeDetailVO;
        }

        /// <summary>
        /// Reads the open records for userId from the given time and flattens each one, and an
        /// empty read gives an empty list.
        /// </summary>
        public List<VO.Activities.Activity2VO> ListForOpen(Guid userId, DateTime from)
        {
            try
            {
                List<VO.Activities.Activity2VO> result = new List<VO.Activities.Activity2VO>();

                List<ActivityVO> acts = ActivityDO.Instance.getActivitiesForOpenAT(userId, from);

                foreach (ActivityVO act in acts)
                {
                    result.Add(populateActivityInstanceVO(act));
                }

                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        /// <summary>
        /// Works like ListForOpen, but for records to close up to the given time.
        /// </summary>
        public List<VO.Activities.Activity2VO> ListForClose(Guid userId, DateTime to)
        {
            try
            {
                List<VO.Activities.Activity2VO> result = new List<VO.Activities.Activity2VO>();

                List<ActivityVO> acts = ActivityDO.Instance.getActivitiesForCloseAT(userId, to);

                foreach (ActivityVO act in acts)
                {
                    result.Add(populateActivityInstanceVO(act));
                }

                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Copies only Id, Closed and Completed, and drops the record's other fields.
        /// </summary>
        private VO.Activities.Activity2VO populateActivityInstanceVO(ActivityVO act)
        {
            VO.Activities.Activity2VO vo = new VO.Activities.Activity2VO()
            {
                Id = act.Id,
                Closed = act.Closed,
                Completed = act.Completed
            };
            return vo;
        }

        /// <summary>
        /// Reads every stored type detail but keeps only its Id and its activity type, converted to
        /// the admin tool's TypeVO.
        /// </summary>
        public List<VO.Activities.ActivityDetailVO> ListActivityDetailsOnlyWithType()
        {
            try
            {
                List<VO.Activities.ActivityDetailVO> result = new List<VO.Activities.ActivityDetailVO>();
                foreach (ActivityTypeDetailVO item in ActivityTypeDO.Instance.List())
                {
                    result.Add(new VO.Activities.ActivityDetailVO(item.Id) { ActivityType = new VO.CoreData.TypeVO(item.ActivityType) });
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Lists the activity records of the type with the given id, each reduced to Id, Closed and
        /// Completed.
        /// </summary>
        public List<VO.Activities.Activity2VO> GetActivitiesOfType(Guid id)
        {
            try
            {
                List<VO.Activities.Activity2VO> result = new List<VO.Activities.Activity2VO>();

                List<ActivityVO> acts = ActivityDO.Instance.GetActivitiesOfType(id);

                foreach (ActivityVO act in acts)
                {
                    result.Add(populateActivityInstanceVO(act));
                }

                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
