/*
 * Holds one UserProfileGroupVO and forwards profile group saving, lookup and listing to the
 * UserProfileGroupDO singleton. SyncSave, Save and List ignore the held value object and work on
 * their arguments or on all rows, while find looks up the held Values. The static
 * GetAllItemsAndValuesForGroup gathers a group's items with their values and passes along
 * whichever optional context arguments are supplied.
 */
using System.Collections.Generic;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Summary description for UserProfileGroup
    /// </summary>
    public class UserProfileGroupBO : IBusinessObject
    {
        private UserProfileGroupVO _vo = new UserProfileGroupVO();

        #region -properties-
        public UserProfileGroupVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

		public IValueObject ValuesVO { get { return _vo; } }
		#endregion -properties-

		#region -constructors-
		public UserProfileGroupBO()
        {
        }

        public UserProfileGroupBO(UserProfileGroupVO pVO)
        {
            // A null argument is replaced by a new value object, so Values starts non-null.
            _vo = (pVO == null) ? new UserProfileGroupVO() : pVO;
        }
        #endregion -constructors-

        public bool SyncSave(UserProfileGroupVO pUPRight)
        {
            return UserProfileGroupDO.Instance.SyncSave(pUPRight);
        }

        public bool Save(UserProfileGroupVO pUPRight, UserVO pChangeUser)
        {
            // Uses SaveValue, a different DO method from the SyncSave path above.
            return UserProfileGroupDO.Instance.SaveValue(pUPRight, pChangeUser);
        }

        public List<UserProfileGroupVO> List()
        {
            return UserProfileGroupDO.Instance.List();
        }

        /// <summary>
        /// All context arguments default to null, so a call with only pGroup passes seven nulls on.
        /// </summary>
        public static List<UserProfileValueVO> GetAllItemsAndValuesForGroup(UserProfileGroupVO pGroup, UserVO? pUser = null, BaseVO? pCar = null, welvolor.dalnetix.Core.Values.PeriodVO? pPeriod = null, System.Guid? eventId = null, System.Guid? eventAttendeeId = null, EntryVO? edEntry = null, System.Guid? g2nDiscountId = null)
        {
            return UserProfileGroupDO.Instance.GetAllItemsAndValuesForGroup(pGroup,pUser,pCar,pPeriod, eventId, eventAttendeeId, edEntry, g2nDiscountId);
        }

        public bool find()
        {
            // Success is judged by Find returning a non-null result; the returned object itself is
            // discarded.
            if (UserProfileGroupDO.Instance.Find(this.Values) == null)
                return false;
            return true;
        }
    }
}
