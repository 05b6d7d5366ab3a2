/*
 * Tracks one outgoing connector session and the detail objects created for it, each identified by
 * a string key. StartSend replaces the wrapped values with a fresh in-progress send session owned
 * by the given user. AddDetail then creates details that reference those values, and GetDetail
 * finds a detail again by its key.
 */
using System;
using System.Collections;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

namespace TelsaVio.Core.Objects
{
    public class ConnectorSessionBO : IBusinessObject {

        private ConnectorSessionVO _vo = new ConnectorSessionVO();
        /// <summary>
        /// Holds the details added through AddDetail, in the order they were added.
        /// </summary>
        private ArrayList _sesDetails = new ArrayList();
        
        #region IBusinessObject
        public ConnectorSessionBO() { } // Empty constructor required for serializing
        public ConnectorSessionBO(ConnectorSessionVO pVO) { _vo = (pVO == null) ? new ConnectorSessionVO() : pVO; }

        public ConnectorSessionVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        #endregion
        
        public bool save(UserVO pChangeUser)
        {
            return true;
        }

        public static ArrayList findAllForOwner(UserVO pOwner) 
        {
            return new ArrayList();
        }
        /// <summary>
        /// Call this before AddDetail, because each new detail keeps a reference to the current
        /// Values. Details added earlier still point at the session that was replaced here.
        /// </summary>
        public void StartSend(UserVO pUser) 
        {
            _vo = new ConnectorSessionVO();
            _vo.DateStart = DateTime.Now;
            _vo.Owner = pUser;
            _vo.Status = ConnectorSessionVO.ConnectorSessionStatus.InProgress;
            _vo.Direction = ConnectorSessionVO.ConnectorSessionDirection.Send;
            save(pUser);
        }

        public ConnectorSessionDetailBO AddDetail(string pKey) {
            ConnectorSessionDetailBO lDB = new ConnectorSessionDetailBO(this, pKey);
            _sesDetails.Add(lDB);
            return lDB;
        }

        /// <summary>
        /// Returns the first detail whose key equals pKey, using a case-sensitive comparison, or
        /// null when none matches.
        /// </summary>
        public ConnectorSessionDetailBO GetDetail(string pKey)
        {
            foreach (ConnectorSessionDetailBO lDet in _sesDetails) {
                if (lDet.Values.Key.Equals(pKey))
                    return lDet;
            }
            return null;
        }
    }
}
