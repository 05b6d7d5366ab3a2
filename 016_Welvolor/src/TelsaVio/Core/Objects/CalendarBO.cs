/*
 * Wraps one CalendarVO, and the row-based constructor fills it through CalendarDO. The static
 * members either ask CalendarDO for a year's holiday and vacation entries, or ask the
 * ICalendarService obtained from the service locator whether a date is a working day.
 */
using System;
using System.Collections.Generic;

using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Objects.StaticLists;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.ActivityCR.Service.Contract;

namespace TelsaVio.Core.Objects
{
    public class CalendarBO : IBusinessObject
    {
        private CalendarVO _vo;
        
        #region Constructors

        public CalendarBO() { _vo = new CalendarVO(); } // Empty constructor required for serializing

        public CalendarBO(Guid pId)  { _vo = new CalendarVO(pId); }

        public CalendarBO(CalendarVO pVO) { _vo = (pVO == null) ? new CalendarVO() : pVO; }

        /// <summary>
        /// Fills the passed pVO from the row. When pVO is null, _vo becomes a new object and
        /// populateVO fills _vo.
        /// </summary>
        public CalendarBO(CalendarVO pVO, System.Data.DataRow pDr) 
        {
            _vo = (pVO == null) ? new CalendarVO() : pVO;
            CalendarDO.Instance.populateVO(_vo, pDr);
        }
        #endregion

        #region IBusinessObject Members

        public CalendarVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// The nullable year goes unchanged to CalendarDO, which decides what a null year means.
        /// </summary>
        public static List<CalendarVO> ListHolidaysAndVacationsForYear(int? pYear)
        {
            return CalendarDO.Instance.ListHolidaysAndVacationsForYear(pYear);
        }

        /// <summary>
        /// The service is resolved by the name "CalendarService" on every call, so that
        /// registration must exist before the first use.
        /// </summary>
        public static bool IsWorkingDay(DateTime date)
        {
            ICalendarService calendarService = Locator.Get<ICalendarService>("CalendarService");
            return calendarService.IsWorkingDay(date);
        }
        #endregion
    }
}
