/*
 * Describes one period with start, end, warning and closing dates, a title, a sort number and a
 * status. All dates start at DateTime.MinValue and the status at NotSet until they are set. The
 * nested comparer orders periods by start date alone.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;

using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values.Finance.ExpenseDiary
{
    public class PeriodVO : BaseVO
    {
        public PeriodVO() { }
        public PeriodVO(Guid pId) { this.Id = pId; }

        #region Properties
        private PeriodStatus _status = PeriodStatus.NotSet;
        private DateTime _dateStart = DateTime.MinValue;
        private DateTime _dateEnd = DateTime.MinValue;

        private DateTime _dateWarn = DateTime.MinValue;
        private DateTime _dateClose = DateTime.MinValue;

        private string _title = "";
        /// <summary>
        /// Starts at 1, not 0, and the comparer below does not use it.
        /// </summary>
        private int _sortNo = 1;
        
        /// <summary>
        /// Returns Title unchanged, so it is empty for a new period.
        /// </summary>
        public string DisplayName
        {
            get { return Title; }
        }

        public DateTime DateStart
        {
            get { return _dateStart; }
            set { _dateStart = value; }
        }

        public DateTime DateEnd
        {
            get { return _dateEnd; }
            set { _dateEnd = value; }
        }

        public DateTime DateWarn
        {
            get { return _dateWarn; }
            set { _dateWarn = value; }
        }

        public DateTime DateClose
        {
            get { return _dateClose; }
            set { _dateClose = value; }
        }

        public PeriodStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }
        
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public int SortNo
        {
            get { return _sortNo; }
            set { _sortNo = value; }
        }
        #endregion
        
        #region "Sort Compare Class"
        public class PeriodSortComparer : IComparer
        {
            #region IComparer Members

            /// <summary>
            /// Both arguments are cast to PeriodVO, so other types throw InvalidCastException. The
            /// order is ascending by DateStart, so the earlier start compares as negative; two
            /// periods with the same start compare as 0 whatever their SortNo.
            /// </summary>
            public int Compare(Object o1, Object o2)
            {
                PeriodVO host1 = (PeriodVO)o1;
                PeriodVO host2 = (PeriodVO)o2;
                return host1.DateStart.CompareTo(host2.DateStart);
            }

            #endregion
        }
        #endregion
        
        #region Period Status
        /// <summary>
        /// Stored as a byte, and NotSet is 0, which makes it the default value of the type.
        /// </summary>
        public enum PeriodStatus : byte
        {
            NotSet= 0,
            Open = 1,
            Closed = 2
        }
        #endregion
    }
}
