/*
 * Print template holding its content bytes, name, extension, a compression flag and a list of role
 * assignments. The assignments list is created lazily. Clone deep-copies it so that each copied
 * assignment points back at the new template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.CoreData
{
	/// <summary>
	/// PrintTemplateVO
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("PrintTemplate")]
	public class PrintTemplateVO : BEVO
	{
		private List<PrintTemplateRoleVO> assignments;

		public PrintTemplateVO()
		{
			Id = Guid.NewGuid();
		}

		public PrintTemplateVO(Guid pId)
		{
			Id = pId;
		}

		[Synchronization]
		public Guid TypeId { get; set; }

		[Synchronization]
		public byte[] Data { get; set; }

		[Synchronization]
		public string Name { get; set; }

		[Synchronization]
		public string Extension { get; set; }

		[Synchronization]
		public bool Compressed { get; set; }

		[ChildSynchronization]
		public List<PrintTemplateRoleVO> Assignments
		{
			get
			{
				// Creates an empty list on first read, and again after null has been assigned, so
				// the getter never returns null.
				if (assignments == null)
				{
					assignments = new List<PrintTemplateRoleVO>();
				}
				return assignments;
			}
			set { assignments = value; }
		}

		public override AtVO Clone(bool pCloneId)
		{
			var result = new PrintTemplateVO();
			if (pCloneId)
				result.Id = Id;

			result.TypeId = TypeId;
			result.Data = Data;
			result.Name = Name;
			result.Extension = Extension;
			result.Compressed = Compressed;

			// Reading Assignments here goes through the lazy getter, so a source that had no list
			// gains an empty one.
			if (Assignments != null)
			{
				result.Assignments = Assignments
										.Select(r =>
										{
											var rv = (PrintTemplateRoleVO)r.Clone(pCloneId);
											// Children are cloned with the same pCloneId.
											// TemplateId is then set to the copy's Id, so they
											// reference the new template rather than the source.
											rv.TemplateId = result.Id;
											return rv;
										}).ToList();
			}
			
			return result;
		}
	}
}
