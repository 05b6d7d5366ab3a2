using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;


namespace Dalnetix.Common.Domain
{
	/// <summary>
	///   PersonActivity is table for eriditp entities specify relation between activity and person;
	///   PersonActivity inherited from the 'Activity' type.
	/// </summary>
	[Serializable]
	public class PersonActivity : Activity
	{
		private Workplace m_workplace;
		/// <summary>
		/// RefObjectType comes from a fresh Person, so it always matches Person's constructor
		/// number.
		/// </summary>
		public PersonActivity()
		{
            RefObjectType = new Person().BeTypeNumber;
		}

		#region Properties

		public virtual Person Person { get; set; }

		/// <summary>
		/// Setting the workplace also sets Relbe1Type to its type number, or to null on null,
		/// keeping the two in step.
		/// </summary>
		public virtual Workplace Workplace
		{
			get { return m_workplace; }
			set
			{
				if (value != null)
				    Relbe1Type = value.BeTypeNumber;
				else
				    Relbe1Type = null;
			    m_workplace = value;
			}
		}

		/// <summary>
		/// Public setter, so it can still be changed apart from Workplace.
		/// </summary>
		public virtual int? Relbe1Type { get; set; }

		#endregion
	}
}
