/*
 * Wraps the stored ModuleSetting in EmergencyModuleSetting and copies its four values into a new
 * DTO. Passwords is copied into a new list through ToList, so the DTO does not share the source
 * sequence.
 */
using System.Linq;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Security.Dao.Domain;
using Dalnetix.Security.Service.Contract.Dto;

namespace Dalnetix.Security.Service.Settings
{
    /// <summary>
    /// Parses the Emergency module settings.
    /// </summary>
    public class EmergencySettingsProvider
        : BaseSettingsProvider<EmergencyModuleSettingDto>
    {
        public override EmergencyModuleSettingDto ParseSettings(ModuleSetting ms)
        {
            var cfg = new EmergencyModuleSetting(ms);

            return new EmergencyModuleSettingDto
            {
                CleanupExportFolderOnStartup = cfg.CleanupExportFolderOnStartup,
                CleanupExportFolderOnVersionUpdate = cfg.CleanupExportFolderOnVersionUpdate,
                Passwords = cfg.Passwords.ToList(),
                RecoveryScript = cfg.RecoveryScript
            };
        }
    }
}
