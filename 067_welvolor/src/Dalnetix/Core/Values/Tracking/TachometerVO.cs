/*
 * Odometer reading kept in the generic ExtraDataVO slots under its own key: the check date is
 * stored as text in IdNo1 and the kilometer count as text in Data.
 */
using System;
using System.Globalization;

using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Tracking
{
    /// <summary>
    /// This is data object from ExtraDataVO abstraction
    /// </summary>
    public class TachometerVO : ExtraDataVO
    {
        private const string DATE_FORMAT = "yyyy-MM-dd HH:mm";
        private const string KEY = "TACHOMETER";

        
        public TachometerVO()
        {
            Key = TachometerVO.KEY;
        }

        public TachometerVO(Guid id)
            : base(id)
        {
            Key = TachometerVO.KEY;
        }

        /// <summary>
        /// Fills this instance from existing data through its Clone, and Key is not assigned here.
        /// </summary>
        public TachometerVO(ExtraDataVO data)
        {
            data.Clone(this);
        }

        public DateTime CheckDate
        {
            get
            {
                try
                {
                    // Text that does not match the minute-precision invariant format, null
                    // included, lands in the catch and reads back as DateTime.MinValue.
                    return DateTime.ParseExact(IdNo1, DATE_FORMAT, CultureInfo.InvariantCulture);
                }
                catch
                {

                    return DateTime.MinValue;
                }
            }
            set
            {
                // Seconds and fractions are dropped, so a value that is set may not read back
                // equal.
                IdNo1 = value.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
            }
        }

        public int Kilometers
        {
            get
            {
                try
                {
                    // A null Data gives 0 from Convert, and non-numeric or out-of-range text gives
                    // -1.
                    return Convert.ToInt32(Data);
                }
                catch { return -1; }
            }
            set
            {
                Data = value.ToString();
            }
        }

        public bool IsSameMonth(DateTime date)
        {
            if (CheckDate.Year == date.Year)
            {
                return (CheckDate.Month == date.Month);
            }

            return false;
        }

    }
}
