/*
 * Maps activity-type value objects from the core layer into the admin tool's activity VOs as a
 * tree. CreateActivityVO builds the activity and, if one is present, its detail. The detail
 * builder in turn creates role assignments and translation assignments, and resolves each
 * translation assignment against the detail's own Translations list. All methods are static, keep
 * no state and return null for null input.
 */
using Welvolor.Dalnetix.AdminTool.VO.Activities;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using System.Linq;
using System.Globalization;
using TelsaVio.Core.Values;
using ActivityVO = Welvolor.Dalnetix.AdminTool.VO.Activities.ActivityVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class ActivityFactory
    {
        /// <summary>
        /// Copies id, name, key and Sorder from the type. The detail gets the new VO's Id, so its
        /// ActivityId points back to this activity.
        /// </summary>
        public static ActivityVO CreateActivityVO(TelsaVio.Core.Values.ActivityTypeVO activity)
        {
            if (activity == null) {
                return null;
            }

            var activityVO = new ActivityVO(activity.Id);
            activityVO.Name = activity.TypeName;
            activityVO.Key = activity.TypeKey;
            activityVO.Sorder = activity.SortNo;
            if (activity.ActivityDetail != null) {
                activityVO.Detail = ActivityFactory.CreateActivityDetailVO(activity.ActivityDetail, activityVO.Id);
            }

            return activityVO;
        }

        /// <summary>
        /// pActivityId becomes the detail's ActivityId instead of a value read from actTypeDetail.
        /// </summary>
        public static ActivityDetailVO CreateActivityDetailVO(welvolor.dalnetix.Core.Values.ActivityTypeDetailVO actTypeDetail, System.Guid pActivityId)
        {
            if (actTypeDetail == null) {
                return null;
            }

            var activityDetailVO = new ActivityDetailVO(actTypeDetail.Id);
            activityDetailVO.ActivityGroupKey = actTypeDetail.ActivityGroupKey;
            activityDetailVO.ActivityId = pActivityId;
            activityDetailVO.ActivityType = new VO.CoreData.TypeVO(actTypeDetail.ActivityType);
            activityDetailVO.AllowMultipleCR = actTypeDetail.AllowMultipleContactReport;
            activityDetailVO.CanHaveCR = actTypeDetail.CanHaveContactReport;
            activityDetailVO.CanHaveCLM = actTypeDetail.CanHave_CLM_0205;
            activityDetailVO.LargeIcon = actTypeDetail.LargeIconBytes;
            activityDetailVO.Shortcut = actTypeDetail.Shortcut;
            activityDetailVO.SmallIcon = actTypeDetail.SmallIconBytes;
            activityDetailVO.AllowMultiday = actTypeDetail.AllowMultiday;
            activityDetailVO.AllowVirtualCall = actTypeDetail.AllowVirtualCall;
            activityDetailVO.IsSystemActivity = actTypeDetail.IsSystemActivity;

            foreach (var role in actTypeDetail.RoleAssignments) {                
                activityDetailVO.RoleAssignments.Add(ActivityFactory.CreateActivityRoleAssignmentVO(role));
            }

            // A translation assignment whose translation id is not found in
            // actTypeDetail.Translations comes back without a Translation and is dropped here. The
            // VO therefore lists only resolvable translations.
            foreach (var transAssignment in actTypeDetail.TranslationAssignments) {
                var activityTransVO = ActivityFactory.CreateActivityTranslationAssignmentVO(transAssignment, actTypeDetail.Translations);

                if (activityTransVO.Translation != null) {
                    activityDetailVO.TranslationAssignments.Add(activityTransVO);
                }
            }

            activityDetailVO.UsedInStateMachine = actTypeDetail.IsUsedInStateMachine;
            activityDetailVO.ShowPercentageDuration = actTypeDetail.ShowPercentageDuration;
            // Aggregate without a seed throws on an empty sequence, hence the Count check. When
            // the list is null or empty, PercentageDurationList keeps the VO's default. Values are
            // joined with ';' in invariant culture, so 25, 50 and 75 become "25;50;75", and a
            // fractional value keeps a dot separator whatever the thread culture.
            if (actTypeDetail.PercentageDurationList != null && actTypeDetail.PercentageDurationList.Count > 0) {
                activityDetailVO.PercentageDurationList = actTypeDetail.PercentageDurationList.Select(p => p.ToString(CultureInfo.InvariantCulture)).Aggregate((p1, p2) => string.Format("{0};{1}", p1, p2));
            }
            activityDetailVO.PercentageDurationDefault = actTypeDetail.DefaultPercentageDuration;

            return activityDetailVO;
        }

        public static ActivityRoleAssignmentVO CreateActivityRoleAssignmentVO(welvolor.dalnetix.Core.Values.ActivityTypeRoleVO actTypeRole)
        {
            if (actTypeRole == null) {
                return null;
            }

            var roleAssignmentVO = new ActivityRoleAssignmentVO(actTypeRole.Id);
            roleAssignmentVO.ActivityId = actTypeRole.ActivityType.Id;
            roleAssignmentVO.RoleId = actTypeRole.Role.Id;
            roleAssignmentVO.DateValidFrom = actTypeRole.ValidFrom;

            // A ValidFrom of DateTime.MinValue is mapped to null, and a ValidTo of
            // DateTime.MaxValue likewise below. The VO then carries no date instead of the extreme
            // value.
            if (roleAssignmentVO.DateValidFrom == System.DateTime.MinValue) {
                roleAssignmentVO.DateValidFrom = null;
            }

            roleAssignmentVO.DateValidTo = actTypeRole.ValidTo;
            if (roleAssignmentVO.DateValidTo == System.DateTime.MaxValue) {
                roleAssignmentVO.DateValidTo = null;
            }
            roleAssignmentVO.Default = actTypeRole.Default;
            roleAssignmentVO.Sorder = actTypeRole.Sorder;

            return roleAssignmentVO;
        }

        public static ActivityTranslationAssignmentVO CreateActivityTranslationAssignmentVO(welvolor.dalnetix.Core.Values.ActivityTypeDetailTranslationVO transAssignment, System.Collections.Generic.List<welvolor.dalnetix.Core.Values.TranslationVO> translations)
        {
            if (transAssignment == null) {
                return null;
            }

            var transAssVO = new ActivityTranslationAssignmentVO(transAssignment.Id);
            transAssVO.ActivityDetailId = transAssignment.ActivityTypeDetail.Id;

            // Linear search by id in which the first match wins and ends the loop. With no match
            // Translation is never assigned, and the detail builder uses that to drop the
            // assignment.
            foreach (var t in translations) {
                if (t.Id == transAssignment.Translation.Id) {
                    transAssVO.Translation = ActivityFactory.CreateActivityTranslationVO(t);
                    break;
                }
            }

            return transAssVO;
        }

        public static ActivityTranslationVO CreateActivityTranslationVO(welvolor.dalnetix.Core.Values.TranslationVO translation)
        {
            if (translation == null) {
                return null;
            }

            // The source's Language is stored as LanguageCode, while key and value are copied
            // unchanged.
            var translationVO = new ActivityTranslationVO(translation.Id);
            translationVO.Key = translation.Key;
            translationVO.LanguageCode = translation.Language;
            translationVO.Value = translation.Value;

            return translationVO;
        }
    }
}
