/*
 * Default visit frequency for a rating, an organisation unit and a specialization, with a target
 * rating, a frequency, a customer type and validity dates. CustomerTypeRPE turns the customer type
 * into fixed text for synchronization, and DisplayName labels the record by its rating's name.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.OrgStructManager;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.CyclePlan
{
	/// <summary>
	/// VisitFrequencyVO
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("DisplayName")]
	[EntityLocalizableKey("Visit Frequency")]
	public class VisitFrequencyVO : BEVO
	{
		public VisitFrequencyVO()
		{
			Id = Guid.NewGuid();
		}

		public VisitFrequencyVO(Guid id)
		{
			Id = id;
		}

		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public RatingVO Rating { get; set; }

		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public OrgUnitVO OrgUnit { get; set; }

		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public SpecializationVO Specialization { get; set; }

		[Synchronization]
		public string TargetRating { get; set; }

		[Synchronization]
		public decimal TargetFrequency { get; set; }

		public TargetType CustomerType { get; set; }

		[Synchronization]
		public string CustomerTypeRPE => CustomerType != TargetType.Institution ? "PERSON" : "INSTITUTION";

		[Synchronization]
		public DateTime? VisitFrequencyValidFrom { get; set; }

		[Synchronization]
		public DateTime? VisitFrequencyValidTo { get; set; }

		/// <summary>
		/// Requires Rating to be set.
		/// </summary>
		public string DisplayName => "Cycle Plan Default - " + Rating.Name;

		public override AtVO Clone(bool pCloneId)
		{
			var result = new VisitFrequencyVO();
			if (pCloneId)
				result.Id = Id;

			// The rating, unit and specialization are assigned by reference rather than cloned, so
			// the copy shares these objects with the source.
			if (Rating != null)
				result.Rating = Rating;

			if (OrgUnit != null)
				result.OrgUnit = OrgUnit;

			if (Specialization != null)
				result.Specialization = Specialization;

			result.TargetRating = TargetRating;

			result.TargetFrequency = TargetFrequency;

			result.CustomerType = CustomerType;

			result.VisitFrequencyValidFrom = VisitFrequencyValidFrom;
			result.VisitFrequencyValidTo = VisitFrequencyValidTo;

			return result;
		}
	}
}
