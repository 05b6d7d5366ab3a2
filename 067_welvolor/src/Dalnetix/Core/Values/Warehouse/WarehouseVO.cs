/*
 * Warehouse value object with a type, an owner, a status and a closing date, plus a mapper between
 * WarehouseStatus and its upper-case text form. IsClosed comes from Status alone, not from
 * ClosedDate, which defaults to DateTime.MinValue.
 */
using System;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Warehouse
{
    [Serializable()]
    public class WarehouseVO:BaseVO
    {
        public override string SyncName
        {
            get { return "Warehouse"; }
        }

        public WarehouseVO() { }
        public WarehouseVO(Guid pId) : base(pId) { }


        public WarehouseTypeVO Type { get; set; }
        public UserVO Owner { get; set; }

        private DateTime _closedDate = DateTime.MinValue;
        public DateTime ClosedDate
        {
            get { return _closedDate; }
            set { _closedDate = value; }
        }

        private WarehouseStatus _status;
        public WarehouseStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public bool IsClosed
        {
            get { return Status == WarehouseStatus.Closed; }
        }
        /// <summary>
        /// Active is a separate flag with no link to Status.
        /// </summary>
        public bool Active { get; set; }
	}

    public static class WarehouseStatusMapper
    {
        /// <summary>
        /// Maps each of the five named statuses to its text. Any other value, such as an undefined
        /// cast integer, throws ArgumentException.
        /// </summary>
        public static string ToString(WarehouseStatus val)
        {
            switch (val)
            {
                case WarehouseStatus.New: return "NEW";
                case WarehouseStatus.Open: return "OPEN";
                case WarehouseStatus.BeforeReview: return "BEFOREREVIEW";
                case WarehouseStatus.InReview: return "INREVIEW";
                case WarehouseStatus.Closed: return "CLOSED";
                default: throw new ArgumentException();
            }
        }

        /// <summary>
        /// Works the other way from ToString: it trims the input and compares ignoring case, so "
        /// open " gives Open. Unknown text throws ArgumentException, and a null argument fails at
        /// Trim with a NullReferenceException.
        /// </summary>
        public static WarehouseStatus ToEnum(string pVal)
        {
            string lVal = pVal.Trim();

            if (lVal.Equals("NEW", StringComparison.InvariantCultureIgnoreCase))
            {
                return WarehouseStatus.New;
            }

            if (lVal.Equals("OPEN", StringComparison.InvariantCultureIgnoreCase))
            {
                return WarehouseStatus.Open;
            }

            if (lVal.Equals("BEFOREREVIEW", StringComparison.InvariantCultureIgnoreCase))
            {
                return WarehouseStatus.BeforeReview;
            }

            if (lVal.Equals("INREVIEW", StringComparison.InvariantCultureIgnoreCase))
            {
                return WarehouseStatus.InReview;
            }

            if (lVal.Equals("CLOSED", StringComparison.InvariantCultureIgnoreCase))
            {
                return WarehouseStatus.Closed;
            }

            throw new ArgumentException();
        }
    }
}
