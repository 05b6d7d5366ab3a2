/*
 * Wraps an existing module setting, built from it through the base copy constructor, and exposes
 * emergency values as typed properties that query the base lookup helpers by key on every read.
 */
using System.Collections.Generic;
using Dalnetix.Common.Domain;

namespace Dalnetix.Security.Dao.Domain
{
    public class EmergencyModuleSetting : ModuleSetting
    {
        public override string SettingsKey => "EMERGENCY_SETTING";

        public EmergencyModuleSetting(ModuleSetting ms): base(ms) { }

        public IEnumerable<string> Passwords => GetKeyListValue("passwords");
        public string RecoveryScript => GetValue("recovery-script");
        public bool CleanupExportFolderOnStartup => GetBoolValue("cleanup-exports-startup");
        public bool CleanupExportFolderOnVersionUpdate => GetBoolValue("cleanup-exports-update");
    }
}
