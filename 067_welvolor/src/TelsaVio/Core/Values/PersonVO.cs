/*
 * Describes a person: name parts, identifiers, type, manager, org and geo unit links, workplaces
 * and consent fields. PrintName and SortName are rebuilt from the name parts on every read, unless
 * the print name is overridden. PersonSortComparer orders people by SortName. Clone builds a new
 * instance, calling Clone on the home address, each unit link, the manager and the type.
 */
using welvolor.dalnetix.Core.Values;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace TelsaVio.Core.Values
{
	[Serializable()]
	[DataContract()]
	public class PersonVO : BaseVO
	{
		private AddressVO _homeAddress = null;
		private string _firstName = "";
		private string _lastName = "";
		private string _middleName = "";
		private string _titleBefore = "";
		private string _titleAfter = "";
		private string _printName = "";
		private string _idNo1 = "";
		private string _idNo2 = "";
		private string _idNo3 = "";
		private string _data = "";
		private bool _PDAgree = false;
		private DateTime _PDAgreeDate = DateTime.MinValue;
		/// <summary>
		/// OrgUnits and GeoUnits are untyped ArrayLists. OrgUnits_DisplayName and Clone cast each
		/// element to BEOrgUnitVO or BEGeoUnitVO, so an element of any other type throws
		/// InvalidCastException there.
		/// </summary>
		private ArrayList _orgUnits = new ArrayList();
		private ArrayList _geoUnits = new ArrayList();
		private PersonGender _gender = PersonGender.Unknown;
		private PersonTypeVO _type = null;
		private bool _overridePrintName = false;
		private BERelationREPMANAGERVO _manager = null;
		private List<WorkplaceVO> _workplaces = new List<WorkplaceVO>();

		public PersonVO() : base()
		{
		}

		public PersonVO(Guid pId)
		{
			Id = pId;
		}

		[IncludeInVOCompare]
		public AddressVO HomeAddress
		{
			get { return _homeAddress; }
			set { _homeAddress = value; }
		}

		public override string DisplayName => PrintName;

		[IncludeInVOCompare]
		[DataMember()]
		public string FirstName
		{
			get { return _firstName; }
			set { _firstName = value; }
		}

		[IncludeInVOCompare]
		[DataMember()]
		public string LastName
		{
			get { return _lastName; }
			set { _lastName = value; }
		}

		[IncludeInVOCompare]
		[DataMember()]
		public string MiddleName
		{
			get { return _middleName; }
			set { _middleName = value; }
		}

		[IncludeInVOCompare]

		[DataMember()]
		public string TitleBefore
		{
			get { return _titleBefore; }
			set { _titleBefore = value; }
		}

		[IncludeInVOCompare]
		[DataMember()]
		public string TitleAfter
		{
			get { return _titleAfter; }
			set { _titleAfter = value; }
		}

		public string PositionKey { get; set; }

		/// <summary>
		/// The value is always rebuilt by getAutoSortName on read. The setter discards what it is
		/// given, so assigning it, as Clone does, has no effect.
		/// </summary>
		public string SortName
		{
			get { return getAutoSortName(); }
			set { }
		}

		[IncludeInVOCompare]
		public string PrintName
		{
			// Returns the stored _printName only when IsPrintNameOverriden is true. Otherwise any
			// value the setter stored is kept but ignored, and the name is recomputed from the
			// titles and name parts.
			get { return _overridePrintName ? _printName : getAutoPrintName(); }
			set { _printName = value; }
		}

		public string IdNo1
		{
			get { return _idNo1; }
			set { _idNo1 = value; }
		}

		public string IdNo2
		{
			get { return _idNo2; }
			set { _idNo2 = value; }
		}

		public string IdNo3
		{
			get { return _idNo3; }
			set { _idNo3 = value; }
		}

		public string Data
		{
			get { return _data; }
			set { _data = value; }
		}

		[IncludeInVOCompare]
		public PersonTypeVO Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public bool IsPrintNameOverriden
		{
			get { return _overridePrintName; }
			set { _overridePrintName = value; }
		}

		[IncludeInVOCompare]
		public ArrayList OrgUnits
		{
			get { return _orgUnits; }
			set { _orgUnits = value; }
		}

		public string OrgUnits_DisplayName
		{
			get
			{
				// Joins each org unit's DisplayName with a bare comma: units "North" and "South"
				// give "North,South", and an empty list gives an empty result. The setter discards
				// values.
				string odnStr = "";
				foreach (BEOrgUnitVO beOrgUnit in _orgUnits)
				{
					if (odnStr.Length > 0)
					{
						odnStr += ",";
					}

					odnStr += beOrgUnit.OrgUnit.DisplayName;
				}

				return odnStr;
			}
			set { }
		}

		[IncludeInVOCompare()]
		public ArrayList GeoUnits
		{
			get { return _geoUnits; }
			set { _geoUnits = value; }
		}

		[IncludeInVOCompare]
		public BERelationREPMANAGERVO Manager
		{
			get { return _manager; }
			set { _manager = value; }
		}

		[IncludeInVOCompare()]
		public bool PDAgree
		{
			get { return _PDAgree; }
			set { _PDAgree = value; }
		}

		[IncludeInVOCompare()]
		public DateTime PDAgreeDate
		{
			get { return _PDAgreeDate; }
			set { _PDAgreeDate = value; }
		}

		[IncludeInVOCompare()]
		public PersonGender Gender
		{
			get { return _gender; }
			set { _gender = value; }
		}

		[IncludeInVOCompare()]
		public DateTime? BirthDate { get; set; }

		[IncludeInVOCompare]
		public string BirthNumber { get; set; }

		[IncludeInVOCompare]
		public string Ico { get; set; }

		[DataMember()]
		public List<WorkplaceVO> Workplaces
		{
			get { return _workplaces; }
			set { _workplaces = value; }
		}

		[IncludeInVOCompare]
		public List<CitizenshipVO> Citizenship { get; set; }

		public int Age
		{
			get
			{
				// Counts whole years, taking one off the year difference when this year's birthday
				// is still ahead. Example: born on 15 June, today is 14 June thirty years later; a
				// = 30, the birth date is later than today minus 30 years, so the result is 29. A
				// null BirthDate yields 0.
				if (BirthDate != null)
				{
					var today = DateTime.Today;
					int a = (today.Year - BirthDate.Value.Year);
					if (BirthDate.Value.Date > today.AddYears(-a))
						a--;

					return a;
				}

				return 0;
			}
		}

		/// <summary>
		/// Builds "Last, First Middle", trimming each part. Without a first name the comma goes
		/// before the middle name: Doe/John/Paul gives "Doe, John Paul", Doe with only Paul gives
		/// "Doe, Paul". LastName must be non-null because Trim is called on it unconditionally.
		/// </summary>
		public string getAutoSortName()
		{
			StringBuilder sBuilder = new StringBuilder(LastName.Trim());

			bool firstNameOk = !(string.IsNullOrWhiteSpace(this.FirstName));

			if (firstNameOk)
			{
				sBuilder.AppendFormat(", {0}", FirstName.Trim());
			}

			if (!string.IsNullOrWhiteSpace(this.MiddleName))
			{
				if (!firstNameOk)
				{
					sBuilder.Append(",");
				}

				sBuilder.Append(" ").Append(MiddleName.Trim());
			}

			return sBuilder.ToString();
		}

		/// <summary>
		/// Emits "TitleBefore First Middle Last, TitleAfter", leaving out blank parts together with
		/// their separators. For example "Dr." John Doe "PhD" gives "Dr. John Doe, PhD". As in
		/// getAutoSortName, LastName must be non-null.
		/// </summary>
		public string getAutoPrintName()
		{
			StringBuilder sBuilder = new StringBuilder();

			if (!string.IsNullOrWhiteSpace(TitleBefore))
			{
				sBuilder.AppendFormat("{0} ", TitleBefore.Trim());
			}

			if (!string.IsNullOrWhiteSpace(FirstName))
			{
				sBuilder.AppendFormat("{0} ", FirstName.Trim());
			}

			if (!string.IsNullOrWhiteSpace(MiddleName))
			{
				sBuilder.AppendFormat("{0} ", MiddleName.Trim());
			}

			sBuilder.Append(LastName.Trim());

			if (!string.IsNullOrWhiteSpace(TitleAfter))
			{
				sBuilder.AppendFormat(", {0}", TitleAfter.Trim());
			}

			return sBuilder.ToString();
		}

		/// <summary>
		/// Hashes the current local time text joined with Id and prefixes the result with "APP_".
		/// The value therefore changes with the clock and is not a fixed function of Id. Two calls
		/// for the same person that see the same clock text return the same result.
		/// </summary>
		public string getUniqueId()
		{

			var tick = System.DateTime.Now.ToString() + Id.ToString();
			return $"APP_{tick.GetHashCode()}";
		}

		public PersonVO Clone()
		{
			PersonVO clone = new PersonVO();
			// The base Clone overload copies inherited state first, and the rest of this method
			// fills in the person fields.
			Clone(clone);

			if (HomeAddress != null)
				clone.HomeAddress = HomeAddress.Clone();

			clone.FirstName = FirstName;
			clone.MiddleName = MiddleName;
			clone.LastName = LastName;
			clone.TitleBefore = TitleBefore;
			clone.TitleAfter = TitleAfter;
			// This copies the current effective name into _printName. IsPrintNameOverriden is
			// copied below, so a clone that is not overridden still recomputes its name from the
			// copied parts.
			clone.PrintName = PrintName;
			clone.SortName = SortName;
			clone.IdNo1 = IdNo1;
			clone.IdNo2 = IdNo2;
			clone.IdNo3 = IdNo3;

			clone.Gender = Gender;
			clone.BirthDate = BirthDate;

			// New lists are built, so the clone's unit links are separate objects from the
			// original's.
			clone.GeoUnits = new ArrayList();
			foreach (BEGeoUnitVO bEGeoUnit in GeoUnits)
				clone.GeoUnits.Add(bEGeoUnit.Clone());

			if (Manager != null)
			{
				clone.Manager = Manager.Clone();
			}

			clone.OrgUnits = new ArrayList();
			foreach (BEOrgUnitVO OrgUnit in OrgUnits)
				clone.OrgUnits.Add(OrgUnit.Clone());

			if (Type != null)
				clone.Type = Type.Clone();
			clone.PDAgree = PDAgree;
			clone.PDAgreeDate = PDAgreeDate;
			clone.IsPrintNameOverriden = IsPrintNameOverriden;

			return clone;
		}

		/// <summary>
		/// Fixed at 10 for persons; the setter ignores assignments.
		/// </summary>
		public override int BeTypeNumber
		{
			get
			{
				return 10;

			}

			set { }

		}

		public class PersonSortComparer : IComparer, IComparer<PersonVO>
		{
			/// <summary>
			/// The non-generic overload casts both arguments to PersonVO, so any other type throws
			/// InvalidCastException. Ordering uses culture-sensitive string CompareTo on the
			/// computed SortName, so x must be non-null.
			/// </summary>
			public int Compare(Object o1, Object o2)
			{
				PersonVO p1 = (PersonVO)o1;
				PersonVO p2 = (PersonVO)o2;

				return Compare(p1, p2);
			}

			public int Compare(PersonVO x, PersonVO y)
			{
				return x.SortName.CompareTo(y.SortName);
			}
		}

		public enum PersonGender : byte
		{
			Unknown,
			Male,
			Female
		}
	}
}
