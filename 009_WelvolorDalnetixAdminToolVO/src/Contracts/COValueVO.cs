using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	/// <summary>
	/// Value of one contract field on one contract, with the field's label.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Label")]
	[EntityLocalizableKey("CO Value")]
	public class COValueVO : BEVO
	{
		[Synchronization]
		public Guid ContractId { get; set; }

		[Synchronization]
		public Guid ContractFieldId { get; set; }

		[Synchronization]
		public Guid ContractTypeId { get; set; }

		[Synchronization]
		public string Value { get; set; }

		[Synchronization]
		public string Label { get; set; }

		public COValueVO()
		{
			base.Id = Guid.NewGuid();
		}

		public COValueVO(Guid pId)
		{
			base.Id = pId;
		}
	}
}
