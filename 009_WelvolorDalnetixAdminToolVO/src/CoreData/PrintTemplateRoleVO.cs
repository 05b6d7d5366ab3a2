/*
 * Links a print template to a role for a date range, with a flag stored as an integer in Default.
 * IsDefault presents that integer as a bool. Clone copies every field and keeps the Id only when
 * pCloneId is true.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.CoreData
{
	/// <summary>
	/// PrintTemplateRoleVO
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("PrintTemplateRole")]
	public class PrintTemplateRoleVO : BEVO
	{
		public PrintTemplateRoleVO()
		{
			Id = Guid.NewGuid();
		}

		public PrintTemplateRoleVO(Guid pId)
		{
			Id = pId;
		}

		[Synchronization]
		public Guid TemplateId { get; set; }

		[Synchronization]
		public Guid RoleId { get; set; }

		[Synchronization]
		public int Default { get; set; }

		[Synchronization]
		public DateTime? DateFrom { get; set; }

		[Synchronization]
		public DateTime? DateTo { get; set; }

		public bool IsDefault
		{
			// Only the value 1 reads as true; 0, 2 or any other stored number reads as false.
			// Writing stores exactly 1 or 0.
			get => Default == 1;
			set => Default = value ? 1 : 0;
		}

		public override AtVO Clone(bool pCloneId)
		{
			var result = new PrintTemplateRoleVO();
			if (pCloneId)
				result.Id = Id;

			result.TemplateId = TemplateId;
			result.DateFrom = DateFrom;
			result.DateTo = DateTo;
			result.RoleId = RoleId;
			result.Default = Default;

			return result;
		}
	}
}
