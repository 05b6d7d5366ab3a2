/*
 * Represents one target attached to a diary entry. A target can point at any other value object
 * and also carries a name, a running number and two identifier strings. Setting ReferencedObject
 * copies that object's DisplayName into Name, and DisplayName returns Name. As a result, the
 * target shows the referenced object's name until Name is assigned directly. Clone makes a shallow
 * copy that shares the entry and the referenced object.
 */
using System;
using System.Collections.Generic;

namespace TelsaVio.Core.Values.Finance.ExpenseDiary
{
    public class EntryTargetVO: BaseVO
    {
        private EntryVO _entry;
        private IValueObject _refObj;

        #region Helper Classes
        /// <summary>
        /// Orders targets ascending by No. A null argument throws NullReferenceException.
        /// </summary>
        public class TargetSortComparer : IComparer<EntryTargetVO>
        {
            public int Compare(EntryTargetVO o1, EntryTargetVO o2)
            {
                return o1.No.CompareTo(o2.No);

            }
        }
        #endregion

        public override String SyncName
        {
            get
            {
                return "EDEntryTarget";
            }
        }

        /// <summary>
        /// A target created without an explicit No is numbered from 1, not 0.
        /// </summary>
        private int _no = 1;
        private String _name = "";
        private String _idNo1 = "";
        private String _ico = "";

        #region Constructors and Initialization

        public EntryTargetVO()
        {
        }

        public EntryTargetVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Leaves Id unset; only the reference and, through the setter, Name are filled.
        /// </summary>
        public EntryTargetVO(IValueObject pReferencedObject)
        {
            ReferencedObject = pReferencedObject;
        }
        #endregion

        
        public override string DisplayName
        {
            get
            {
                return Name;
            }
        }

        public EntryVO DiaryEntry
        {
            get
            {
                return _entry;
            }
            set
            {
                _entry = value;
            }
        }

        public IValueObject ReferencedObject
        {
            get { return _refObj; }
            // Assigning null clears the reference but keeps the previous Name.
            set 
            { 
                _refObj = value;
                if (_refObj != null)
                {
                    _name = _refObj.DisplayName;
                }
            }
        }

        public int No
        {
            get
            {
                return _no;
            }
            set
            {
                _no = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string IdNo1
        {
            get
            {
                return _idNo1;
            }
            set
            {
                _idNo1 = value;
            }
        }

        public string Ico
        {
            get
            {
                return _ico;
            }
            set
            {
                _ico = value;
            }
        }

        /// <summary>
        /// The ReferencedObject setter first copies the referenced DisplayName into the clone's
        /// Name. The Name assignment that follows then overwrites it, so the clone keeps this
        /// target's current Name even if that name was edited. The entry and the referenced object
        /// are shared, not copied.
        /// </summary>
        public EntryTargetVO Clone()
        {
            EntryTargetVO target = new EntryTargetVO();
            target.Id = Id;
            target.DiaryEntry = DiaryEntry;
            target.ReferencedObject = ReferencedObject;
            target.No = No;
            target.Name = Name;
            target.IdNo1 = IdNo1;
            target.Ico = Ico;
            return target;
        }
    }
}
