/*
 * Describes one user's day in the schedule: its date, owner, closed and completed flags, note and
 * an untyped list of activities, with SyncName giving the fixed label "ScheduleDay". ArtificialId
 * returns an explicitly assigned id, or else builds one from the owner's id and the date. Clone
 * copies every field into a new instance; it copies the activities list itself but shares the
 * list's items and the owner.
 */
using System.Collections;
using System.Linq;
using System.Xml.Serialization;

namespace TelsaVio.Core.Values
{
    [Serializable]
    public class ScheduleDayVO : BaseVO
    {
        private DateTime _date = DateTime.MinValue;
        private DateTime _closedDate = DateTime.MinValue;
        private UserVO _owner;
        private bool _closed;
        private bool _completed;
        private int _activitiesCount;
        private ArrayList _activities = new ArrayList();
        private string _note = "";
        private string _id;

        public override string SyncName
        {
            get { return "ScheduleDay"; }
        }

        public ScheduleDayVO()
        {
        }

        public ScheduleDayVO(string pId)
        {
            ArtificialId = pId;
        }

        public ScheduleDayVO(DateTime pDate, UserVO pOwner)
        {
            _date = pDate;
            _owner = pOwner;
        }

        public override string DisplayName
        {
            get
            {
                // MMM is the month abbreviation of the current culture.
                return _date.ToString("dd-MMM-yyyy");
            }
        }

        public string ArtificialId
        {
            // An assigned non-empty id wins; otherwise Owner must be set, or reading Owner.Id
            // throws. The fallback is the uppercase Guid text, an underscore, then the date as
            // dd/MM/yyyy, where / becomes the current culture's date separator.
            get
            {
                if (!string.IsNullOrEmpty(_id))
                    return _id;

                return Owner.Id.ToString().ToUpper() + "_" + Date.ToString("dd/MM/yyyy");
            }

            set
            {
                _id = value;
            }
        }

        [IncludeInVOCompare]
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        [XmlIgnore]
        public UserVO Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public Guid OwnerId
        {
            get { return Owner != null ? Owner.Id : Guid.Empty; }
            // Changes the Id of the referenced owner object, and is ignored when no owner is set.
            set { if (Owner != null) Owner.Id = value; }
        }

        public bool Closed
        {
            get { return _closed; }
            set { _closed = value; }
        }

        public DateTime ClosedDate
        {
            get { return _closedDate; }
            set { _closedDate = value; }
        }

        public bool Completed
        {
            get { return _completed; }
            set { _completed = value; }
        }

        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }

        /// <summary>
        /// Stored separately; nothing here keeps it equal to Activities.Count.
        /// </summary>
        public int ActivitiesCount
        {
            get { return _activitiesCount; }
            set { _activitiesCount = value; }
        }

        public ArrayList Activities
        {
            get { return _activities; }
            set { _activities = value; }
        }

        public List<ActivityVO> ActivitiesList
        {
            // Builds a new list on each read, so adding to it does not change Activities; Cast
            // throws InvalidCastException if any item is not an ActivityVO.
            get { return _activities.Cast<ActivityVO>().ToList(); }
        }

        public ScheduleDayVO Clone()
        {
            ScheduleDayVO retValue = new ScheduleDayVO();
            base.Clone(retValue);
            retValue.Date = Date;
            // Copies the raw _id rather than ArtificialId, so a clone with no assigned id keeps
            // computing its id from the shared owner and the date.
            retValue.ArtificialId = _id;
            retValue.Owner = Owner;
            retValue.Closed = Closed;
            retValue.ClosedDate = ClosedDate;
            retValue.Activities = (ArrayList)Activities.Clone();
            retValue.ActivitiesCount = ActivitiesCount;
            retValue.Completed = Completed;
            retValue.Note = Note;
            return retValue;
        }
    }
}
