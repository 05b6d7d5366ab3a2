using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TrackingDiary.Dao.Contract;
using Dalnetix.TrackingDiary.Dao.Contract.Domain;
using NHibernate;
using NHibernate.Criterion;

namespace Dalnetix.ExpenseDiary.Dao.Hibernate
{
    /// <summary>
    /// Data access for the cars assigned to users.
    /// </summary>
    public class UserCarDao : HibernateDao<UserCar>, IUserCarDao
    {
        /// <summary>
        /// Active assignments of the user, with their validity; the caller checks the dates.
        /// </summary>
        public IList<UserCar> SearchByUser(Guid userId)
        {
            ICriteria ret = DoGetSession().CreateCriteria<UserCar>();

            ret.Add(Restrictions.Where<UserCar>(x => x.Flag == Core.Domain.ObjectState.Active));
            ret.Add(Restrictions.Where<UserCar>(x => x.User.Id == userId));

            return ret.List<UserCar>();
        }
    }
}
