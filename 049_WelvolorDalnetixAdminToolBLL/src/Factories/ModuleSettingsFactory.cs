/*
 * Builds admin-tool view objects from core module-setting objects and from raw data rows. Settings
 * get their application and section display names resolved through the TypeDO lookup, and rows are
 * read by column position.
 */
using System.Data;
using Welvolor.Dalnetix.AdminTool.VO.ModuleSettings;
using Welvolor.Dalnetix.AdminTool.VO.OrgStructManager;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class ModuleSettingsFactory
    {
       
        public static ModuleSettingsVO CreateModuleSettingsVO(ModuleSettingVO proxyObject)
        {
            if (proxyObject == null) return null;
            ModuleSettingsVO prn = new ModuleSettingsVO(proxyObject.Id);
            prn.Data = proxyObject.StringData;
            prn.Description = proxyObject.Description;
            prn.Key = proxyObject.Key;
            prn.Schema = proxyObject.Schema;
            prn.Value = proxyObject.Value;

            // Application and Section are optional. When one is null, its Id and Name stay at
            // their defaults. Otherwise the display name is looked up in TypeDO by Id, within
            // ApplicationType here and SectionType below.
            if (proxyObject.Application != null)
            {
                prn.ApplicationId = proxyObject.Application.Id;
                prn.ApplicationName =
                         TypeDO.Instance.find(prn.ApplicationId, TypeVO.TypeGroup.ApplicationType).DisplayName;
            }

            if (proxyObject.Section != null)
            {
                prn.SectionId = proxyObject.Section.Id;
                prn.SectionName =
                         TypeDO.Instance.find(prn.SectionId, TypeVO.TypeGroup.SectionType).DisplayName;
            }

            prn.ClientAdministrable = proxyObject.ClientAdministrable;

            return prn;
        }

        /// <summary>
        /// Column 0 holds the value and column 1 the display name, read by position, so the query's
        /// column order matters. A DBNull cell becomes an empty string through ToString.
        /// </summary>
        public static ElementValueVO CreateElementValueVO(DataRow proxyObject)
        {
            if (proxyObject == null) return null;
            return new ElementValueVO { Value = proxyObject[0].ToString(), DisplayName = proxyObject[1].ToString() };
        }
    }
}
