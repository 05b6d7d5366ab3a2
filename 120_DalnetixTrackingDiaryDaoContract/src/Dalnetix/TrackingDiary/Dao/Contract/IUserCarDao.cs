using System;
using System.Collections.Generic;
using Dalnetix.TrackingDiary.Dao.Contract.Domain;

namespace Dalnetix.TrackingDiary.Dao.Contract
{
    /// <summary>
    /// DAO contract for the cars assigned to users (table T3056_USERCAR)
    /// </summary>
    public interface IUserCarDao
    {
        /// <summary>
        /// Active car assignments of the given user
        /// </summary>
        IList<UserCar> SearchByUser(Guid userId);
    }
}
