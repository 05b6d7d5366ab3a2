using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects.StaticLists;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Business object for activity types. Extends TypeBO and implements IBusinessObject.
    /// Provides static methods for querying activity type lists and configuration.
    /// </summary>
    public class ActivityTypeBO : TypeBO, IBusinessObject
    {
        /// <summary>Backing value object for this activity type.</summary>
        ActivityTypeVO _vo = new ActivityTypeVO();

        #region Constructors

        /// <summary>Initializes a new instance with an empty ActivityTypeVO.</summary>
        public ActivityTypeBO()
        {
        }

        /// <summary>
        /// Initializes a new instance with the specified ActivityTypeVO.
        /// </summary>
        /// <param name="pVO">The value object; if null, a new empty ActivityTypeVO is created.</param>
        public ActivityTypeBO(ActivityTypeVO pVO)
        {
            // A null argument is replaced so the flag properties below never dereference a null
            // value object.
            _vo = (pVO == null) ? new ActivityTypeVO() : pVO;
        }

        #endregion

        #region IBusinessObject Members

        /// <summary>Gets or sets the typed ActivityTypeVO.</summary>
        public ActivityTypeVO Values
        {
            get { return _vo; }
            // The setter does not guard against null, unlike the constructor; assigning null here
            // makes every flag property throw.
            set { _vo = value; }
        }

        /// <summary>Gets the value object as IValueObject (implements IBusinessObject).</summary>
        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        #endregion

        /// <summary>Whether this activity type represents a visit.</summary>
        public bool IsVisit
        {
            get
            {
                return _vo.IsVisit;
            }
        }

        /// <summary>Whether this activity type is a person visit.</summary>
        public bool IsPersonVisit
        {
            get
            {
                return _vo.IsPersonVisit;
            }
        }

        /// <summary>Whether this activity type is an institution visit.</summary>
        public bool IsInstitutionVisit
        {
            get
            {
                return _vo.IsInstitutionVisit;
            }
        }

        /// <summary>Whether this activity type is a double visit.</summary>
        public bool IsDoubleVisit
        {
            get
            {
                return _vo.IsDoubleVisit;
            }
        }

        /// <summary>Whether this activity type is a double visit with assessment.</summary>
        public bool IsDoubleVisitWithAssesment
        {
            get
            {
                return _vo.IsDoubleVisitWithAssessment;
            }
        }

        /// <summary>Whether this activity type is a double visit summary.</summary>
        public bool IsDoubleVisitSummary
        {
            get
            {
                return _vo.IsDoubleVisitSummary;
            }
        }

        /// <summary>Whether this activity type is "bialaSobota" (white Saturday).</summary>
        public bool IsBialaSobota
        {
            get
            {
                return _vo.IsBialaSobota;
            }
        }

        /// <summary>Whether this activity type is a call center contact.</summary>
        public bool IsCallCenterContact
        {
            get
            {
                return _vo.IsCallCenterContact;
            }
        }

        /// <summary>Whether this activity type is a person visit for advertising.</summary>
        public bool IsPersonVisitAdvertising
        {
            get
            {
                return _vo.IsPersonVisitAdvertising;
            }
        }

        /// <summary>Whether this activity type is a person visit for other/custom purposes.</summary>
        public bool IsPersonVisitOther
        {
            // Each flag property reads straight from the current value object, so replacing Values
            // changes every result at once.
            get { return _vo.IsPersonVisitOther; }
        }

        #region Static

        /// <summary>
        /// Returns a list of activity types.
        /// </summary>
        public static List<ActivityTypeVO> GetList()
        {
            // The list comes from the data layer, not from the cached type list used for planner
            // visibility.
            return ActivityTypeDO.Instance.GetList();
        }

        /// <summary>
        /// Checks which activity types are visible in planner for current user
        /// </summary>
        public static List<ActivityTypeVO> getVisibleActivitiesInPlanner(UserBO pUser)
        {
            // A null user passes null for both the user values and the role lookup, so the data
            // layer decides visibility without any user or role.
            return ActivityTypeDO.Instance.GetVisibleActivityTypesInPlanner(pUser != null ? pUser.Values : null, pUser != null ? pUser.FindRole(ApplicationType.WinClient, SectionType.ActivityTypesInPlanner_Section, ActionType.Visible) : null, DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.List);
        }

        /// <summary>
        /// Checks which activity types are visible in planner for specified role
        /// </summary>
        public static List<ActivityTypeVO> getVisibleActivitiesInPlanner(RoleVO pRole)
        {
            // A null role is still wrapped, giving a one-element list that holds null rather than
            // an empty list.
            List<RoleVO> roles = new List<RoleVO>() { pRole };
            // The user is passed as null, so only the given role decides which types are returned.
            return ActivityTypeDO.Instance.GetVisibleActivityTypesInPlanner(null, roles, DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.List);
        }

        /// <summary>
        /// Returns the detail configuration for a given activity type.
        /// </summary>
        /// <param name="vo">The activity type value object.</param>
        /// <returns>The ActivityTypeDetailVO for the activity type.</returns>
        public static ActivityTypeDetailVO FindForActivity(ActivityTypeVO vo)
        {
            return ActivityTypeDO.Instance.FindForActivity(vo);
        }

        /// <summary>
        /// Returns the list of role assignments (activity type to role associations) for a given activity type.
        /// </summary>
        /// <param name="vo">The activity type value object.</param>
        /// <returns>A list of ActivityTypeRoleVO entries.</returns>
        public static List<ActivityTypeRoleVO> ListRoleAssignmentsForActivity(ActivityTypeVO vo)
        {
            return ActivityTypeDO.Instance.ListRoleAssignmentsForActivity(vo);
        }

        /// <summary>
        /// Returns the translations linked to one activity type detail record.
        /// </summary>
        public static List<ActivityTypeDetailTranslationVO> ListTranslationAssignmentsForActivityDetail(ActivityTypeDetailVO vo)
        {
            return ActivityTypeDO.Instance.ListTranslationAssignmentsForActivityDetail(vo);
        }

        #endregion
    }
}
