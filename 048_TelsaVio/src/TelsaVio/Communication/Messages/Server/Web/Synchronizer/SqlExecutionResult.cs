using System;
using System.Data;

using Welvolor.Helper.Compression;

namespace TelsaVio.Communication.Messages.Server.Web.Synchronizer
{
    /// <summary>
    /// SqlExecutionResult holds all relevant information on the result
    /// of an execution of a SQL batches.
    /// </summary>
    [Serializable]
    public class SqlExecutionResult
    {
        private string _errorMessage;
        /// <summary>
        /// Duration is held as a DateTime, not a TimeSpan. Callers presumably read only its
        /// time-of-day part, as SqlExecutionResultEx.AddExecutionTime does.
        /// </summary>
        private DateTime _duration;
        private bool _successful;
        private int _rowsAffected;
        private int _statementCount;
        private byte[] _zippedResults;

        /// <summary>
        /// Gets or sets error messages, if any, that occured during
        /// execution of SQL batches.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
        /// <summary>
        /// Gets or sets the duration the SQL batches execution took.
        /// </summary>
        public DateTime Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }
        /// <summary>
        /// Gets or sets a value that irdentifies whether the the SQL batches execution
        /// was successful or not.
        /// </summary>
        public bool Successful
        {
            get { return _successful; }
            set { _successful = value; }
        }
        /// <summary>
        /// Gets or set the number of rows that were affected by all statements in the batches 
        /// execution.
        /// </summary>
        public int RowsAffected
        {
            get { return _rowsAffected; }
            set { _rowsAffected = value; }
        }
        /// <summary>
        /// Gets or sets the number of statements in the batches 
        /// execution.
        /// </summary>
        public int StatementCount
        {
            get { return _statementCount; }
            set { _statementCount = value; }
        }
        /// <summary>
        /// Gets or sets the results of the SQL batches execution.
        /// </summary>
        public byte[] ZippedResults
        {
            get { return _zippedResults; }
            set { _zippedResults = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SqlExecutionResult() {}

        /// <summary>
        /// Unzipps the zipped results and returns them as DataSet.
        /// </summary>
        public DataSet GetResults()
        {
            // Decompresses the bytes set by SetResults or assigned through ZippedResults.
            return ZipHelper.DecompressDataSetFromBinary(_zippedResults);
        }
        /// <summary>
        /// Zips and sets the results of the SQL batches execution.
        /// </summary>
        public void SetResults(DataSet pDs)
        {
            // Replaces any earlier results completely. No merging is done.
            _zippedResults = ZipHelper.CompressDataSetToByteArray(pDs);
        }
    }
}
