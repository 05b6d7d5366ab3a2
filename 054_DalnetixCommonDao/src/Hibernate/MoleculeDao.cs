/*
 * Gives molecules the generic Hibernate DAO operations and the IMoleculeDao contract, adding no
 * queries of its own.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using NHibernate;
using NHibernate.Criterion;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class MoleculeDao : HibernateDao<Molecule>, IMoleculeDao
    {
    }
}
