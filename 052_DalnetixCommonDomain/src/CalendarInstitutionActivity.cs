using System;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// CalendarInstitutionActivity class
	/// </summary>
	[Serializable]
    public class CalendarInstitutionActivity : CalendarActivity
    {


		/// <summary>
		/// Default constructor
		/// </summary>
		public CalendarInstitutionActivity()
        {
            // Marks the referenced object as an institution.
            RefObjectType = (int)BeTypes.Institution;
        }

		/// <summary>
		/// Institution
		/// </summary>
		public virtual Institution Institution { get; set; }

        /// <summary>
        /// Backing field so the setter can keep Relbe1Type in step.
        /// </summary>
        private Address m_address;
		/// <summary>
		/// Address
		/// </summary>
		public virtual Address Address
        {
            // Returns the stored address unchanged.
            get
            {
                return m_address;
            }
            // Setting the address also sets its type in Relbe1Type.
            set
            {
                // Null address clears the type to null; otherwise it takes the address's
                // BeTypeNumber.
                Relbe1Type = value == null ? null : value.BeTypeNumber;
                // Stored after the type is set, so both change together.
                m_address = value;
            }
        }

        /// <summary>
        /// Type of the address
        /// </summary>
        public virtual int? Relbe1Type { get; set; }

    }
}
