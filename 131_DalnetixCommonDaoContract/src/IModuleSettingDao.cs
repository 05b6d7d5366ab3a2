/*
 * Extends IDao<ModuleSetting> with a lookup of one setting by string key.
 */
using Dalnetix.Common.Domain;

using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IModuleSettingDao:IDao<ModuleSetting>
    {
        ModuleSetting GetSettingByKey(string key);
    }
}
