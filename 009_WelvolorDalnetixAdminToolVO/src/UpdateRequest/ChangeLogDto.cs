/*
 * Describes one logged change: its type, user and date, with the per-column old and new values.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequest
{
	public class ChangeLogDto
	{
		public Guid Id { get; set; }
		public string ChangeType { get; set; }
		public string ChangeUser { get; set; }
		public DateTime ChangeDate { get; set; }
		public List<ChangeLogColumnDto> ChangedColumns { get; set; }
	}

}
