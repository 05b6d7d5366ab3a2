/*
 * Records one synchronization run for a user: its direction, its status, its start and end times,
 * a string payload and an untyped list of items.
 */
using System.Collections;

namespace TelsaVio.Core.Values
{
    public class SyncSessionVO : BaseVO
    {
        /// <summary>
        /// Both enums are backed by bytes, and a new session starts at Unknown, their zero value.
        /// </summary>
        public enum SyncSessionDirection : byte
        {
            Unknown = 0,
            Send = 1,
            Receive = 2,
            Download = 3
        }

        /// <summary>
        /// Has the same names and numbers as SyncSessionDetailStatus, so casting a value from one
        /// enum to the other by number keeps its name.
        /// </summary>
        public enum SyncSessionStatus : byte
        {
            Unknown = 0,
            New = 1,
            Failed = 2,
            Completed = 3
        }

        private UserVO _owner;
        private SyncSessionStatus _status;
        private SyncSessionDirection _direction;
        private DateTime _dateStart = DateTime.MinValue;
        private DateTime _dateEnd = DateTime.MinValue;
        private string _data = "";
        /// <summary>
        /// Items is an untyped ArrayList that starts empty, so readers must cast each element.
        /// </summary>
        private ArrayList _items = new ArrayList();

        public SyncSessionVO()
        {
        }

        public SyncSessionVO(Guid pId)
        {
            Id = pId;
        }

        public string Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public UserVO Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public DateTime DateStart
        {
            get { return _dateStart; }
            set { _dateStart = value; }
        }

        public DateTime DateEnd
        {
            get { return _dateEnd; }
            set { _dateEnd = value; }
        }

        public SyncSessionStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public SyncSessionDirection Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public ArrayList Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
}
