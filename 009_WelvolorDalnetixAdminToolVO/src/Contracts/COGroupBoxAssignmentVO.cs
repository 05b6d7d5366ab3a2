/*
 * Holds how one group box is placed for one contract type: byte column, row and spans, an optional
 * first column width, an optional validity range, an editable flag and a Guid link. Clone copies
 * all of these, plus Exists, into a new instance.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Id")]
	[EntityLocalizableKey("CO GroupBox Visibility")]
	public class COGroupBoxAssignmentVO : BEVO
	{

		[Synchronization]
		public Guid GroupBoxId { get; set; }

		[Synchronization]
		public Guid ContractTypeId { get; set; }

		[Synchronization]
		public int? FirstColumnWidth { get; set; }

		/// <summary>
		/// ValidFrom and ValidTo are both nullable, and nothing here checks that ValidFrom comes
		/// before ValidTo.
		/// </summary>
		[Synchronization]
		public DateTime? ValidFrom { get; set; }

		[Synchronization]
		public DateTime? ValidTo { get; set; }

		[Synchronization]
		public bool Editable { get; set; }

		/// <summary>
		/// Column, Row and both spans are bytes, so each holds a value from 0 to 255.
		/// </summary>
		[Synchronization]
		public byte Column { get; set; }

		[Synchronization]
		public byte Row { get; set; }

		[Synchronization]
		public byte ColSpan { get; set; }

		[Synchronization]
		public byte RowSpan { get; set; }

		[Synchronization]
		public Guid StateRightId { get; set; }

		public COGroupBoxAssignmentVO()
		{
			base.Id = Guid.NewGuid();
		}

		public COGroupBoxAssignmentVO(Guid pId)
		{
			base.Id = pId;
		}

		public override Common.AtVO Clone(bool pCloneId)
		{
			// The copy gets a new Guid unless pCloneId is set; GroupBoxId is copied as is, and
			// COGroupBoxVO.Clone rewrites it to the new parent's Id.
			COGroupBoxAssignmentVO cOGroupBoxAssignmentVO = new COGroupBoxAssignmentVO();
			if (pCloneId)
			{
				cOGroupBoxAssignmentVO.Id = base.Id;
			}
			cOGroupBoxAssignmentVO.GroupBoxId = GroupBoxId;
			cOGroupBoxAssignmentVO.ContractTypeId = ContractTypeId;
			cOGroupBoxAssignmentVO.FirstColumnWidth = FirstColumnWidth;
			cOGroupBoxAssignmentVO.ValidFrom = ValidFrom;
			cOGroupBoxAssignmentVO.ValidTo = ValidTo;
			cOGroupBoxAssignmentVO.Editable = Editable;
			cOGroupBoxAssignmentVO.Column = Column;
			cOGroupBoxAssignmentVO.Row = Row;
			cOGroupBoxAssignmentVO.ColSpan = ColSpan;
			cOGroupBoxAssignmentVO.RowSpan = RowSpan;
			cOGroupBoxAssignmentVO.StateRightId = StateRightId;
			cOGroupBoxAssignmentVO.Exists = Exists;
			return cOGroupBoxAssignmentVO;
		}
	}
}
