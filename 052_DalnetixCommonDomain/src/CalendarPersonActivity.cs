using System;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// CalendarPersonActivity class
	/// </summary>
	[Serializable]
    public class CalendarPersonActivity : CalendarActivity
    {
		/// <summary>
		/// Default constructor
		/// </summary>
		public CalendarPersonActivity()
        {
            // Takes the type number from a fresh Person, so it always follows that class.
            RefObjectType =  new Person().BeTypeNumber;
        }

		/// <summary>
		/// Person
		/// </summary>
		public virtual Person Person { get; set; }

		/// <summary>
		/// Backing field so the setter can keep Relbe1Type in step.
		/// </summary>
		private Workplace m_workplace;

		/// <summary>
		/// Workplace
		/// </summary>
		public virtual Workplace Workplace
		{
			// Returns the stored workplace unchanged.
			get { return m_workplace;}
			// Setting the workplace also sets its type in Relbe1Type.
			set
			{
                // Only a non-null workplace has a type number to copy.
                if(value != null)
				{
                    // Stores the workplace's own type number.
                    Relbe1Type = value.BeTypeNumber;
				}
				else
				{
                    // Clearing the workplace clears its type.
                    Relbe1Type = null;
				}
				// Stored after the type is set, so both change together.
				m_workplace = value;
			}
		}

        /// <summary>
        /// Type of the address
        /// </summary>
        public virtual int? Relbe1Type { get; set; }
    }
}
