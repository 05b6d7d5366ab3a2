using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Security.Dao.Hibernate
{
    // Domain here is Dalnetix.Security.Domain, not the nearer Dalnetix.Security.Dao.Domain.
    using Domain = Dalnetix.Security.Domain;

    public class AppInstanceDetailsDao : HibernateDao<Domain.AppInstanceDetails>, Contract.IAppInstanceDetailsDao
    {
        /// <summary>
        /// Has no queries of its own; all access goes through the base class.
        /// </summary>
        public AppInstanceDetailsDao() { }
    }
}
