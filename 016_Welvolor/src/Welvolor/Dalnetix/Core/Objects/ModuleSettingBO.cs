/*
 * Business object for module settings stored under a string key. It offers lookups by the object's
 * own key or a given key, a typed static loader for setting subclasses, a loader for the
 * VALIDATION setting's data, and a search by parameter, all going through the module setting data
 * object.
 */
using System.Collections.Generic;
using TelsaVio.Core.Objects;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class ModuleSettingBO : BaseBO<ModuleSettingVO, ModuleSettingDO>
    {
        public ModuleSettingBO() : base() { }

		public ModuleSettingBO(ModuleSettingVO pVO) : base(pVO) { }

        /// <summary>
        /// Returns false at once, without calling the data object, when the object's own
        /// SettingsKey is null or empty.
        /// </summary>
        public bool FindByKey()
        {
            if (string.IsNullOrEmpty(Values.SettingsKey))
            {
                return false;
            }
            return ModuleSettingDO.Instance.FindByKey(Values, Values.SettingsKey);
        }

        public bool FindByKey(string key)
        {
            return ModuleSettingDO.Instance.FindByKey(Values, key);
        }

        /// <summary>
        /// The new T supplies the key it is looked up by. The instance is returned only when the
        /// data object reports it found, and null otherwise.
        /// </summary>
        public static T Load<T>() where T : ModuleSettingVO, new()
        {
            T moduleSetting = new T();
            bool itemFound = ModuleSettingDO.Instance.FindByKey(moduleSetting, moduleSetting.SettingsKey);
            if (!itemFound)
            {
                return null;
            }
            else
            {
                return moduleSetting;
            }
        }

        /// <summary>
        /// Reads the setting stored under the VALIDATION key and returns its Data as a string, or
        /// null when no such setting exists.
        /// </summary>
        public static string LoadSpringResource()
        {
            ModuleSettingBO moduleSettingBO = new ModuleSettingBO();
            const string VALIDATION_RESOURCE_KEY = "VALIDATION";
            if (!moduleSettingBO.FindByKey(VALIDATION_RESOURCE_KEY))
            {
                return null;
            }

            return moduleSettingBO.Values.Data.ToString();
        }

        public List<ModuleSettingsSearchVO> FindBySearchParameter(string parameter)
        {
            return ModuleSettingDO.Instance.FindBySearchParameter(parameter);
        }
    }
}
