namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    /// <summary>
    /// DateRangeDetailDto model which contains detailed info about a date range.
    /// </summary>
    public class DateRangeDetailDto
    {
        /// <summary>
        /// Gets or sets the number of working days.
        /// </summary>
        public virtual int NoOfWorkingDays { get; set; }

        /// <summary>
        /// Gets or sets the number of days.
        /// </summary>
        public virtual int Days { get; set; }

        /// <summary>
        /// Gets or sets the number of holidays.
        /// </summary>
        public virtual int Holidays { get; set; }

        /// <summary>
        /// Gets or sets the number of full day off.
        /// </summary>
        public virtual int FullDayOff { get; set; }
    }
}
