/*
 * Base for value objects: gives each one a Guid Id, audit fields, a validity window, an origin and
 * new, loaded and dirty flags, and defines identity as equality of non-empty Ids. Only the Id
 * setter and Clone change IsNew. An empty Id, SetDirty, or UpdateDirty set the dirty flag,
 * UpdateDirty only when MonitorDirty is on and CompareValues reports a change. Origins map to and
 * from one-letter codes. The static switches EqualsByReference and DisableStaticLists apply to
 * every instance at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace TelsaVio.Core.Values
{
    [Serializable]
    public abstract class BaseVO : IValueObject {
        /// <summary>
        /// Byte-backed; only Default, PDA and WEB have letter codes of their own in
        /// ConvertOriginToChar and convertCharToOrigin.
        /// </summary>
        public enum ObjectOrigin : byte {
            Default, // C
            PDA, // P
            WEB,
            ImportNoAssignment,
            External,
            UnknownSource, // W
            System
        }

        public static readonly string[] SearchSkippedColumns = new[]{ "user_activity_frequency", "days_from_last_visit", "last_visit_date",
            "target_owner_name"
        };

        /// <summary>
        /// A null object or a null DisplayName on either side yields 1. The object overload also
        /// yields 1 for non-BaseVO arguments, because "as" turns them into null.
        /// </summary>
        public class DisplayNameComparer : IComparer, IComparer<BaseVO>
        {
            public int Compare( BaseVO a1, BaseVO a2 )
            {
                return a1?.DisplayName != null && a2?.DisplayName != null ? a1.DisplayName.CompareTo( a2.DisplayName ) : 1;
            }

            public int Compare(object o1, object o2)
            {
                return Compare(o1 as BaseVO, o2 as BaseVO);
            }
        }


        private bool _isLoaded;
        private System.Guid _id;
        private int _beTypeNumber;
        /// <summary>
        /// Stays true until a non-empty Id is assigned or Clone copies a different value in.
        /// </summary>
        private bool _isNew = true;
        private bool _isDirty;
        private bool _monitorDirty;
        private DateTime _dateCreated = DateTime.MinValue;
        private DateTime _dateChanged = DateTime.MinValue;
        private string _userCreated = "";
        private string _userChanged = "";
        private string _flag = "A";
        /// <summary>
        /// DateTime.MinValue and DateTime.MaxValue act as open bounds in IsValidInclusive.
        /// </summary>
        private DateTime _validFrom = DateTime.MinValue;
        private DateTime _validTo = DateTime.MaxValue;
        private ObjectOrigin _origin;
        /// <summary>
        /// Fresh Guid; the object stays new and not dirty.
        /// </summary>
        protected BaseVO() {
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// Goes through the Id setter, so Guid.Empty is replaced by a fresh Guid.
        /// </summary>
        protected BaseVO(Guid pId) {
            Id = pId;
        }

        [DataMember]
        public virtual Guid Id {
            get {
                return _id;
            }
            set {
                // An empty Guid is replaced by a new Guid, and the object is marked new and dirty.
                // Any other Id is stored and marks the object not new, leaving the dirty flag as
                // it was.
                if (value.Equals(null) || value.Equals(Guid.Empty) || value.Equals(DBNull.Value)) {
                    _id = Guid.NewGuid();
                    _isNew = true;
                    _isDirty = true;
                } else {
                    _id = value;
                    _isNew = false;
                }
            }
        }

        [DataMember]
        public virtual DateTime CreatedDate {
            get {
                return _dateCreated;
            }
            set {
                _dateCreated = value;
            }
        }

        [DataMember]
        public virtual string CreatedUser {
            get {
                return _userCreated;
            }
            set {
                _userCreated = value;
            }
        }

        [DataMember]
        public virtual DateTime ChangedDate {
            get {
                return _dateChanged;
            }
            set {
                _dateChanged = value;
            }
        }

        [DataMember]
        public virtual string ChangedUser {
            get {
                return _userChanged;
            }
            set {
                _userChanged = value;
            }
        }

        public virtual string DisplayName {
            get {
                return "";
            }
        }

        [DataMember]
        public virtual string Flag {
            get {
                return _flag;
            }
            set {
                _flag = value;
            }
        }

        public virtual ObjectOrigin Origin {
            get {
                return _origin;
            }
            set {
                _origin = value;
            }
        }

        [DataMember]
        public virtual DateTime ValidFrom {
            get {
                return _validFrom;
            }
            set {
                _validFrom = value;
            }
        }

        [IncludeInVOCompare]
        [DataMember]
        public virtual DateTime ValidTo {
            get {
                return _validTo;
            }
            set {
                _validTo = value;
            }
        }

        public virtual bool IsNew {
            get {
                return _isNew;
            }
        }

        public virtual bool IsLoaded {
            get {
                return _isLoaded;
            }
            set {
                _isLoaded = value;
            }
        }

        public virtual int BeTypeNumber {
            get {
                return _beTypeNumber;
            }
            set {
                _beTypeNumber = value;
            }
        }

        /// <summary>
        /// Read-only here; SetDirty, an empty Id and UpdateDirty set it, and only ResetDirty clears
        /// it.
        /// </summary>
        public virtual bool IsDirty {
            get {
                return _isDirty;
            }
        }

        public virtual void ResetDirty() {
            _isDirty = false;
        }

        public virtual void SetDirty() {
            _isDirty = true;
        }

        /// <summary>
        /// Writes Guid.Empty straight into the field, bypassing the setter, so IsNew and the dirty
        /// flag keep their values. Equals then finds this object equal only to itself, and its hash
        /// code changes.
        /// </summary>
        public virtual void SetEmptyId() {
            _id = Guid.Empty;
        }

        /// <summary>
        /// Both bounds are inclusive, so a dt equal to ValidTo counts as valid. MinValue and
        /// MaxValue mean no bound, so the default window accepts every dt.
        /// </summary>
        public bool IsValidInclusive(DateTime dt) {
            return ((ValidFrom <= dt || ValidFrom == DateTime.MinValue) && (ValidTo >= dt || ValidTo == DateTime.MaxValue));
        }

        /// <summary>
        /// Static, so switching it on makes Equals(object) use reference identity for every BaseVO
        /// at once.
        /// </summary>
        public static bool EqualsByReference { get; set; }

        public static bool DisableStaticLists { get; set; }

        public virtual string SyncName => GetType().Name;

        public virtual bool MonitorDirty {
            get { return _monitorDirty; }
            set { _monitorDirty = value; }
        }

        /// <summary>
        /// Both objects must be non-new, so two new objects sharing an Id are not Id-equal, not
        /// even an object compared with itself.
        /// </summary>
        public virtual bool IsIdEqual(IValueObject pValueObject) {
            return pValueObject != null && !IsNew && !pValueObject.IsNew && Id.Equals(pValueObject.Id);
        }

        /// <summary>
        /// Returns true when the values count as changed. Values of different runtime types give
        /// false, two nulls give false, and exactly one null gives true.
        /// </summary>
        protected virtual bool CompareValues(object pCurrentValue, object pNewValue) {
            if (pCurrentValue != null && pNewValue != null && !pCurrentValue.GetType().Equals(pNewValue.GetType())) {
                return false;
            }
            if (pCurrentValue == null && pNewValue == null) {
                return false;
            }
            if ((pCurrentValue == null && pNewValue != null) || (pNewValue == null && pCurrentValue != null)) {
                return true;
            }
            if (pCurrentValue.GetType().Equals(typeof(IValueObject))) {
                return !((IValueObject)pCurrentValue).IsIdEqual((IValueObject)pNewValue);
            }
            // Lists of different length count as changed. Otherwise each original element only
            // needs some element of the new list that CompareValues finds unchanged; elements are
            // not paired off one to one.
            if (pCurrentValue.GetType().Equals(typeof(ArrayList))) {			//Arraylist Compare
                ArrayList originalArrayList = (ArrayList)pCurrentValue;
                ArrayList newArrayList = (ArrayList)pNewValue;
                if (originalArrayList.Count != newArrayList.Count) {
                    return true;
                }
                if (originalArrayList.Count == 0 || newArrayList.Count == 0) {
                    return false;
                }
                for (int i = 0; i < originalArrayList.Count; ++i) {
                    bool found = false;
                    for (int j = 0; j < newArrayList.Count; ++j) {						
                        if (!CompareValues(originalArrayList[i], newArrayList[j])) {
                            found = true;
                            break;
                        }
                    }
                    if (!found) {
                        return true;
                    }
                }
                return false;
            }
            // Strings are compared by content; anything else falls back to its Equals.
            if (pCurrentValue.GetType().Equals(typeof(string))) {
                return !pCurrentValue.ToString().Equals(pNewValue.ToString());
            }
            return !pCurrentValue.Equals(pNewValue);
        }

        /// <summary>
        /// Every origin other than Default, PDA and WEB is written as "C", so reading the code back
        /// turns External into Default.
        /// </summary>
        public static string ConvertOriginToChar(ObjectOrigin pOrigin) {
            switch (pOrigin) {
                case ObjectOrigin.Default:
                    return "C";
                case ObjectOrigin.PDA:
                    return "P";
                case ObjectOrigin.WEB:
                    return "W";
                default:
                    return "C";
            }
        }

        public virtual string convertOriginToChar() {
            return ConvertOriginToChar(Origin);
        }

        public virtual string convertOriginToChar(ObjectOrigin origin) {
            return ConvertOriginToChar(origin);
        }

        public virtual ObjectOrigin convertCharToOrigin(char dbOriginValue) {
            return convertCharToOrigin(dbOriginValue.ToString());
        }

        /// <summary>
        /// Unknown codes, and a null string, map to Default.
        /// </summary>
        public static ObjectOrigin convertCharToOrigin(string dbOriginValue) {
            switch (dbOriginValue) {
                case "C":
                    return ObjectOrigin.Default;
                case "P":
                    return ObjectOrigin.PDA;
                case "W":
                    return ObjectOrigin.WEB;
                default:
                    return ObjectOrigin.Default;
            }
        }

        /// <summary>
        /// Id goes through the setter, then _isNew and _isLoaded are overwritten directly, so the
        /// target's newness matches the source even though the setter just cleared it. If the
        /// source Id is empty, the target gets a fresh Guid and is marked dirty. The target's own
        /// dirty flag and MonitorDirty are otherwise left as they were.
        /// </summary>
        public virtual void Clone(BaseVO o) {
            o.Id = Id;
            o.ValidFrom = ValidFrom;
            o.ValidTo = ValidTo;
            o.BeTypeNumber = BeTypeNumber;
            o.CreatedDate = CreatedDate;
            o.CreatedUser = CreatedUser;
            o.ChangedDate = ChangedDate;
            o.Flag = Flag;
            o.Origin = Origin;
            o._isNew = _isNew;
            o._isLoaded = _isLoaded;
        }

        /// <summary>
        /// Joins Ids with "," and no spaces: two objects give "id1,id2". A null list returns "".
        /// Any element that is not a BaseVO, null included, makes the whole result "", even after
        /// earlier Ids were appended.
        /// </summary>
        public static string buildIdList(ArrayList pVOs) {
            if (pVOs == null) {
                return "";
            }
            var sb = new StringBuilder("");
            foreach (var v in pVOs) {
                var vo = v as BaseVO;
                if (vo == null) {
                    return "";
                }
                if (sb.Length > 0) {
                    sb.Append(",");
                }
                sb.Append(vo.Id);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Acts only when MonitorDirty is on and the object is not yet dirty; once set, the flag
        /// stays until ResetDirty.
        /// </summary>
        protected virtual void UpdateDirty(object pCurrentValue, object pNewValue)
        {
            if (!_monitorDirty || _isDirty) {
                return;
            }
            if (CompareValues(pCurrentValue, pNewValue)) {
                _isDirty = true;
            }
        }

        /// <summary>
        /// The same reference is equal. Otherwise both Ids must be non-empty and equal, so two
        /// objects with Guid.Empty Ids are never equal.
        /// </summary>
        public bool Equals(BaseVO other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            return other._id != Guid.Empty && _id != Guid.Empty && other._id.Equals(_id);
        }

        /// <summary>
        /// EqualsByReference is checked first and overrides Id equality; an argument that is not a
        /// BaseVO gives false.
        /// </summary>
        public override bool Equals(object obj) {
            if (EqualsByReference) {
                return ReferenceEquals(this, obj);
            }
            if (obj == null) {
                return false;
            }
            return ReferenceEquals(this, obj) || (obj is BaseVO && Equals((BaseVO)obj));
        }

        /// <summary>
        /// Derived from _id to match Id-based equality, so changing Id while the object is a key in
        /// a dictionary or a member of a hash set leaves it in the wrong bucket.
        /// </summary>
        public override int GetHashCode() {
            return _id.GetHashCode();
        }
    }
}
