using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    /// <summary>
    /// Detaljan prikaz dana u kalendaru
    /// </summary>
    public class CalendarDetailDto
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public CalendarDetailDto()
        {
            // Starts with an empty list, so a period with no days gives an empty Days rather than
            // null.
            Days = new List<CalendarDayDetailDto>();
        }
        /// <summary>
        /// Dani u kalendaru u trazenom period
        /// </summary>
        public virtual IList<CalendarDayDetailDto> Days { set; get; }
    }

    /// <summary>
    /// Sadrzaj dana u kalendaru
    /// </summary>
    public class CalendarDayDetailDto
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public CalendarDayDetailDto()
        {
            // Starts with an empty list, so a day with no details can be iterated without a null
            // check.
            Details = new List<KeyTypedValueDto>();
        }
        /// <summary>
        /// Datum
        /// </summary>
        public virtual DateTime Date { set; get; }

        /// <summary>
        /// Detalji koji  moze da sadrzi liste
        /// - incidents: lista Id_vezaincidenta
        /// </summary>
        public virtual IList<KeyTypedValueDto> Details { set; get; }        
    }
}
