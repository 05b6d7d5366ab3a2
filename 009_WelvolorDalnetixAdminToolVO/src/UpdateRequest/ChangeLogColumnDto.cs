/*
 * Carries one column's before and after values for a single logged change.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequest
{
	public class ChangeLogColumnDto
	{
		public Guid Id { get; set; }
		public string ColumnName { get; set; }
		public string OriginalValue { get; set; }
		public string CurrentValue { get; set; }
	}

}
