using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	/// <summary>
	/// Makes a contract template available for one state right (and contract type) within a validity range; a null bound is open.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Id")]
	[EntityLocalizableKey("CO Template Assignment")]
	public class COTemplateAssignmentVO : BEVO
	{
		[Synchronization]
		public Guid TemplateId { get; set; }

		[Synchronization]
		public Guid StateRightId { get; set; }

		[Synchronization]
		public Guid ContractTypeId { get; set; }

		[Synchronization]
		public DateTime? DateValidFrom { get; set; }

		[Synchronization]
		public DateTime? DateValidTo { get; set; }

		public COTemplateAssignmentVO()
		{
			base.Id = Guid.NewGuid();
		}

		public COTemplateAssignmentVO(Guid pId)
		{
			base.Id = pId;
		}
	}
}
