/*
 * Links one field to one group box by Guid, with a sort order and an optional validity date range.
 * Clone copies these and Exists into a new instance.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("CO GroupBox Field Assignment")]
	public class COGroupBoxFieldVO : BEVO
	{
		[Synchronization]
		public Guid GroupBoxId { get; set; }

		[Synchronization]
		public Guid FieldId { get; set; }

		/// <summary>
		/// Sorder is the key that COGroupBoxVO.Fields sorts by, ascending, every time that list is
		/// read.
		/// </summary>
		[Synchronization]
		public int Sorder { get; set; }

		[Synchronization]
		public DateTime? DateValidFrom { get; set; }

		[Synchronization]
		public DateTime? DateValidTo { get; set; }

		public COGroupBoxFieldVO()
		{
			base.Id = Guid.NewGuid();
		}

		public COGroupBoxFieldVO(Guid pId)
		{
			base.Id = pId;
		}

		public override Common.AtVO Clone(bool pCloneId)
		{
			COGroupBoxFieldVO cOGroupBoxFieldVO = new COGroupBoxFieldVO();
			// Without pCloneId the copy keeps the fresh Guid its constructor gave it.
			if (pCloneId)
			{
				cOGroupBoxFieldVO.Id = base.Id;
			}
			cOGroupBoxFieldVO.GroupBoxId = GroupBoxId;
			cOGroupBoxFieldVO.FieldId = FieldId;
			cOGroupBoxFieldVO.Sorder = Sorder;
			cOGroupBoxFieldVO.DateValidFrom = DateValidFrom;
			cOGroupBoxFieldVO.DateValidTo = DateValidTo;
			cOGroupBoxFieldVO.Exists = Exists;
			return cOGroupBoxFieldVO;
		}
	}
}
