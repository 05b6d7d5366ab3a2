using System;

namespace TelsaVio.Communication.Messages.Server.Web.Synchronizer
{
    /// <summary>
    /// Represents the results of multiple SQL commands execution.
    /// </summary>
    [Serializable]
    public class SqlExecutionResultEx
    {
        /// <summary>
        /// The 1900-01-01 base acts as a zero point, and the running total is its offset from that
        /// date. For example, after adding 00:00:05.250 twice, the value reads 1900-01-01
        /// 00:00:10.500.
        /// </summary>
        private DateTime _executionTimeTotal = new DateTime(1900, 1, 1);
        private bool _errorOccured = false;
        private int _rowsAffectedTotal = 0;
        private SqlCommandResult[] _commandResults;
        private string _customErrorMessage;

        /// <summary>
        /// Gets or sets the total execution time of all statements.
        /// </summary>
        public DateTime ExecutionTimeTotal
        {
            get { return _executionTimeTotal; }
            set { _executionTimeTotal = value; }
        }
        /// <summary>
        /// Gets or sets information about whether an error occured
        /// during execution.
        /// </summary>
        public bool ErrorOccured
        {
            get { return _errorOccured; }
            set { _errorOccured = value; }
        }
        /// <summary>
        /// Gets information about whether execution of all statements
        /// was sucessful and no errors occured.
        /// </summary>
        public bool Successful
        {
            get { return !_errorOccured; }
        }
        /// <summary>
        /// Gets or sets the total rows affected from all statements executed.
        /// </summary>
        public int RowsAffectedTotal
        {
            get { return _rowsAffectedTotal; }
            set { _rowsAffectedTotal = value; }
        }
        /// <summary>
        /// Gets the number of statements executed.
        /// </summary>
        public int StatementCount
        {
            // Throws if CommandResults was never assigned, because the backing array starts as
            // null.
            get { return _commandResults.Length; }
        }
        /// <summary>
        /// Gets or sets the results of each statement execution.
        /// </summary>
        public SqlCommandResult[] CommandResults
        {
            get { return _commandResults; }
            set { _commandResults = value; }
        }
        /// <summary>
        /// Gets or sets a message for this object.
        /// </summary>
        public string CustomErrorMessage
        {
            get { return _customErrorMessage; }
            set { _customErrorMessage = value; }
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public SqlExecutionResultEx() 
        {}

        /// <summary>
        /// Adds new result to accumulated execution time of all SQLs.
        /// </summary>
        public void AddExecutionTime(DateTime pTime)
        {
            // Only the time-of-day components of pTime are added, and its date part is ignored. A
            // single duration of 24 hours or more cannot be expressed this way.
            var tmp = _executionTimeTotal.AddHours(pTime.Hour);
            tmp = tmp.AddMinutes(pTime.Minute);
            tmp = tmp.AddSeconds(pTime.Second);
            _executionTimeTotal = tmp.AddMilliseconds(pTime.Millisecond);
        }
    }
}
