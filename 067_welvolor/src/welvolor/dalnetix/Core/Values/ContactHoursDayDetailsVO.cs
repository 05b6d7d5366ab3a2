/*
 * Holds one day's contact-hours slot (day number, from and to times, primary flag, sequence and
 * owner) and supplies a non-generic comparer that orders such slots.
 * ContactHoursDayDetailsComparator sorts first by DayNo and then by TimeFrom, placing slots with
 * no start time after those that have one on the same day.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using TelsaVio.Core.Values;


namespace welvolor.dalnetix.Core.Values
{
    public class ContactHoursDayDetailsVO : BaseVO
    {
        public override string SyncName => "ContactHours";

        /// <summary>
        /// DayNo starts at 1 and both times start at DateTime.MinValue, which the comparer reads as
        /// no time set.
        /// </summary>
        private int _dayNo = 1;
        private DateTime _timeFrom = DateTime.MinValue;
        private DateTime _timeTo = DateTime.MinValue;
        private IValueObject _owner;
        private bool _primary;
        private int _seq;

        public ContactHoursDayDetailsVO()
            : base()
        {
        }

        public ContactHoursDayDetailsVO(Guid pId)
        {
            Id = pId;
        }

        public int DayNo
        {
            get { return _dayNo; }
            set { _dayNo = value; }
        }

        public DateTime TimeFrom
        {
            get { return _timeFrom; }
            set { _timeFrom = value; }
        }

        public DateTime TimeTo
        {
            get { return _timeTo; }
            set { _timeTo = value; }
        }

        public bool IsPrimary
        {
            get { return _primary; }
            set { _primary = value; }
        }

        /// <summary>
        /// Owner is left out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public IValueObject Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public int Seq
        {
            get { return _seq; }
            set { _seq = value; }
        }
    }

    /// <summary>
    /// Non-generic IComparer, usable with Array.Sort on object arrays or ArrayList.Sort.
    /// </summary>
    public class ContactHoursDayDetailsComparator : IComparer
    {
        public int Compare(object x, object y)
        {
            if (x is ContactHoursDayDetailsVO && y is ContactHoursDayDetailsVO)
            {
                var sx = x as ContactHoursDayDetailsVO;
                var sy = y as ContactHoursDayDetailsVO;

                int dayNoCompare = CompareDay(sx, sy);

                if (dayNoCompare != 0)
                {
                    return dayNoCompare;
                }

                // A MinValue TimeFrom is swapped for MaxValue so unset slots sort last within a
                // day; a 09:00 slot against an unset one compares 09:00 with MaxValue and gives
                // -1.
                var sxtf = sx.TimeFrom == DateTime.MinValue ? DateTime.MaxValue : sx.TimeFrom;
                var sytf = sy.TimeFrom == DateTime.MinValue ? DateTime.MaxValue : sy.TimeFrom;
                return DateTime.Compare(sxtf, sytf);
            }

            // Anything other than two ContactHoursDayDetailsVO instances, including null, throws
            // ArgumentException.
            throw new ArgumentException();
        }

        /// <summary>
        /// Returns -1, 0 or 1 from DayNo alone; the time comparison runs only on 0.
        /// </summary>
        private int CompareDay(ContactHoursDayDetailsVO x, ContactHoursDayDetailsVO y)
        {
            if (x.DayNo > y.DayNo)
            {
                return 1;
            }
            else if (x.DayNo < y.DayNo)
            {
                return -1;
            }

            return 0;
        }
    }
}
