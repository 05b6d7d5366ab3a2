using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	/// <summary>
	/// Contract state right shown by its display name, "state-role".
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("DisplayName")]
	[EntityLocalizableKey("Named State Right")]
	public class NamedStateRightVO : BEVO
	{
		public string DisplayName { get; set; }

		public NamedStateRightVO()
		{
			base.Id = Guid.NewGuid();
		}

		public NamedStateRightVO(Guid pId)
		{
			base.Id = pId;
		}
	}
}
