/*
 * Carries one user profile value, together with the profile it belongs to and display flags, as a
 * bindable object. Each setter follows the BaseDTO pattern of storing and raising PropertyChanged
 * only when the value actually changes. The value can be tied to an owner, an event or an event
 * attendee through three optional ids. The inherited Id exists alongside a separate ValueId.
 */
using System;

namespace dalnetix.Transport.Shared
{
    public class UserProfileValueDTO : BaseDTO
    {
        #region Private members
        private Guid _valueId;
        private bool _canWrite;
        private bool _showHistory;
        private bool _showNote;
        private string _value;
        private string _defaultValue;
        private Guid? _ownerId;
        private Guid? _eventId;
        private Guid? _eventAttendeeId;
        private string _note;
        
        private string _profileTypeKey;
        private string _profileName;
        private Guid _profileId;
        private string _profileDescription;
        private string _groupName;
  
        #endregion

        #region Xml serializable properties
        /// <summary>
        /// ValueId is its own Guid, set independently of the inherited Id, and nothing here keeps
        /// the two equal.
        /// </summary>
        public Guid ValueId
        {
            get { return _valueId; }
            set
            {
                if (_valueId == value) return;
                _valueId = value;
                RaisePropertyChanged("ValueId");
            }
        }

        /// <summary>
        /// The Value setter does not consult CanWrite; the flag is only stored and announced like
        /// the others.
        /// </summary>
        public bool CanWrite
        {
            get { return _canWrite; }
            set
            {
                if (_canWrite == value) return;
                _canWrite = value;
                RaisePropertyChanged("CanWrite");
            }
        }
 
        /// <summary>
        /// ShowHistory and ShowNote only store flags; setting ShowNote to false leaves Note
        /// untouched.
        /// </summary>
        public bool ShowHistory
        {
            get { return _showHistory; }
            set
            {
                if (_showHistory == value) return;
                _showHistory = value;
                RaisePropertyChanged("ShowHistory");
            }
        }
 
        public bool ShowNote
        {
            get { return _showNote; }
            set
            {
                if (_showNote == value) return;
                _showNote = value;
                RaisePropertyChanged("ShowNote");
            }
        }

        /// <summary>
        /// Value and DefaultValue are plain strings; nothing here parses them or copies the default
        /// into Value when Value is null.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                // The comparison is ordinal, so going from null to "" raises the event, and so
                // does a change in letter case only.
                if (_value == value) return;
                _value = value;
                RaisePropertyChanged("Value");
            }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                if (_defaultValue == value) return;
                _defaultValue = value;
                RaisePropertyChanged("DefaultValue");
            }
        }
        
        /// <summary>
        /// The three context ids are nullable, and null means not set. Null is distinct from
        /// Guid.Empty, so assigning Guid.Empty over null raises the event.
        /// </summary>
        public Guid? OwnerId
        {
            get { return _ownerId; }
            set
            {
                if (_ownerId == value) return;
                _ownerId = value;
                RaisePropertyChanged("OwnerId");
            }
        }
        
        public Guid? EventId
        {
            get { return _eventId; }
            set
            {
                if (_eventId == value) return;
                _eventId = value;
                RaisePropertyChanged("EventId");
            }
        }
        
        public Guid? EventAttendeeId
        {
            get { return _eventAttendeeId; }
            set
            {
                if (_eventAttendeeId == value) return;
                _eventAttendeeId = value;
                RaisePropertyChanged("EventAttendeeId");
            }
        }

        /// <summary>
        /// Note here is a plain string, unlike the XDocument note on AttendeeWithRightsDTO.
        /// </summary>
        public string Note
        {
            get { return _note; }
            set
            {
                if (_note == value) return;
                _note = value;
                RaisePropertyChanged("Note");
            }
        }
        
        /// <summary>
        /// ProfileTypeKey, ProfileName, ProfileDescription and GroupName describe the profile and
        /// are set independently of ProfileId.
        /// </summary>
        public string ProfileTypeKey
        {
            get { return _profileTypeKey; }
            set
            {
                if (_profileTypeKey == value) return;
                _profileTypeKey = value;
                RaisePropertyChanged("ProfileTypeKey");
            }
        }

        public string ProfileName
        {
            get { return _profileName; }
            set
            {
                if (_profileName == value) return;
                _profileName = value;
                RaisePropertyChanged("ProfileName");
            }
        }

        /// <summary>
        /// ProfileId is not nullable, so a value without a profile reads as Guid.Empty.
        /// </summary>
        public Guid ProfileId
        {
            get { return _profileId; }
            set
            {
                if (_profileId == value) return;
                _profileId = value;
                RaisePropertyChanged("ProfileId");
            }
        }

        public string ProfileDescription
        {
            get { return _profileDescription; }
            set
            {
                if (_profileDescription == value) return;
                _profileDescription = value;
                RaisePropertyChanged("ProfileDescription");
            }
        }

        public string GroupName
        {
            get { return _groupName; }
            set
            {
                if (_groupName == value) return;
                _groupName = value;
                RaisePropertyChanged("GroupName");
            }
        }

        #endregion
    }
}
