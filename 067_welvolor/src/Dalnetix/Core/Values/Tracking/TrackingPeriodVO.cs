/*
 * Named tracking period wrapping a PeriodVO, with warning and closing dates. DateStart and DateEnd
 * read the wrapped period's bounds and fall back to DateTime.MinValue and MaxValue when it is
 * missing. PeriodSortComparer orders by DateStart, so it puts periods without a PeriodVO first.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using System.Collections;



namespace dalnetix.Core.Values.Tracking
{
    public class TrackingPeriodVO : BaseVO
    {
        public class PeriodSortComparer : IComparer<TrackingPeriodVO>
        {
            public int Compare(TrackingPeriodVO a1, TrackingPeriodVO a2)
            {
                return a1.DateStart.CompareTo(a2.DateStart);
            }
        }

        public TrackingPeriodVO()
        {
            Id = new Guid();
        }

        public TrackingPeriodVO(Guid pId) { Id = pId; }

        public string Title { get; set; }
        public PeriodVO Period { get; set; }

        /// <summary>
        /// The warning and closing dates are stored apart from Period and are not checked against
        /// its bounds.
        /// </summary>
        public DateTime DateWarn { get; set; }
        public DateTime DateClose { get; set; }

        public DateTime DateStart
        {
            get
            {
                if (Period == null)
                    return DateTime.MinValue;

                return Period.DateFrom;
            }
        }

        public DateTime DateEnd
        {
            get
            {
                if (Period == null)
                    return DateTime.MaxValue;

                return Period.DateTo;
            }
        }
    }
}
