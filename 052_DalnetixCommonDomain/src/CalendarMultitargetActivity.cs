using System;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// CalendarMultitargetActivity class
	/// </summary>
	[Serializable]
    public class CalendarMultitargetActivity : CalendarActivity
    {
        /// <summary>
        /// Type of the address
        /// </summary>
        public virtual int? Relbe1Type { get; set; }
    }
}
