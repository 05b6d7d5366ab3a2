/*
 * Assigns a role a data check schedule within one section.
 */
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Value
{
	public class DataCheckRoleVO : BaseVO
	{
		public SectionType Section { get; set; }
		public DataCheckScheduleVO Schedule { get; set; }

		public RoleVO Role { get; set; }


	}
}
