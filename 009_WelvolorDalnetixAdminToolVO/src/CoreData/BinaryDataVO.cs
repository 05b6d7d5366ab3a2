/*
 * Base value object for stored binary content: the byte array plus its name, file type, extension,
 * description and validity window, each tagged for synchronization. Clone keeps the Id only when
 * pCloneId is true; otherwise the copy keeps the fresh Guid from the parameterless constructor.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.CoreData
{
	/// <summary>
	/// BinaryDataVO
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("BinaryData")]
	public class BinaryDataVO : BEVO
	{
		public BinaryDataVO()
		{
			Id = Guid.NewGuid();
		}

		public BinaryDataVO(Guid pId)
		{
			Id = pId;
		}

		[Synchronization]
		public byte[] Data { get; set; }

		[Synchronization]
		public string Name { get; set; }

		[Synchronization]
		public Guid FileTypeId { get; set; }

		[Synchronization]
		public string Filext { get; set; }

		[Synchronization]
		public string Description { get; set; }

		[Synchronization]
		public DateTime? ValidFrom { get; set; }

		[Synchronization]
		public DateTime? ValidTo { get; set; }

		public override AtVO Clone(bool pCloneId)
		{
			var result = new BinaryDataVO();
			if (pCloneId)
				result.Id = Id;

			// Assigns the array reference, so the copy and the source share the same bytes.
			result.Data = Data;
			result.Name = Name;
			result.FileTypeId = FileTypeId;
			result.Filext = Filext;
			result.Description = Description;
			result.ValidFrom = ValidFrom;
			result.ValidTo = ValidTo;

			return result;
		}
	}
}
