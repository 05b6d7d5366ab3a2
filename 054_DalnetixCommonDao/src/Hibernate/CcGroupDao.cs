/*
 * Gives CcGroup entities the data access that HibernateDao supplies, under the ICcGroupDao
 * contract, with no queries of its own.
 */
using Dalnetix.Core.Dao.Hibernate;
using NHibernate.SqlCommand;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using FluentNHibernate;
using NHibernate;
using NHibernate.Criterion;
using Spring.Data.NHibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class CcGroupDao : HibernateDao<CcGroup>, ICcGroupDao
    {
    }
}
