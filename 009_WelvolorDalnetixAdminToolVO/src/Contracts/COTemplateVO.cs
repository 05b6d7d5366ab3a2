/*
 * Value object of a contract print template. The properties marked with the Synchronization
 * attribute are kept apart from the derived description and the assignment list.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	/// <summary>
	/// Contract print template: the document bytes, its order, manufacturer and the state rights it is assigned to.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("CO Template")]
	public class COTemplateVO : BEVO
	{
		[Synchronization]
		public string Name { get; set; }

		[Synchronization]
		public int Sorder { get; set; }

		[Synchronization]
		public byte[] Template { get; set; }

		[Synchronization]
		public Guid? ManufacturerId { get; set; }

		[Synchronization]
		public Guid? CoTypeId { get; set; }

		/// <summary>
		/// Carries no Synchronization attribute, unlike the template's own fields.
		/// </summary>
		public string ContractTypesDescription { get; set; }

		private List<COTemplateAssignmentVO> assignments;

		public List<COTemplateAssignmentVO> Assignments
		{
			// Created empty on first read, so the getter never returns null, even after null has
			// been set.
			get { return assignments ??= new List<COTemplateAssignmentVO>(); }
			set { assignments = value; }
		}

		/// <summary>
		/// Each new template gets a fresh Guid; the other constructor keeps a given one.
		/// </summary>
		public COTemplateVO()
		{
			base.Id = Guid.NewGuid();
		}

		public COTemplateVO(Guid pId)
		{
			base.Id = pId;
		}
	}
}
