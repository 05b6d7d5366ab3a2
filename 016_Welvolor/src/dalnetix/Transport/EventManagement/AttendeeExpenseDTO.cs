/*
 * Holds one attendee expense as a bindable object. Each setter stores a private field and raises
 * PropertyChanged through BaseDTO, but only when the new value differs from the stored one, so
 * reassigning the same value is silent. The event name strings are written by hand and must match
 * the property names for bindings to refresh.
 */
using System;
using dalnetix.Transport.Shared;

namespace dalnetix.Transport.EventManagement
{
    public class AttendeeExpenseDTO : BaseDTO
    {
        #region Private members
        /// <summary>
        /// Names and ids come in pairs for cost center and expense type; nothing here keeps a name
        /// in step with its id.
        /// </summary>
        private string _costCenterName;
        private Guid? _costCenterId;
        private string _expenseTypeName;
        private Guid? _expenseTypeId;
        /// <summary>
        /// EventId is a plain Guid rather than a reference to an event object.
        /// </summary>
        private Guid _eventId;
        private decimal _price;
        private DateTime _date;
        private string _description;
        private int _sorder;
        private string _currency;
        private Guid _ownerId;
        private Guid _targetId;
        #endregion


        #region Xml serializable properties
        public string CostCenterName
        {
            get { return _costCenterName; }
            set
            {
                if (_costCenterName == value) return;
                _costCenterName = value;
                RaisePropertyChanged("CostCenterName");
            }
        }

        /// <summary>
        /// Lifted == on Guid? treats null as equal to null and unequal to any Guid, including
        /// Guid.Empty, so changing null to Guid.Empty raises the event.
        /// </summary>
        public Guid? CostCenterId
        {
            get { return _costCenterId; }
            set
            {
                if (_costCenterId == value) return;
                _costCenterId = value;
                RaisePropertyChanged("CostCenterId");
            }
        }

        public string ExpenseTypeName
        {
            get { return _expenseTypeName; }
            set
            {
                if (_expenseTypeName == value) return;
                _expenseTypeName = value;
                RaisePropertyChanged("ExpenseTypeName");
            }
        }

        public Guid? ExpenseTypeId
        {
            get { return _expenseTypeId; }
            set
            {
                if (_expenseTypeId == value) return;
                _expenseTypeId = value;
                RaisePropertyChanged("ExpenseTypeId");
            }
        }

        public Guid EventId
        {
            get { return _eventId; }
            set
            {
                if (_eventId == value) return;
                _eventId = value;
                RaisePropertyChanged("EventId");
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so setting 10.00 over 10.0 neither changes the field nor
        /// notifies.
        /// </summary>
        public decimal Price
        {
            get { return _price; }
            set
            {
                if (_price == value) return;
                _price = value;
                RaisePropertyChanged("Price");
            }
        }

        /// <summary>
        /// DateTime == compares ticks only, so a value that differs solely in Kind is ignored and
        /// the old Kind is kept.
        /// </summary>
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date == value) return;
                _date = value;
                RaisePropertyChanged("Date");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description == value) return;
                _description = value;
                RaisePropertyChanged("Description");
            }
        }

        public int Sorder
        {
            get { return _sorder; }
            set
            {
                if (_sorder == value) return;
                _sorder = value;
                RaisePropertyChanged("Sorder");
            }
        }

        /// <summary>
        /// String == is ordinal and case-sensitive, so changing "eur" to "EUR" raises the event,
        /// and null and "" count as different values.
        /// </summary>
        public string Currency
        {
            get { return _currency; }
            set
            {
                if (_currency == value) return;
                _currency = value;
                RaisePropertyChanged("Currency");
            }
        }

        /// <summary>
        /// OwnerId and TargetId are not nullable, so an unset value reads as Guid.Empty.
        /// </summary>
        public Guid OwnerId
        {
            get { return _ownerId; }
            set
            {
                if (_ownerId == value) return;
                _ownerId = value;
                RaisePropertyChanged("OwnerId");
            }
        }

        public Guid TargetId
        {
            get { return _targetId; }
            set
            {
                if (_targetId == value) return;
                _targetId = value;
                RaisePropertyChanged("TargetId");
            }
        }
        #endregion   
    }
}
