/*
 * One row of a user cycle plan, targeting either a person or an institution as chosen by
 * CyclePlanType. It carries a rating, a status, current and proposed rating and frequency, and a
 * note. Read-only properties derive name, address, specialization, city and district from
 * whichever target applies, and XML serialization skips them. Clone deep-copies the referenced
 * objects with the same pCloneId.
 */
using System;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.Institutions;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;

namespace Welvolor.Dalnetix.AdminTool.VO.CyclePlan
{
	/// <summary>
	/// UserCyclePlanItemVO
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("RpeName")]
	[EntityLocalizableKey("User Cycle Plan Item")]
	public class UserCyclePlanItemVO : BEVO
	{
		public UserCyclePlanItemVO()
		{
			Id = Guid.NewGuid();
		}

		public UserCyclePlanItemVO(Guid id)
		{
			Id = id;
		}

		public Guid UserCyclePlanId { get; set; }

		public TargetType CyclePlanType { get; set; }

		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public InstitutionVO Institution { get; set; }

		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public PersonVO Person { get; set; }

		[XmlIgnore]
		public string Name => CyclePlanType == TargetType.Person ? Person.getAutoPrintName().Trim() : Institution.PrintName;

		[XmlIgnore]
		public string Address => CyclePlanType == TargetType.Person
									 ? null != Person.Workplace ? null != Person.Workplace.Address ? Person.Workplace.Address.PrintName : "" : ""
									 : Institution.Address.PrintName;

		/// <summary>
		/// On the person path this gives the workplace's Spec1Id, or Guid.Empty when there is no
		/// workplace. On the institution path it gives Institution.Type.
		/// </summary>
		[XmlIgnore]
		public Guid Specialization => CyclePlanType == TargetType.Person ? (null != Person.Workplace ? Person.Workplace.Spec1Id : Guid.Empty) : Institution.Type;

		[XmlIgnore]
		public string City => CyclePlanType == TargetType.Person ? null != Person.Workplace ? null != Person.Workplace.Address ? Person.Workplace.Address.City : "" : "" : Institution.Address.City;

		[XmlIgnore]
		public Guid District => CyclePlanType == TargetType.Person ? null != Person.Workplace ? null != Person.Workplace.Address ? Person.Workplace.Address.GeoUnitId : Guid.Empty : Guid.Empty : Institution.Address.GeoUnitId;

		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public RatingVO Rating { get; set; }

		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public StatusVO Status { get; set; }

		[Synchronization]
		public string CurrentRating { get; set; }

		[Synchronization]
		public string ProposedRating { get; set; }

		[Synchronization]
		public decimal CurrentFrequency { get; set; }

		[Synchronization]
		public decimal? ProposedFrequency { get; set; }

		[Synchronization]
		public string Note { get; set; }

		[XmlIgnore]
		public string ChangedBy => ChangeUser;

		/// <summary>
		/// A null ChangeDate reads as the DateTime default.
		/// </summary>
		[XmlIgnore]
		public DateTime Changed => ChangeDate.GetValueOrDefault();

		/// <summary>
		/// Requires Rating to be set.
		/// </summary>
		[XmlIgnore]
		public string RatingName => Rating.Name;

		public override AtVO Clone(bool pCloneId)
		{
			var result = new UserCyclePlanItemVO();
			if (pCloneId)
				result.Id = Id;

			result.UserCyclePlanId = UserCyclePlanId;
			result.CyclePlanType = CyclePlanType;
			if (Institution != null)
				result.Institution = Institution.Clone(pCloneId) as InstitutionVO;
			if (Person != null)
				result.Person = Person.Clone(pCloneId) as PersonVO;
			if (Rating != null)
				result.Rating = Rating.Clone(pCloneId) as RatingVO;
			if (Status != null)
				result.Status = Status.Clone(pCloneId) as StatusVO;

			result.CurrentRating = CurrentRating;
			result.ProposedRating = ProposedRating;
			result.CurrentFrequency = CurrentFrequency;
			result.ProposedFrequency = ProposedFrequency;

			result.Note = Note;

			// The audit user and date are carried over, so the copy shows the source's last
			// change.
			result.ChangeUser = ChangeUser;
			result.ChangeDate = ChangeDate;

			return result;
		}

		#region RPE

		private string rpeName;

		public string RpeName
		{
			// Uses the stored text once one has been assigned. While it is null, it builds "User
			// Cycle Plan Item - " plus the target's print name, so assigning null restores the
			// generated text.
			get => null == rpeName ? "User Cycle Plan Item - " + (CyclePlanType == TargetType.Person ? Person.getAutoPrintName() : Institution.PrintName) : rpeName;
			set => rpeName = value;
		}

		[Synchronization]
		public bool PropagateChanges { get; set; }

		#endregion
	}
}
