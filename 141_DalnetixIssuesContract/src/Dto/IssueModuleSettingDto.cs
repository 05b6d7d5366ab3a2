/*
 * Module settings: DueDateByPrioirityList maps Guid keys to integers, and TerminalStates lists
 * Guid ids.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Issues.Contract.Dto
{
    public class IssueModuleSettingDto
    {

        public Dictionary<Guid, int> DueDateByPrioirityList { get; set; }
		public List<Guid> TerminalStates { get; set; }
    }
}
