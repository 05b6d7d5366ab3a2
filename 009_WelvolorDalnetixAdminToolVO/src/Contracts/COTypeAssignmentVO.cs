using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	/// <summary>
	/// Makes a contract type available to a user group within a validity range, editable within an edit range; a null bound is open.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Id")]
	[EntityLocalizableKey("CO Type Assignment")]
	public class COTypeAssignmentVO : BEVO
	{
		[Synchronization]
		public Guid ContractTypeId { get; set; }

		[Synchronization]
		public Guid UserGroupId { get; set; }

		[Synchronization]
		public DateTime? DateValidFrom { get; set; }

		[Synchronization]
		public DateTime? DateValidTo { get; set; }

		[Synchronization]
		public DateTime? EditFrom { get; set; }

		[Synchronization]
		public DateTime? EditTo { get; set; }

		public COTypeAssignmentVO()
		{
			base.Id = Guid.NewGuid();
		}

		public COTypeAssignmentVO(Guid pId)
		{
			base.Id = pId;
		}
	}
}
