/*
 * Settings returned by ISecurityService.GetEmergencySetting: a list of passwords, a recovery
 * script and two switches for cleaning up the export folder.
 */
using System.Collections.Generic;

namespace Dalnetix.Security.Service.Contract.Dto
{
    public class EmergencyModuleSettingDto
    {
        public List<string> Passwords { get; set; }
        public string RecoveryScript { get; set; }
        public bool CleanupExportFolderOnStartup { get; set; }
        public bool CleanupExportFolderOnVersionUpdate { get; set; }
    }
}
