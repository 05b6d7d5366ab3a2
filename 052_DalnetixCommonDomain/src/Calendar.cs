using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Calendar class
    /// </summary>
	[Serializable]
    public class Calendar : BaseObject
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public Calendar()
            :base()
        {
            // Stamps the Calendar type number; holiday and vacation flags are ints, not bools.
            BeTypeNumber = (int) BeTypes.Calendar;
        }

		/// <summary>
		/// Date
		/// </summary>
        public virtual DateTime Date { get; set; }

		/// <summary>
		/// Caption	(short text)
		/// </summary>
        public virtual string Caption { get; set; }

		/// <summary>
		/// Is the date holiday
		/// $(ENUM:BooleanEnum)
		/// </summary>
        public virtual int IsHoliday { get; set; }

		/// <summary>
		/// Is the date vacation
		/// $(ENUM:BooleanEnum)
		/// </summary>
        public virtual int IsVacation { get; set; }

		/// <summary>
		/// PERS_NAME
		/// </summary>
        public virtual string PersName { get; set; }

    }

}
