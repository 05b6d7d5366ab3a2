/*
 * Describes one week of a year together with its month, cycle and quarter, its From and To dates,
 * and whether it appears in sales data. YearWeek packs year and week into a single number and
 * unpacks it again. Clone copies every week field into a new instance.
 */
using System;
using TelsaVio.Core.Values;
using System.Xml.Serialization;

namespace TelsaVio.Core.Values
{
	/// <summary>
	/// Summary description for WeekVO.
	/// </summary>
	public class WeekVO : BaseVO
	{
        #region Constructors, Destructor
        public WeekVO()
		{
		}

		public WeekVO(Guid pId)
		{
			this.Id=pId;
		}
        public WeekVO(ushort year)
        {
            _year = year;
        }

        public WeekVO(ushort year, byte month)
            : this(year)
        {
            _month = month;
        }
        #endregion

		#region Class Members
		private ushort _year;
		private byte _week;
        private byte _month;
        private byte _cycle;
        private byte _quarter;
        private DateTime _from = DateTime.MinValue;
        private DateTime _to = DateTime.MinValue;
        private bool _isInSalesData;
		#endregion

		#region Properties
		
		public ushort Year
		{
			get{return this._year;}
			set{this._year=value;}
		}
		
		public byte Week
		{
			get{return this._week;}
			set{this._week=value;}
		}

        public byte Month
        {
            get{return this._month;}
            set{this._month=value;}
        }
        
        public byte Cycle
        {
            get{return this._cycle;}
            set{this._cycle=value;}
        }

        public byte Quarter
        {
            get { return this._quarter; }
            set { this._quarter = value; }
        }


		/// <summary>
		/// No zero padding is applied: week 7 of year 12 shows as "7/12".
		/// </summary>
		public override string DisplayName
		{
			get
			{
				return this._week.ToString()+"/"+this._year.ToString();
			}
		}

		public DateTime From
		{
			get{return this._from;}
			set{this._from = value;}
		}

		public DateTime To
		{
			get{return this._to;}
			set{this._to = value;}
		}

        /// <summary>
        /// Packs as Year * 100 + Week, so year 12 week 5 gives 1205, and the setter splits 1205
        /// back by integer division and remainder. Week must stay below 100 to round-trip. A value
        /// whose quotient by 100 exceeds 65535 makes Convert.ToUInt16 throw OverflowException.
        /// </summary>
        public uint YearWeek
        {
            get
            {
                // The 100u literal makes the arithmetic unsigned 32-bit, so the ushort year widens
                // to uint before the multiplication.
                return this._year * 100u + this._week;
            }
            set
            {
                this._year = Convert.ToUInt16(value / 100);
                this._week = Convert.ToByte(value % 100);
            }
        }

        public bool IsInSalesData
        {
            get { return this._isInSalesData; }
            set { this._isInSalesData = value; }
        }

        /// <summary>
        /// Builds the copy with an object initializer through the public setters. All copied fields
        /// are value types, so the copy shares no state with this instance.
        /// </summary>
        public WeekVO Clone()
        {
            return new WeekVO()
                { Year = this.Year, 
                Week = this.Week, 
                Cycle = this.Cycle, 
                Month = this.Month, 
                Quarter = this.Quarter, 
                From = this.From, 
                To = this.To, 
                IsInSalesData = this.IsInSalesData
                };

        }
        #endregion
    }
}
