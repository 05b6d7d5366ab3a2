/*
 * Links a User to a Car as a domain object; both references start null, and the constructor sets
 * BeTypeNumber.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.TrackingDiary.Dao.Contract.Domain
{
    public class UserCar : BaseObject
    {
        public UserCar()
        {
            BeTypeNumber = 3056;
        }

        public virtual User User { get; set; }
        public virtual Car Car { get; set; }
    }
}
