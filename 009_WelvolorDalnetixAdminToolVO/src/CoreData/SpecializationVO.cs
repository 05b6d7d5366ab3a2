/*
 * Specialization entry with a name, a key, three IdNo fields and a sort order, all tagged for
 * synchronization. Clone copies each of these and keeps the Id only when pCloneId is true.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.CoreData
{
	/// <summary>
	/// SpecializationVO
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("Specialization")]
	public class SpecializationVO : BEVO
	{
		public SpecializationVO()
		{
			Id = Guid.NewGuid();
		}

		public SpecializationVO(Guid pId)
		{
			Id = pId;
		}

		[Synchronization]
		public string Name { get; set; }

		[Synchronization]
		public string Key { get; set; }

		[Synchronization]
		public string IdNo1 { get; set; }

		[Synchronization]
		public string IdNo2 { get; set; }

		[Synchronization]
		public string IdNo3 { get; set; }

		[Synchronization]
		public int Sorder { get; set; }

		public override AtVO Clone(bool pCloneId)
		{
			var result = new SpecializationVO();
			if (pCloneId)
				result.Id = Id;

			result.Name = Name;
			result.Key = Key;
			result.IdNo1 = IdNo1;
			result.IdNo2 = IdNo2;
			result.IdNo3 = IdNo3;
			result.Sorder = Sorder;

			return result;
		}

		/// <summary>
		/// Returns Name so the entry displays by its name; a null Name yields null.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
