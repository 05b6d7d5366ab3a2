/*
 * Turns a stored module setting into IssueModuleSettingDto. It wraps the setting in
 * IssueModuleSetting, which parses the priority-to-due-days dictionary and the terminal-state id
 * list.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Issues.Contract.Dto;
using Dalnetix.Issues.Domain;

namespace Dalnetix.Issues.Setting
{
    /// <summary>
    /// Class IssueSettingProvider.
    /// </summary>
    public class IssueSettingProvider : BaseSettingsProvider<IssueModuleSettingDto>
    {
        /// <summary>
        /// Parses the settings.
        /// </summary>
        /// <param name="ms">The MS.</param>
        /// <returns></returns>
        public override IssueModuleSettingDto ParseSettings(ModuleSetting ms)
        {
            // With no stored setting, the caller gets a DTO left at its defaults.
            if (ms == null)
            {
                return new IssueModuleSettingDto();
            }
            // The wrapper parses keys with the Guid constructor and values with int.Parse, so a
            // malformed entry under duedate-by-priority throws here.
            var set = new IssueModuleSetting(ms);
            return new IssueModuleSettingDto
            {
                DueDateByPrioirityList = set.DueDateByPrioirityList,
                TerminalStates = set.TerminalStates,
            };
        }
    }
}
