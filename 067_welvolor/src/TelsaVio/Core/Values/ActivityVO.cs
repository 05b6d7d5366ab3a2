/*
 * Holds one scheduled activity as a value object built on BaseVO: its date range and times, type,
 * schedule day, referenced objects, notes, completion and report state, and targets. Constructors
 * seed the type and can copy a schedule day's date into the date range, while the date setters cut
 * values down to whole days. Display helpers format the start time, referenced object and targets
 * into text. Nested comparers order activities by completion and report status, by Id, or by start
 * time and then referenced object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values
{
    public class ActivityVO : BaseVO
    {
        /// <summary>
        /// Fixes the sync name to "Activity" instead of BaseVO's default of the runtime type name,
        /// so subclasses report the same name.
        /// </summary>
        public override string SyncName => "Activity";

        /// <summary>
        /// Backed by a byte; ActivitySortComparer orders by these numeric values, so renumbering or
        /// inserting members changes the sort order.
        /// </summary>
        public enum ActivityReportStatus : byte
        {
            Unknown = 0,
            NotRequired = 1, // Not Required Report
            Required = 2, // Pending Report
            NotCompleted = 3, // Report Required and Not Completed
            Completed = 4, // Report Completed,
            IsQuestionaire = 5,
            IsQuestionaireWithAvailable = 6,
            NotAvailable = 7,
            Standard = 8,
            StandardQuestionnaireCompleted = 9,
            StandardQuestionnaireInProgress = 10,
            NotPresent = 11,
            /// <summary>
            /// Members from here on have no explicit value and count on from 11: REPORT_AMENDED is
            /// 12, PendingReview 13, Resubmitted 14, Summary 15 and Open 16, so inserting a member
            /// above shifts them.
            /// </summary>
            REPORT_AMENDED,
            PendingReview,
            Resubmitted,
            Summary,
            Open
        }

        public enum ActivityTimeRangeType : byte
        {
            Custom = 0,
            Morning = 1,
            Afternoon = 2,
            Day = 3,
            /// <summary>
            /// CURRENT takes the next value after Day, which is 4; Anytime is pinned to 10, so 5 to
            /// 9 are unused.
            /// </summary>
            CURRENT,
            Anytime = 10,
        }

        private GeoUnitVO _district;
        private string _orgUnitName;
        /// <summary>
        /// Date and time fields start at DateTime.MinValue and keep it until assigned; the
        /// schedule-day constructor overwrites only the two date fields.
        /// </summary>
        private DateTime _dateFrom = DateTime.MinValue;
        private DateTime _dateTo = DateTime.MinValue;
        private DateTime _timeStart = DateTime.MinValue;
        private DateTime _timeEnd = DateTime.MinValue;
        private SpecializationVO _specialization;
        private IValueObject _owner;
        private string _planNote = "";
        private string _notes = "";
        private bool _completed;
        private bool _closed;
        private DateTime _dateClosed = DateTime.MinValue;
        private ScheduleDayVO _day;
        private ActivityVO _parentActivity;
        private IValueObject _refObj;
        private IValueObject _refRelatedObj1;
        private IValueObject _refRelatedObj2;
        private ActivityTimeRangeType _timeRange = ActivityTimeRangeType.Custom;
        private ActivityTypeVO _type;
        private ActivityVO _planNextActivity;
        private string _planNextNote = "";
        private ActivityReportStatus _reportStatus = ActivityReportStatus.Unknown;
        private bool _isContactReportAllowed;
        private List<ActivityTargetVO> _targets;
        public object UpdateRequest { get; set; }

        public ActivityStateVO State { get; set; }

        /// <summary>
        /// Used to light the proper expenses entry when creating an activity from within an expense
        /// </summary>
        public decimal? PercentageDuration { get; set; }

        public StdQnrResultVO QuestionaireResult { get; set; }

        /// <summary>
        /// The contract id of the visit
        /// </summary>
        public Guid? ContractId { get; set; }
        /// <summary>
        /// The Id comes from BaseVO's parameterless constructor as a fresh Guid with IsNew still
        /// true; CreatedDate stays DateTime.MinValue here, unlike in the other constructors.
        /// </summary>
        public ActivityVO()
        {
        }

        /// <summary>
        /// The Id passes through BaseVO's Id setter: Guid.Empty yields a new Guid and marks the
        /// object new and dirty, while any other value marks it as not new.
        /// </summary>
        public ActivityVO(Guid pId)
            : base(pId)
        {
            CreatedDate = DateTime.Now;
        }

        public ActivityVO(ActivityTypeVO pType)
        {
            _type = pType;
            CreatedDate = DateTime.Now;
        }

        /// <summary>
        /// The fields are assigned directly, bypassing the DateFrom and DateTo setters, so any time
        /// part in the day's Date is kept; a null day leaves both dates at DateTime.MinValue.
        /// </summary>
        public ActivityVO(ActivityTypeVO pType, ScheduleDayVO pDay)
        {
            _type = pType;
            _day = pDay;
            if (_day != null) {
                _dateFrom = _day.Date;
                _dateTo = _day.Date;
            }
            CreatedDate = DateTime.Now;
        }

        /// <summary>
        /// Matches the exact runtime type, so a subclass of PersonVO or of any other listed type
        /// maps to NotSpecified, as null does.
        /// </summary>
        private TypeVO.TypeGroup getRefObjTypeGroup(IValueObject pVo)
        {
            if (pVo == null) {
                return TypeVO.TypeGroup.NotSpecified;
            }
            if (pVo.GetType().Equals(typeof(PersonVO))) {
                return TypeVO.TypeGroup.Persons;
            }
            if (pVo.GetType().Equals(typeof(InstitutionVO))) {
                return TypeVO.TypeGroup.Institutions;
            }
            if (pVo.GetType().Equals(typeof(AddressVO))) {
                return TypeVO.TypeGroup.Addresses;
            }
            if (pVo.GetType().Equals(typeof(UserVO))) {
                return TypeVO.TypeGroup.Users;
            }
            return TypeVO.TypeGroup.NotSpecified;
        }

        public override string DisplayName {
            get {
                // Type must be set or this throws. The escaped colon gives a literal ':' instead
                // of the culture's time separator. TimeStart 09:05, a referenced object named
                // "Clinic A" and type name "Visit" give "09:05 Clinic A Visit"; without the
                // referenced object the result is "09:05 Visit".
                return TimeStart.ToString(@"HH\:mm") + " " + (ReferencedObject != null ? ReferencedObject.DisplayName + " " : "") + Type.TypeName;
            }
        }

        public DateTime DateFrom {
            get {
                return _dateFrom;
            }
            set {
                // Keeps only year, month and day, so 14:30 on some day becomes midnight of that
                // day. The rebuilt value has DateTimeKind.Unspecified, whatever the input's kind
                // was.
                _dateFrom = new DateTime(value.Year, value.Month, value.Day);
            }
        }

        public DateTime DateTo {
            get {
                return _dateTo;
            }
            set {
                // Same truncation as DateFrom: the time part and the Kind are dropped.
                _dateTo = new DateTime(value.Year, value.Month, value.Day);
            }
        }

        /// <summary>
        /// Unlike DateFrom and DateTo, the start and end times are stored as given, with full date
        /// and time.
        /// </summary>
        public DateTime TimeStart {
            get {
                return _timeStart;
            }
            set {
                _timeStart = value;
            }
        }

        public DateTime TimeEnd {
            get {
                return _timeEnd;
            }
            set {
                _timeEnd = value;
            }
        }

        /// <summary>
        /// XmlSerializer skips this interface-typed property; the same applies to the other
        /// IValueObject references, to Owner and to OrgUnitName.
        /// </summary>
        [XmlIgnore]
        public IValueObject ReferencedObject {
            get {
                return _refObj;
            }
            set {
                _refObj = value;
            }
        }

        /// <summary>
        /// Recomputed on every read from ReferencedObject through getRefObjTypeGroup; there is no
        /// setter and nothing is cached.
        /// </summary>
        public TypeVO.TypeGroup ReferencedObjectTypeGroup {
            get {
                return getRefObjTypeGroup(_refObj);
            }
        }

        [XmlIgnore]
        public IValueObject ReferencedRelatedObject1 {
            get {
                return _refRelatedObj1;
            }
            set {
                _refRelatedObj1 = value;
            }
        }

        [XmlIgnore]
        public IValueObject ReferencedRelatedObject2 {
            get {
                return _refRelatedObj2;
            }
            set {
                _refRelatedObj2 = value;
            }
        }

        [XmlIgnore]
        public IValueObject Owner {
            get {
                return _owner;
            }
            set {
                _owner = value;
            }
        }

        public GeoUnitVO District {
            get {
                return _district;
            }
            set {
                _district = value;
            }
        }

        [XmlIgnore]
        public string OrgUnitName {
            get {
                return _orgUnitName;
            }
            set {
                _orgUnitName = value;
            }
        }

        public bool IsContactReportAllowed {
            get {
                return _isContactReportAllowed;
            }
            set {
                _isContactReportAllowed = value;
            }
        }

        public SpecializationVO Specialization {
            get {
                return _specialization;
            }
            set {
                _specialization = value;
            }
        }

        public string PlanNote {
            get {
                return _planNote;
            }
            set {
                _planNote = value;
            }
        }

        public ActivityVO PlanNextActivity {
            get {
                return _planNextActivity;
            }
            set {
                _planNextActivity = value;
            }
        }

        public string PlanNextNote {
            get {
                return _planNextNote;
            }
            set {
                _planNextNote = value;
            }
        }

        public string Notes {
            get {
                return _notes;
            }
            set {
                _notes = value;
            }
        }

        public bool Completed {
            get {
                return _completed;
            }
            set {
                _completed = value;
            }
        }

        public bool Closed {
            get {
                return _closed;
            }
            set {
                _closed = value;
            }
        }

        public DateTime DateClosed {
            get {
                return _dateClosed;
            }
            set {
                _dateClosed = value;
            }
        }

        public ScheduleDayVO ScheduleDay {
            get {
                return _day;
            }
            set {
                _day = value;
            }
        }

        public ActivityVO ParentActivity {
            get {
                return _parentActivity;
            }
            set {
                _parentActivity = value;
            }
        }

        public ActivityTimeRangeType TimeRange {
            get {
                return _timeRange;
            }
            set {
                _timeRange = value;
            }
        }

        public ActivityTypeVO Type {
            get {
                return _type;
            }
            set {
                _type = value;
            }
        }

        public ActivityReportStatus ReportStatus {
            get {
                return _reportStatus;
            }
            set {
                _reportStatus = value;
            }
        }

        /// <summary>
        /// May be null; TargetsDisplayName and TargetsWithAddress treat null like an empty list.
        /// </summary>
        public List<ActivityTargetVO> Targets {
            get {
                return _targets;
            }
            set {
                _targets = value;
            }
        }

        public string TargetsDisplayName
        {
            get
            {
                // Joins target display names with ", ": targets "A" and "B" give "A, B", and a
                // null or empty list gives "".
                string displayName = "";
                if (Targets != null) {
                    foreach (ActivityTargetVO target in Targets) {
                        if (displayName != "") {
                            displayName += ", ";
                        }
                        displayName += target.DisplayName;
                    }
                }
                return displayName;
            }
        }

        /// <summary>
        /// Each target becomes "DisplayName, TargetAddressPrintName", and entries are joined by
        /// separator. With "; " two targets give "A, addrA; B, addrB", and null or empty Targets
        /// returns "".
        /// </summary>
        public string TargetsWithAddress(string separator)
        {
            StringBuilder sb = new StringBuilder();
            if (Targets != null) {
                foreach (ActivityTargetVO target in Targets) {
                    if (sb.Length != 0) {
                        sb.Append(separator);
                    }
                    sb.Append(target.DisplayName).Append(", ").Append(target.TargetAddressPrintName);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Puts activities that are not completed before completed ones, then orders by
        /// ReportStatus's byte value, then by TimeStart. For two open activities with NotRequired
        /// (1) and Completed (4), the NotRequired one comes first whatever their times. Arguments
        /// that are not ActivityVO throw InvalidCastException, and null arguments throw.
        /// </summary>
        public class ActivitySortComparer : System.Collections.IComparer
        {

            public int Compare(object o1, object o2)
            {
                ActivityVO a1 = (ActivityVO)o1;
                ActivityVO a2 = (ActivityVO)o2;

                if (a1.Completed != a2.Completed) {
                    return (!a1.Completed ? -1 : 1);
                }
                if (a1.ReportStatus != a2.ReportStatus) {
                    return a1.ReportStatus.CompareTo(a2.ReportStatus);
                }
                return a1.TimeStart.CompareTo(a2.TimeStart);
            }
        }


        /// <summary>Predefined invariant Icomparer class used from IList.Sort().
        /// In Icomparer implementing classes, one can use logic like:
        ///	-1 (less than/ precedes),  1 (greater than/ follows), and 0 (equals).</summary>
        public class ActivityIdGenericSortComparer : IComparer<ActivityVO>
        {
            /// <summary>
            /// Implemented explicitly, so it can only be called through an
            /// IComparer&lt;ActivityVO&gt; reference, such as the one List&lt;ActivityVO&gt;.Sort
            /// takes. Order is Guid.CompareTo on Id, and a null argument throws.
            /// </summary>
            int IComparer<ActivityVO>.Compare(ActivityVO x, ActivityVO y)
            {
                return x.Id.CompareTo(y.Id);
            }
        }

        /// <summary>Compares 2 ActivityVOs.
        /// Order by Time first, then by Customer, then by ActivityType</summary>
        public class ActivityTimeSortComparer : System.Collections.IComparer
        {
            /// <summary>
            /// Among equal start times, an activity without a referenced object sorts before one
            /// with it. Two referenced objects are ordered by DisplayName using culture-sensitive
            /// string comparison, and the type key decides only when neither activity has a
            /// referenced object.
            /// </summary>
            public int Compare(object pO1, object pO2)
            {
                ActivityVO vo1 = (ActivityVO)pO1;
                ActivityVO vo2 = (ActivityVO)pO2;

                if (!vo1.TimeStart.Equals(vo2.TimeStart)) {
                    return vo1.TimeStart.CompareTo(vo2.TimeStart);
                }
                if (vo1.ReferencedObject != null || vo2.ReferencedObject != null) {
                    if (vo1.ReferencedObject == null || vo2.ReferencedObject == null) {
                        return (vo1.ReferencedObject != null ? 1 : -1);
                    }
                    return vo1.ReferencedObject.DisplayName.CompareTo(vo2.ReferencedObject.DisplayName);
                }
                if (vo1.Type != null && vo2.Type != null) {
                    return vo1.Type.TypeKey.CompareTo(vo2.Type.TypeKey);
                }
                return 1;
            }
        }

        /// <summary>
        /// Plain holder with public fields for a count tied to the first day of a month and a
        /// status string; the parameterless constructor leaves FirstDayOfMonth at DateTime.MinValue
        /// and Status empty.
        /// </summary>
        public class Counts
        {
            public int Count;
            public DateTime FirstDayOfMonth = DateTime.MinValue;
            public string Status = "";
            public Counts()
            {
            }

            public Counts(DateTime pFirstDayOfMonth, int pCount, string pStatus)
            {
                FirstDayOfMonth = pFirstDayOfMonth;
                Count = pCount;
                Status = pStatus;
            }
        }

        public ActivityVO Clone()
        {
            ActivityVO clone = new ActivityVO();

            return clone;
        }
    }
}
