/*
 * Assigns a type to a user group over an optional validity period. Both ids and both dates are
 * nullable, so a record can leave any of them unset. Clone copies the four values and keeps the Id
 * only when pCloneId is true.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.CoreData
{
	/// <summary>
	/// TypeAssignmentVO
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[EntityLocalizableKey("TypeAssignment")]
	public class TypeAssignmentVO : BEVO
	{
		public TypeAssignmentVO()
		{
			Id = Guid.NewGuid();
		}

		public TypeAssignmentVO(Guid pId)
		{
			Id = pId;
		}

		[Synchronization]
		public Guid? TypeId { get; set; }

		[Synchronization]
		public Guid? UserGroupId { get; set; }

		[Synchronization]
		public DateTime? DateValidFrom { get; set; }

		[Synchronization]
		public DateTime? DateValidTo { get; set; }

		public override AtVO Clone(bool pCloneId)
		{
			var result = new TypeAssignmentVO();
			if (pCloneId)
				result.Id = Id;

			result.TypeId = TypeId;
			result.UserGroupId = UserGroupId;
			result.DateValidFrom = DateValidFrom;
			result.DateValidTo = DateValidTo;

			return result;
		}
	}
}
