/*
 * Loads one module setting by key from the active settings queryable.
 */
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class ModuleSettingDao : HibernateDao<ModuleSetting>, IModuleSettingDao
    {
        [Transaction(ReadOnly = true)]
        public ModuleSetting GetSettingByKey(string key) 
        {
            // Returns null when no setting has the key; with duplicate keys, no ordering is
            // applied, so which one comes first is not fixed.
            return SessionFactory.GetActive<ModuleSetting>().Where(x => x.Key == key ).FirstOrDefault();
        }
    }
}
