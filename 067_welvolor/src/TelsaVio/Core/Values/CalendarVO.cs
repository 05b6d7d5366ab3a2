/*
 * Holds one calendar entry: an optional date, a caption, holiday and vacation flags and a person
 * name. Two nested non-generic comparers order entries by date or by person name for
 * IComparer-based sorts such as ArrayList.Sort.
 */
using System;
using System.Collections;

namespace TelsaVio.Core.Values
{
	public class CalendarVO : BaseVO
	{
		private DateTime? _date = null;
		private String _caption = String.Empty;
		private bool? _isHoliday = null;
		private bool? _isVacation = null;
		private String _personName;

		//empty constructor for XMLSerializer
		public CalendarVO()
		{
		}

		public CalendarVO(Guid pId)
		{
			this.Id = pId;
		}

		public DateTime? Date
		{
			get { return this._date; }
			set { this._date = value; }
		}

		public String Caption
		{
			get { return this._caption; }
			set { this._caption = value; }
		}

		public bool? IsHoliday
		{
			get { return this._isHoliday; }
			set { this._isHoliday = value; }
		}

		public bool? IsVacation
		{
			get { return this._isVacation; }
			set { this._isVacation = value; }
		}

		public String PersonName
		{
			get { return this._personName; }
			set { this._personName = value; }
		}

		public class CalendarDateSortComparer : IComparer
		{
			public CalendarDateSortComparer()
			{
			}

			public int Compare(object o1, object o2)
			{
				// Both casts throw InvalidCastException if either argument is not a CalendarVO.
				CalendarVO v1 = (CalendarVO)o1;
				CalendarVO v2 = (CalendarVO)o2;

				// A null Date is written back onto the entry itself as DateTime.MinValue, so
				// sorting changes the data: afterwards such entries report MinValue instead of
				// null, and they sort first.
				if (v1.Date == null)
				{
					v1.Date = DateTime.MinValue;
				}
				if (v2.Date == null)
				{
					v2.Date = DateTime.MinValue;
				}

				return v1.Date.Value.CompareTo(v2.Date.Value);
			}
		}

		public class CalendarPersonNameSortComparer : IComparer
		{
			public CalendarPersonNameSortComparer()
			{
			}

			public int Compare(object o1, object o2)
			{
				CalendarVO v1 = (CalendarVO)o1;
				CalendarVO v2 = (CalendarVO)o2;

				// String.CompareTo is culture-sensitive; PersonName starts null, so a null on v1
				// throws NullReferenceException, while a null on v2 alone returns a positive
				// result and puts v2 first.
				return (v1.PersonName.CompareTo(v2.PersonName));
			}
		}
	}
}
