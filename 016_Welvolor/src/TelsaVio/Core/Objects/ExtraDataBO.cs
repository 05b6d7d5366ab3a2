/*
 * Business object around one ExtraDataVO. It loads the VO by id or by owner and key, saves and
 * deletes it through ExtraDataDO.Instance, and forwards sync saves of VOs or data rows. Lookups
 * replace the held VO before querying, so earlier state is discarded.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public class ExtraDataBO : IBusinessObject
    {

        #region Variables

        protected ExtraDataVO _vo = new ExtraDataVO();

        #endregion

        #region Constructors

        public ExtraDataBO() { }

        public ExtraDataBO(ExtraDataVO pVO)
        {
            _vo = pVO == null ? new ExtraDataVO() : pVO;
        }

        #endregion

        #region Properties

        public ExtraDataVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false for a new VO without a query, true when it is already loaded, and
        /// otherwise the result of find() on the current id.
        /// </summary>
        public bool ensureLoaded()
        {
            if (_vo.IsNew)
            {
                return false;
            }
            return _vo.IsLoaded || find();
        }

        public bool find()
        {
            return ExtraDataDO.Instance.find(_vo);
        }

        public bool find(Guid pId)
        {
            _vo = new ExtraDataVO(pId);
            return find();
        }

        public bool save(UserVO pChangeUser, bool pChangeLog)
        {
            // The change-log flag is passed through unchanged, and the result is exactly what the
            // data object reports.
            return ExtraDataDO.Instance.save(_vo, pChangeUser, pChangeLog);
        }

        public bool delete(UserVO pChangeUser, bool pChangeLog)
        {
            return ExtraDataDO.Instance.delete(_vo, pChangeUser, pChangeLog);
        }

        public bool find(IValueObject pOwner, string pKey)
        {
            // A fresh VO carrying only the key and owner serves as the lookup criterion.
            _vo = new ExtraDataVO();
            _vo.Key = pKey;
            _vo.Owner = pOwner;
            
            return ExtraDataDO.Instance.findByOwnerAndKey(_vo);
        }

        public static ArrayList findAllByOwnerAndKey(Guid id, string pKey)
        {
            // Static lookup by owner id that returns every matching record in an ArrayList rather
            // than a single one.
            return ExtraDataDO.Instance.findAllByOwnerAndKey(id, pKey);
        }
        
        public static bool SyncSave(ExtraDataVO pVO)
        {
            return ExtraDataDO.Instance.SyncSave(pVO);
        }

        public static bool SyncSave(DataRow pData)
        {
            return ExtraDataDO.Instance.SyncSave(pData);
        }
        #endregion
    }
}
