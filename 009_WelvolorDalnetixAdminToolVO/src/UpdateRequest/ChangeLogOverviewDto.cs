/*
 * Joins a logged change with the record it touched, giving that record's type, id, IdNo1 and print
 * name beside the changed columns.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequest
{
	public class ChangeLogOverviewDto
	{
		public string Type { get; set; }
		public Guid Id { get; set; }
		public string IdNo1 { get; set; }
		public string PrintName { get; set; }
		public List<ChangeLogColumnDto> ChangedColumns { get; set; }
		public string ChangeUser { get; set; }
		public DateTime ChangeDate { get; set; }
		public string ChangeType { get; set; }
	}

}
