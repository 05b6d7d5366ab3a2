/*
 * Accumulates the text lines and item ids of one keyed part of a connector session. The text is
 * written to a UTF-8 file named after the key and the creation time.
 */
using System;
using System.Text;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public class ConnectorSessionDetailBO : IBusinessObject
    {
        private ConnectorSessionDetailVO _vo = new ConnectorSessionDetailVO();
        private StringBuilder _sb = new StringBuilder();

        #region IBusinessObject
        public ConnectorSessionDetailBO() { } // Empty constructor required for serializing
        public ConnectorSessionDetailBO(ConnectorSessionDetailVO pVO) { _vo = (pVO == null) ? new ConnectorSessionDetailVO() : pVO; }
        public ConnectorSessionDetailBO(ConnectorSessionBO pSession, string pKey) {
            _vo = new ConnectorSessionDetailVO();
            _vo.Key = pKey;
            _vo.Session = pSession.Values;
            // The timestamp has minute precision, so two details with the same key created within
            // the same minute get the same file name.
            _vo.FileName = pKey + "_" + DateTime.Now.ToString("yyyy-MM-dd_HHmm") + ".txt";
        }

        public ConnectorSessionDetailVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        #endregion
        public StringBuilder FileData { get { return _sb; } }

        public bool save(UserVO pChangeUser)
        {
            return true;
        }

        /// <summary>
        /// Appends the line exactly as given, without adding a line break. Each call also records
        /// the item id and counts one record.
        /// </summary>
        public void AddData(string pLine, Guid pItemId) 
        {
            _sb.Append(pLine);
            _vo.Items.Add(pItemId);
            _vo.RecordsCount++;
        }
        
        /// <summary>
        /// Overwrites any existing file with that name. The directory and file name are joined with
        /// a backslash.
        /// </summary>
        public bool SaveFile(string pDirectory) {
            System.IO.StreamWriter lOut = new System.IO.StreamWriter(pDirectory + "\\" + _vo.FileName, false, Encoding.UTF8);
            lOut.Write(_sb.ToString());
            lOut.Close();
            return true;
        }
    }
}
