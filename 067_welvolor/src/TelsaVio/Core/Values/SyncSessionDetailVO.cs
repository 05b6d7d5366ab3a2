/*
 * Records one part of a synchronization session: the session it belongs to, the value object
 * involved, its status, record count and last change time, its first and last ids, a string
 * payload and an optional DataSet.
 */
namespace TelsaVio.Core.Values
{
    public class SyncSessionDetailVO : BaseVO
    {
        /// <summary>
        /// Backed by a byte; a new detail has status Unknown, the zero value.
        /// </summary>
        public enum SyncSessionDetailStatus : byte
        {
            Unknown = 0,
            New = 1,
            Failed = 2,
            Completed = 3
        }

        /// <summary>
        /// _session is a back reference to the parent; assigning it does not add this detail to the
        /// session's Items.
        /// </summary>
        SyncSessionVO _session;
        private IValueObject _vo;
        private SyncSessionDetailStatus _status;
        private int _recCnt;
        /// <summary>
        /// The date starts at DateTime.MinValue, the ids at Guid.Empty and Data as an empty string
        /// until they are assigned.
        /// </summary>
        private DateTime _dateLastChange = DateTime.MinValue;
        private string _data = "";
        /// <summary>
        /// ClientData starts as null.
        /// </summary>
        private System.Data.DataSet _clientData;
        private Guid _firstId = Guid.Empty;
        private Guid _lastId = Guid.Empty;

        public SyncSessionDetailVO()
        {
        }

        public SyncSessionDetailVO(Guid pId)
        {
            Id = pId;
        }

        public string Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public System.Data.DataSet ClientData
        {
            get { return _clientData; }
            set { _clientData = value; }
        }

        public SyncSessionVO Session
        {
            get { return _session; }
            set { _session = value; }
        }

        public DateTime DateLastChange
        {
            get { return _dateLastChange; }
            set { _dateLastChange = value; }
        }

        public IValueObject ValObj
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public SyncSessionDetailStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public Guid FirstId
        {
            get { return _firstId; }
            set { _firstId = value; }
        }

        public Guid LastId
        {
            get { return _lastId; }
            set { _lastId = value; }
        }

        public int RecordsCount
        {
            get { return _recCnt; }
            set { _recCnt = value; }
        }
    }
}
