/*
 * Position entry with a name, a key and a sort order, each tagged for synchronization. Clone
 * copies these three fields and keeps the Id only when pCloneId is true; otherwise the new
 * instance keeps the Guid it was constructed with.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.CoreData
{
	/// <summary>
	/// PositionVO
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("Position")]
	public class PositionVO : BEVO
	{
		#region Construction

		public PositionVO()
		{
			Id = Guid.NewGuid();
		}

		public PositionVO(Guid pId)
		{
			Id = pId;
		}

		#endregion

		#region Properties

		[Synchronization]
		public string Name { get; set; }

		[Synchronization]
		public string Key { get; set; }

		[Synchronization]
		public int Sorder { get; set; }

		#endregion

		#region Methods

		public override AtVO Clone(bool pCloneId)
		{
			var result = new PositionVO();
			if (pCloneId)
				result.Id = Id;

			result.Name = Name;
			result.Key = Key;
			result.Sorder = Sorder;

			return result;
		}

		#endregion
	}
}
