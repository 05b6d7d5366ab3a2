using System;
using System.Data;

using Welvolor.Helper.Compression;

using TelsaVio.Communication.Messages.Server.Web;

namespace TelsaVio.Communication.Messages.Server.Web.Synchronizer
{
    /// <summary>
    /// SqlCommandResult holds the data for the execution of 
    /// one database command.
    /// </summary>
    [Serializable]
    public class SqlCommandResult
    {
        private DateTime _executionTime;
        private string _errorMessage;
        private bool _successful;
        private int _rowsAffected;
        private byte[] _zippedData;
        private byte[] _zippedCommandText;
        private string _commandTextCache;

        /// <summary>
        /// Get or set the <see cref="DateTime"/> the execution of a
        /// statement finished.
        /// </summary>
        public DateTime ExecutionTime
        {
            get { return _executionTime; }
            set { _executionTime = value; }
        }
        /// <summary>
        /// Get or set the error message for this <see cref="SqlCommandResult"/>.
        /// Value will be <value>string.Empty</value> if no error occured.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }
        /// <summary>
        /// Gets or set whether the statement execution finished successfully
        /// </summary>
        public bool Successful
        {
            get { return _successful; }
            set { _successful = value; }
        }
        /// <summary>
        /// Gets or sets the number of rows that were affected by the 
        /// statement execution.
        /// </summary>
        public int RowsAffected
        {
            get { return _rowsAffected; }
            set { _rowsAffected = value; }
        }
        /// <summary>
        /// Gets or sets the execution results of a database command.
        /// </summary>
        public byte[] ZippedData
        {
            get { return _zippedData; }
            set { _zippedData = value; }
        }
        /// <summary>
        /// Gets or sets the command's text.
        /// </summary>
        public byte[] ZippedCommandData
        {
            get { return _zippedCommandText; }
            set { _zippedCommandText = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SqlCommandResult() {}

        /// <summary>
        /// Gets the "actual" data from the zipped bytes.
        /// </summary>
        public DataTable GetData()
        {
            // Returns whatever ZipHelper produces for the stored bytes, including the case where
            // SetData was never called.
            return ZipHelper.DecompressDataTableFromBinary(_zippedData);
        }
        /// <summary>
        /// Sets the "actual" data to be returned back to the message
        /// originators.
        /// </summary>
        public void SetData(DataTable pData)
        {
            _zippedData = ZipHelper.CompressDataTableToByteArray(pData);
        }
        /// <summary>
        /// Sets the executed query text.
        /// </summary>
        public void SetCommandText(string pCommandText)
        {
            // The command text is compressed with GZipHelper, while the data uses ZipHelper. The
            // matching helper must be used to read each one back.
            _zippedCommandText = GZipHelper.CompressString(pCommandText);
        }
        /// <summary>
        /// Gets the executed query text.
        /// </summary>
        public string GetCommandText()
        {
            // The first decompression result is cached. If ZippedCommandData is assigned a new
            // value afterwards, this still returns the old text. If the first result is null it is
            // recomputed on each call.
            if (_commandTextCache == null)
                _commandTextCache = GZipHelper.DecompressString(_zippedCommandText);
            return _commandTextCache;
        }
    }
}
