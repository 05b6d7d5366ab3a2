using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Type of a user profile group: which kind of object its profiles describe.
    /// </summary>
    public class UserProfileGroupTypeVO : TypeVO
    {
        public enum GroupTypeEnum
        {
            ExpenseDiaryEntry,
            EventManagement,
            EventAttendee,
            CAR_USER_PERIOD_PROFILE,
            PEOPLE,
            SALESGROUPS,
            Reports,
            Products,
            Car,
            G2NDiscount,
            TRANSFER_ORDERS
        }

        public UserProfileGroupTypeVO() : base() { }
        public UserProfileGroupTypeVO(Guid pId) : base(pId) { }

        public override TypeGroup Group
        {
            get { return TypeGroup.UserProfileGroupType; }
        }

        /// <summary>
        /// The type key of a group type: its name in capitals (EventManagement is "EVENTMANAGEMENT").
        /// </summary>
        public static string TranslateEnumToString(GroupTypeEnum pType)
        {
            return pType.ToString().ToUpperInvariant();
        }
    }
}
