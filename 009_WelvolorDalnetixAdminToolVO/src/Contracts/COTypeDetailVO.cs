using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	/// <summary>
	/// Whether a contract type may be made with institutions and/or persons; the range is the inherited ValidFrom/ValidTo.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Id")]
	[EntityLocalizableKey("CO Type Detail")]
	public class COTypeDetailVO : BEVO
	{
		[Synchronization]
		public Guid TypeId { get; set; }

		[Synchronization]
		public bool ForInstitution { get; set; }

		[Synchronization]
		public bool ForPerson { get; set; }

		public COTypeDetailVO()
		{
			base.Id = Guid.NewGuid();
		}

		public COTypeDetailVO(Guid pId)
		{
			base.Id = pId;
		}
	}
}
