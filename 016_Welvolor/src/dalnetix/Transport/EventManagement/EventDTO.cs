/*
 * Describes an event for editing: permission flags, descriptive fields, four dates, state and
 * type, head count, planned price and owner. Each setter raises PropertyChanged through BaseDTO
 * when it receives a different value. The class also implements IDataErrorInfo, so a binding or
 * caller that asks property by property gets an error text only for a missing name or a missing
 * type. Every other property, and the object as a whole, reports no error.
 */
using System;
using System.ComponentModel;
using dalnetix.Transport.Shared;

namespace dalnetix.Transport.EventManagement
{
    public class EventDTO : BaseDTO, IDataErrorInfo
    {
        #region Constructor
        /// <summary>
        /// Id is set through the BaseDTO setter, which raises PropertyChanged, but no handler can
        /// be attached yet, so nothing is notified.
        /// </summary>
        public EventDTO(Guid pId)
        {
            this.Id = pId;
        }
        /// <summary>
        /// Leaves every field at its default: false flags, null strings, DateTime.MinValue dates
        /// and Guid.Empty ids, so a fresh instance fails both the Name and TypeId checks.
        /// </summary>
        public EventDTO()
        {

        }
        #endregion

        #region Private members

        /// <summary>
        /// Backs the nullable CanEdit property as a plain bool.
        /// </summary>
        private bool _canEdit;
        private bool _canView;
        private bool _canEditRequests;
        private bool _canAddRequest;

        private string _name;
        private string _description;
        private DateTime _dateStart;
        private DateTime _dateEnd;
        private DateTime _dateClose;
        private DateTime _dateWarn;
        private string _stateName;
        private Guid _stateId;
        private string _typeName;
        private Guid _typeId;
        private string _location;
        private int _headCount;
        private decimal _plannedPrice;
        private Guid _ownerId;
        private bool _isSaved;
        #endregion

        #region Xml serializable properties
        /// <summary>
        /// Exposes a bool field as bool?; the getter never yields null, and assigning null stores
        /// false.
        /// </summary>
        public bool? CanEdit
        {
            get { return _canEdit; }
            set
            {
                if (_canEdit == value) return;
                _canEdit = (value == true);
                RaisePropertyChanged("CanEdit");
            }
        }

        public bool CanView
        {
            get { return _canView; }
            set
            {
                if (_canView == value) return;
                _canView = value;
                RaisePropertyChanged("CanView");
            }
        }

        public bool CanEditRequests
        {
            get { return _canEditRequests; }
            set
            {
                if (_canEditRequests == value) return;
                _canEditRequests = value;
                RaisePropertyChanged("CanEditRequests");
            }
        }

        public bool CanAddRequest
        {
            get { return _canAddRequest; }
            set
            {
                if (_canAddRequest == value) return;
                _canAddRequest = value;
                RaisePropertyChanged("CanAddRequest");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value) return;
                _name = value;
                RaisePropertyChanged("Name");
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

        /// <summary>
        /// The four dates are stored independently, and the indexer checks none of them, so no
        /// ordering such as start before end is enforced here.
        /// </summary>
        public DateTime DateStart
        {
            get { return _dateStart; }
            set
            {
                if (_dateStart == value) return;
                _dateStart = value;
                RaisePropertyChanged("DateStart");
            }
        }

        public DateTime DateEnd
        {
            get { return _dateEnd; }
            set
            {
                if (_dateEnd == value) return;
                _dateEnd = value;
                RaisePropertyChanged("DateEnd");
            }
        }

        public DateTime DateClose
        {
            get { return _dateClose; }
            set
            {
                if (_dateClose == value) return;
                _dateClose = value;
                RaisePropertyChanged("DateClose");
            }
        }

        public DateTime DateWarn
        {
            get { return _dateWarn; }
            set
            {
                if (_dateWarn == value) return;
                _dateWarn = value;
                RaisePropertyChanged("DateWarn");
            }
        }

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

        /// <summary>
        /// StateId and TypeId are plain Guids; only TypeId is required by the indexer, so
        /// Guid.Empty is accepted for StateId.
        /// </summary>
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

        public string TypeName
        {
            get { return _typeName; }
            set
            {
                if (_typeName == value) return;
                _typeName = value;
                RaisePropertyChanged("TypeName");
            }
        }

        public Guid TypeId
        {
            get { return _typeId; }
            set
            {
                if (_typeId == value) return;
                _typeId = value;
                RaisePropertyChanged("TypeId");
            }
        }

        public string Location
        {
            get { return _location; }
            set
            {
                if (_location == value) return;
                _location = value;
                RaisePropertyChanged("Location");
            }
        }

        /// <summary>
        /// HeadCount accepts any int, including zero and negatives.
        /// </summary>
        public int HeadCount
        {
            get { return _headCount; }
            set
            {
                if (_headCount == value) return;
                _headCount = value;
                RaisePropertyChanged("HeadCount");
            }
        }

        /// <summary>
        /// PlannedPrice is a decimal compared by value, so 100 and 100.00 count as equal and do not
        /// raise the event.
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

        #region Implementacija IDataErrorInfo interfejsa
        /// <summary>
        /// Only Name and TypeId are validated; any other column name falls through to null, which
        /// IDataErrorInfo treats as valid. For example, with Name = "" and TypeId = Guid.Empty,
        /// this["Name"] returns the name message and this["TypeId"] returns the type message. Once
        /// both are set, both return null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Name":
                        // IsNullOrEmpty accepts whitespace, so a name of a single space passes.
                        if (String.IsNullOrEmpty(this.Name))
                            return "Event name is required!";
                        break;
                    case "TypeId":
                        if (this.TypeId == Guid.Empty)
                            return "Event type is required!";
                        break;
                }
                return null;
            }
        }

        /// <summary>
        /// Always null, so no object-level error is ever reported and all validation runs through
        /// the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }
        #endregion

        /// <summary>
        /// IsSaved sits outside the serializable region but follows the same compare, store and
        /// raise pattern.
        /// </summary>
        public bool IsSaved
        {
            get { return _isSaved; }
            set
            {
                if (_isSaved == value) return;
                _isSaved = value;
                RaisePropertyChanged("IsSaved");
            }
        }
    }
}
