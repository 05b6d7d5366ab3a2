using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TrackingDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate.Mapping
{
    public class UserCarMapping : BaseMap<UserCar>
    {
        /// <summary>
        /// Assignment of a car to a user, valid between VALIDFROM and VALIDTO.
        /// </summary>
        public UserCarMapping() : base(3056, Cluster.VersionId_2)
        {
            Table("`T3056_USERCAR`");
            Schema("dbo");
            References(x => x.User).Class(typeof(User)).Not.Nullable().Column("ID_0090_USER").Fetch.Select();
            References(x => x.Car).Class(typeof(Car)).Not.Nullable().Column("ID_3055_CAR").Fetch.Join();
        }
    }
}
