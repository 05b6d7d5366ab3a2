/*
 * Backs a settings provider with a ModuleSetting row found by SettingsKey, whose XML Data
 * subclasses parse into T and rebuild from T when saving.
 */
using System;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using System.Xml.Linq;

namespace Dalnetix.Common.Business.Settings
{
    public abstract class BaseSettingsProvider <T> : AbstractSettingsProvider<T, ModuleSetting>
    where T: class
    {
        public IModuleSettingDao ModuleSettingDao { get; set; }

        protected BaseSettingsProvider()
            : base()
        {

        }

        public override ModuleSetting LoadSettings()
        {
            return ModuleSettingDao.GetSettingByKey(SettingsKey);
        }

        /// <summary>
        /// Expects a row to exist for SettingsKey; it reloads that row, replaces Data with the XML
        /// from GetXmlData, saves it, and only then calls Clear.
        /// </summary>
        public override void SaveSettings(T settings)
        {
            ModuleSetting ms = ModuleSettingDao.GetSettingByKey(SettingsKey);
            ms.Data = GetXmlData(settings);
            ModuleSettingDao.Save(ms);
            Clear();
        }

        protected virtual XDocument GetXmlData(T settings)
        {
            throw new NotImplementedException();
        }
    }
}
