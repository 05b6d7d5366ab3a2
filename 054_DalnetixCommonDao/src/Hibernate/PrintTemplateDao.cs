/*
 * Persists print templates using only behaviour inherited from HibernateDao.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class PrintTemplateDao : HibernateDao<PrintTemplate>, IPrintTemplateDao
    {

    }
}
