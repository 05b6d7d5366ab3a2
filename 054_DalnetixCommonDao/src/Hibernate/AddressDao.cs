/*
 * Persists addresses. Deactivate clears IsActive on the given ids, and SaveAsync wraps the
 * synchronous Save. Save(entity, oldGeounitId) saves first, then calls a stored procedure when the
 * geo unit changed and SysInfo MONITOR_BE_CHANGES is "1".
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Microsoft.Data.SqlClient;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace Dalnetix.Common.Dao.Hibernate
{
    public class AddressDao : HibernateDao<Address>, IAddressDao, IDao<Address>
    {
        [TransactionAttribute]
        public void Deactivate(params Guid[] ids)
        {
            // Only active, IsActive addresses among the ids are loaded, so unknown or already
            // inactive ids are skipped.
            foreach (var address in this.DoGetSession().CreateCriteria<Address>().AddActiveFlag().Add(Restrictions.Eq("IsActive", true)).Add(Restrictions.In("Id", ids)).List<Address>())
            {
                address.IsActive = false;
                this.Save(address);
            }
        }


        /// <summary>
        /// Save runs synchronously on the calling thread and the returned task is already complete,
        /// so the token is never checked.
        /// </summary>
        [TransactionAttribute]
        public override Task<Address> SaveAsync(Address entity, CancellationToken cancellationToken = default)
            => Task.FromResult(Save(entity));

        [TransactionAttribute]
        public Address Save(Address entity, Guid oldGeounitId)
        {
            entity = base.Save(entity);

            // Guid against Guid? is unequal when the new GeoUnit is null, so clearing it counts as
            // a change. The SysInfo lookup runs only after the ids differ, since &&
            // short-circuits.
            if (oldGeounitId != entity.GeoUnit?.Id && this.DoGetSession().Query<SysInfo>().Any(x => x.Key == "MONITOR_BE_CHANGES" && x.Value == "1"))
            {
                var pars = new List<SqlParameter>();
                pars.Add(QueryHelper.CreateParameter("@AddressId", System.Data.SqlDbType.UniqueIdentifier, entity.Id));
                pars.Add(QueryHelper.CreateParameter("@OldGeounitId", System.Data.SqlDbType.UniqueIdentifier, oldGeounitId));
                pars.Add(QueryHelper.CreateParameter("@NewGeounitId", System.Data.SqlDbType.UniqueIdentifier, entity.GeoUnit?.Id));

                this.ExecuteNativeQuery("proc_T9003_SRVRBESYNCTS_addressRegionChange", pars);
            }
            return entity;
        }
    }
}
