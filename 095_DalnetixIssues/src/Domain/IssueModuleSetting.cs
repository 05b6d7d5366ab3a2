using Dalnetix.Common.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Issues.Domain
{
    public class IssueModuleSetting : ModuleSetting
    {
        public override string SettingsKey => "ISSUES_SETTINGS";

        public IssueModuleSetting(ModuleSetting ms): base(ms)
        {
            
        }

        #region DueDate - duedate-by-priority
        /// <summary>
        /// Gets or sets the date of the due by prioirity list.
        /// </summary>
        public Dictionary<Guid, int> DueDateByPrioirityList
        {
            get
            {
                // Keys must parse as Guids and values as ints, or the read throws. Two keys that
                // parse to the same Guid make ToDictionary throw.
                return this.GetDictionaryValue("duedate-by-priority").ToDictionary(x => new Guid(x.Key), x => int.Parse(x.Value));
            }
        }
        #endregion

        #region TerminalStates - terminal-states
        /// <summary>
        /// List of Issue state types, for which resolved date must have value
        /// </summary>
        public List<Guid> TerminalStates
        {
            get
            {
                // ToList builds a new list on every read, so changes to it are not stored.
                return GetIdListValue("terminal-states").ToList();
            }
        }
        #endregion
    }
}
