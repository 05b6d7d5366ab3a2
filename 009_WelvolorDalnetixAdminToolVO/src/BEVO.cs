/*
 * Abstract base for synchronizable entities that keeps a Guid identity, audit fields and a
 * validity range, and raises PropertyChanged when most of them change. Date setters mark values as
 * UTC and date getters report DateTime.MinValue and MaxValue as null. Helpers turn names into
 * uppercase keys and test validity ranges, treating a null bound as open. Derived classes copy the
 * shared fields with CloneBase.
 */
using System;
using System.ComponentModel;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO
{
	[Serializable]
	public abstract class BEVO : AtVO, INotifyPropertyChanged
	{
		private Guid _id;
		private DateTime? addDate;
		private string addUser;
		private DateTime? changeDate;
		private string changeUser;
		protected DateTime? validFrom;
		protected DateTime? validTo;

		public const string ALL = "All";
		public const string NONE = "None";

		#region Properties

		#region Entity to DB mapping
		/// <summary>
		/// Setting Id always raises PropertyChanged, even when the new value equals the old one.
		/// </summary>
		[Synchronization]
		public Guid Id
		{
			get { return _id; }
			set
			{
				_id = value;
				RaisePropertyChanged(nameof(Id));
			}
		}

		[Browsable(false)]
		public DateTime? AddDate
		{
			get { return getDateTime(addDate); }
			set
			{
				// The comparison is against the raw field, so assigning the same value again
				// raises no event.
				if (value != addDate)
				{
					addDate = value;
					// The Ticks-based constructor keeps the clock reading and only sets Kind to
					// Utc; a local 10:00 stays 10:00, with no time-zone shift.
					if (addDate != null)
						addDate = new DateTime(((DateTime)addDate).Ticks, DateTimeKind.Utc);
					RaisePropertyChanged(nameof(AddDate));
				}
			}
		}

		[Browsable(false)]
		[ModifiedUser(ModifiedStatus.New)]
		public string AddUser
		{
			get { return addUser; }
			set
			{
				if (value != addUser)
				{
					addUser = value;
					RaisePropertyChanged(nameof(AddUser));
				}
			}
		}

		[Browsable(false)]
		public DateTime? ChangeDate
		{
			get { return getDateTime(changeDate); }
			set
			{
				if (value != changeDate)
				{
					changeDate = value;
					if (changeDate != null)
						changeDate = new DateTime(((DateTime)changeDate).Ticks, DateTimeKind.Utc);
					RaisePropertyChanged(nameof(ChangeDate));
				}
			}
		}

		[Browsable(false)]
		[ModifiedUser]
		public string ChangeUser
		{
			get { return changeUser; }
			set
			{
				if (value != changeUser)
				{
					changeUser = value;
					RaisePropertyChanged(nameof(ChangeUser));
				}
			}
		}

		[Browsable(false)]
		[Synchronization]
		public virtual DateTime? ValidFrom
		{
			// Unlike the audit dates, the ValidFrom and ValidTo setters raise no PropertyChanged
			// and assign even when the value is unchanged.
			get { return getDateTime(validFrom); }
			set
			{
				validFrom = value;
				if (validFrom != null)
					validFrom = new DateTime(((DateTime)validFrom).Ticks, DateTimeKind.Utc);
			}
		}

		[Browsable(false)]
		[Synchronization]
		public virtual DateTime? ValidTo
		{
			get { return getDateTime(validTo); }
			set
			{
				validTo = value;
				if (validTo != null)
					validTo = new DateTime(((DateTime)validTo).Ticks, DateTimeKind.Utc);
			}
		}

		/// <summary>
		/// Maps DateTime.MinValue and DateTime.MaxValue to null and returns any other value,
		/// including null, unchanged.
		/// </summary>
		protected DateTime? getDateTime(DateTime? pDate)
		{
			if (pDate.Equals(DateTime.MinValue))
				return null;
			if (pDate.Equals(DateTime.MaxValue))
				return null;
			return pDate;
		}
		#endregion

		[Browsable(false)]
		public bool Exists { get; set; }

		[Browsable(false)]
		public bool HasError { get; set; }

		[Browsable(false)]
		public DateTime? RequestChangeDate { get; set; }

		[Browsable(false)]
		public string RequestName { get; set; }

		#endregion Poperties

		#region Key generator

		/// <summary>
		/// Uppercases the character, then maps the listed accented capitals to a plain letter (É
		/// and Ě both to E, Ů and Ú both to U); any other character comes back uppercased.
		/// </summary>
		private char translateChar(char c)
		{
			switch (char.ToUpper(c))
			{
				case 'Ž': return 'Z';
				case 'Š': return 'S';
				case 'Č': return 'C';
				case 'Ř': return 'R';
				case 'Ď': return 'D';
				case 'Ť': return 'T';
				case 'Ň': return 'N';
				case 'É':
				case 'Ě': return 'E';

				case 'Á': return 'A';
				case 'Í': return 'I';
				case 'Ó': return 'O';

				case 'Ů':
				case 'Ú': return 'U';
				case 'Ý': return 'Y';
				default: return char.ToUpper(c);
			}
		}

		private string replaceCzechChars(string str)
		{
			var buffer = new System.Text.StringBuilder();
			foreach (var chr in str)
				buffer.Append(translateChar(chr));
			return buffer.ToString();
		}

		/// <summary>
		/// Returns null for null input; otherwise uppercases, replaces the listed accented letters
		/// and turns spaces into underscores, so "Čas a" becomes "CAS_A".
		/// </summary>
		protected string generateKey(string name)
		{
			if (name == null)
				return null;
			return replaceCzechChars(name).Replace(' ', '_');
		}

		#endregion Key generator

		#region Date functions

		/// <summary>
		/// A null start becomes MinValue and a null end MaxValue, so missing bounds are open;
		/// bounds are inclusive, so a range ending on day 10 and one starting on day 10 do
		/// intersect.
		/// </summary>
		public static bool AreDateRangesIntersecting(DateTime? pValidFrom1, DateTime? pValidTo1,
			DateTime? pValidFrom2, DateTime? pValidTo2)
		{
			var start1 = pValidFrom1 ?? DateTime.MinValue;
			var end1 = pValidTo1 ?? DateTime.MaxValue;
			var start2 = pValidFrom2 ?? DateTime.MinValue;
			var end2 = pValidTo2 ?? DateTime.MaxValue;
			return (start1 <= end2 && start2 <= end1);
		}

		protected bool IsDateValid(DateTime pDate, DateTime? pValidFrom, DateTime? pValidTo)
		{
			DateTime end = pValidTo ?? DateTime.MaxValue;
			DateTime start = pValidFrom ?? DateTime.MinValue;

			return start <= pDate && pDate <= end;
		}

		/// <summary>
		/// Reads ValidFrom and ValidTo through their getters, so a stored MinValue or MaxValue acts
		/// as an open bound.
		/// </summary>
		public bool IsValid(DateTime? from, DateTime? to)
		{
			return AreDateRangesIntersecting(from, to, ValidFrom, ValidTo);
		}

		#endregion Date functions

		#region INotifyPropertyChanged Members

		[field: NonSerialized]
		public event PropertyChangedEventHandler? PropertyChanged;

		/// <summary>
		/// Two entities are equal only when both are BEVO with the same Id and the same ChangeDate
		/// as returned by its getter; all other fields are ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
			var clon = obj as BEVO;
			if (clon == null)
				return false;
			if (clon.Id != this.Id)
				return false;
			if (clon.ChangeDate != this.ChangeDate)
				return false;
			return true;
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion INotifyPropertyChanged Members

		/// <summary>
		/// Copies through the clone's setters, so the clone raises its own PropertyChanged events
		/// and its dates get Kind Utc; a null target is ignored.
		/// </summary>
		protected void CloneBase(BEVO? clon)
		{
			if (clon == null)
				return;
			clon.Id = this.Id;
			clon.AddDate = this.AddDate;
			clon.AddUser = this.AddUser;
			clon.ChangeDate = this.ChangeDate;
			clon.ChangeUser = this.ChangeUser;
			clon.ValidFrom = this.ValidFrom;
			clon.ValidTo = this.ValidTo;
			clon.Exists = this.Exists;
			clon.HasError = this.HasError;
			clon.RequestName = this.RequestName;
			clon.RequestChangeDate = this.RequestChangeDate;
		}
	}
}
