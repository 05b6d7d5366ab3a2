/*
 * Holds one UserProfileItemVO and forwards profile item saving, listing and lookup to the
 * UserProfileItemDO singleton. SyncSave, Save and List act on their arguments or on the full set,
 * find checks the held Values, and the static queries filter items by date range, group or profile
 * type. Profile print templates come from a separate binary data store under a fixed key string.
 */
using System;
using System.Collections.Generic;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Summary description for UserProfileItem
    /// </summary>
    public class UserProfileItemBO : IBusinessObject
    {
        private UserProfileItemVO _vo = new UserProfileItemVO();

        #region -properties-
        public UserProfileItemVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

		public IValueObject ValuesVO { get { return _vo; } }
		#endregion -properties-

		#region -constructors-
		public UserProfileItemBO()
        {
        }

        public UserProfileItemBO(UserProfileItemVO pVO)
        {
            _vo = (pVO == null) ? new UserProfileItemVO() : pVO;
        }
        #endregion -constructors-

        public bool SyncSave(UserProfileItemVO pUPRight)
        {
            return UserProfileItemDO.Instance.SyncSave(pUPRight);
        }

        /// <summary>
        /// Goes through SaveValue with a change user, unlike SyncSave, which takes only the item.
        /// </summary>
        public bool Save(UserProfileItemVO pUPRight, UserVO pChangeUser)
        {
            return UserProfileItemDO.Instance.SaveValue(pUPRight, pChangeUser);
        }

        public List<UserProfileItemVO> List()
        {
            return UserProfileItemDO.Instance.List();
        }

        public static List<UserProfileItemVO> ListByDates(DateTime pDateFrom, DateTime pDateTo)
        {
            return UserProfileItemDO.Instance.ListByDates(pDateFrom, pDateTo);
        }

        /// <summary>
        /// pIncludeInvalidDate is passed on unchanged; UserProfileItemDO decides whether items
        /// outside their dates appear.
        /// </summary>
        public static List<UserProfileItemVO> ListForGroup(Guid pGroupId, bool pIncludeInvalidDate)
        {
            return UserProfileItemDO.Instance.ListForGroup(pGroupId, pIncludeInvalidDate);
        }

        public bool find()
        {
            // Only a null result from Find counts as not found.
            if(UserProfileItemDO.Instance.Find(this.Values) == null)
                return false;
            return true;
        }

        public static IEnumerable<BinaryDataVO> ListUPprintTemplates()
        {
            // The key string selects the template set; the three trailing arguments are passed as
            // fixed values.
            return BinaryDataDO.Instance.getListByKey("UP_PRINT_TEMPLATE", null, false, true);
        }

        #region static methods

        public static List<UserProfileItemVO> ListByType(UserProfileGroupTypeVO.GroupTypeEnum profileType)
        {
            // Calls a static member of UserProfileItemDO rather than going through Instance.
            return UserProfileItemDO.ListByType(profileType);
        }
    }
    #endregion static methods
}
