/*
 * Pairs one attendee's data with flags saying what the current viewer may do with the attendee and
 * its expenses. Setters follow the BaseDTO pattern: they store only when the value differs, then
 * raise PropertyChanged with the property's name as a literal. For the reference-typed properties
 * (expense list, event, note), that test is by reference, so edits made inside an already-assigned
 * object raise nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using dalnetix.Transport.Shared;

namespace dalnetix.Transport.EventManagement
{
    public class AttendeeWithRightsDTO : BaseDTO
    {
        #region Private members

        /// <summary>
        /// Backs the CanEdit property despite its name.
        /// </summary>
        private bool _editable;
        private bool _canEditExpense;
        private bool _canAddExpense;

        private List<AttendeeExpenseDTO> _expenses;
        private string _eventName;
        /// <summary>
        /// Holds the EventDTO exposed as Event, not a Guid, despite its name.
        /// </summary>
        private EventDTO _eventId;
        private Guid _personId;
        private string _personSortName;
        private string _stateName;
        private Guid _stateId;
        private decimal _plannedPrice;
        private XDocument _note;
        private string _ownerName;
        private Guid _ownerId;

        #endregion

        #region Xml serializeable properties

        public bool CanEdit
        {
            get { return _editable; }
            set
            {
                if (_editable == value) return;
                _editable = value;
                RaisePropertyChanged("CanEdit");
            }
        }

        public bool CanEditExpense
        {
            get { return _canEditExpense; }
            set
            {
                if (_canEditExpense == value) return;
                _canEditExpense = value;
                RaisePropertyChanged("CanEditExpense");
            }
        }

        public bool CanAddExpense
        {
            get { return _canAddExpense; }
            set
            {
                if (_canAddExpense == value) return;
                _canAddExpense = value;
                RaisePropertyChanged("CanAddExpense");
            }
        }

        /// <summary>
        /// Adding to or removing from the current list raises nothing; only assigning a different
        /// list instance does, even one with the same items.
        /// </summary>
        public List<AttendeeExpenseDTO> Expenses
        {
            get { return _expenses; }
            set
            {
                if (_expenses == value) return;
                _expenses = value;
                RaisePropertyChanged("Expenses");
            }
        }

        public string EventName
        {
            get { return _eventName; }
            set
            {
                if (_eventName == value) return;
                _eventName = value;
                RaisePropertyChanged("EventName");
            }
        }

        /// <summary>
        /// EventDTO does not redefine ==, so two EventDTO objects with the same Id still count as
        /// different and raise Event.
        /// </summary>
        public EventDTO Event
        {
            get { return _eventId; }
            set
            {
                if (_eventId == value) return;
                _eventId = value;
                RaisePropertyChanged("Event");
            }
        }

        public Guid PersonId
        {
            get { return _personId; }
            set
            {
                if (_personId == value) return;
                _personId = value;
                RaisePropertyChanged("PersonId");
            }
        }

        public string PersonSortName
        {
            get { return _personSortName; }
            set
            {
                if (_personSortName == value) return;
                _personSortName = value;
                RaisePropertyChanged("PersonSortName");
            }
        }

        /// <summary>
        /// StateName and StateId are set independently, and the setters do not check that they
        /// describe the same state.
        /// </summary>
        public string StateName
        {
            get { return _stateName; }
            set
            {
                if (_stateName == value) return;
                _stateName = value;
                RaisePropertyChanged("StateName");
            }
        }

        public Guid StateId
        {
            get { return _stateId; }
            set
            {
                if (_stateId == value) return;
                _stateId = value;
                RaisePropertyChanged("StateId");
            }
        }

        /// <summary>
        /// Kept apart from the PlannedPrice of the referenced EventDTO; nothing here links or sums
        /// the two.
        /// </summary>
        public decimal PlannedPrice
        {
            get { return _plannedPrice; }
            set
            {
                if (_plannedPrice == value) return;
                _plannedPrice = value;
                RaisePropertyChanged("PlannedPrice");
            }
        }

        /// <summary>
        /// XDocument has no value equality, so a new document with identical XML still raises Note,
        /// while editing the stored document in place does not.
        /// </summary>
        public XDocument Note
        {
            get { return _note; }
            set
            {
                if (_note == value) return;
                _note = value;
                RaisePropertyChanged("Note");
            }
        }

        public string OwnerName
        {
            get { return _ownerName; }
            set
            {
                if (_ownerName == value) return;
                _ownerName = value;
                RaisePropertyChanged("OwnerName");
            }
        }

        /// <summary>
        /// OwnerId is a non-nullable Guid, so an unset owner reads as Guid.Empty, and OwnerName is
        /// not derived from it.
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
        #endregion
    }
}
