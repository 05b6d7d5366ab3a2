/*
 * Carries extra person attributes as plain properties over private fields, with no logic of their
 * own: two dates, two strings and three integer scores.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class PersonInfoVO : BaseVO
	{
		/// <summary>
		/// The defaults are DateTime.MinValue, empty strings and zero rather than null. These types
		/// cannot be null, so callers must compare against these values to tell whether a field was
		/// set.
		/// </summary>
		private DateTime _birthDate = DateTime.MinValue;
		private DateTime _practiceStartDate = DateTime.MinValue;
		private string _university = "";
		private string _gender = "";
		private int _prescrPotential = 0;
		private int _contactStrength = 0;
		private int _contactStrengthWp = 0;

		public PersonInfoVO() : base()
		{
		}

		public PersonInfoVO(Guid pId)
		{
			Id = pId;
		}

		public DateTime BirthDate
		{
			get { return _birthDate; }
			set { _birthDate = value; }
		}

		public DateTime PracticeStartDate
		{
			get { return _practiceStartDate; }
			set { _practiceStartDate = value; }
		}

		public string University
		{
			get { return _university; }
			set { _university = value; }
		}

		public string Gender
		{
			get { return _gender; }
			set { _gender = value; }
		}

		public int PrescriptionPotential
		{
			get { return _prescrPotential; }
			set { _prescrPotential = value; }
		}

		public int ContactStrength
		{
			get { return _contactStrength; }
			set { _contactStrength = value; }
		}

		public int ContactStrengthOnWorkPlace
		{
			get { return _contactStrengthWp; }
			set { _contactStrengthWp = value; }
		}
	}
} /*end namespace*/
