/*
 * Wraps a PharmacyChainVO and passes find, delete, save and list calls to the PharmacyChainDO
 * singleton. The static SyncSave overloads take a value object or a DataRow without creating a
 * wrapper.
 */
using System;
using System.Collections;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects {
    public class PharmacyChainBO : IBusinessObject
    {
        private PharmacyChainVO _vo = new PharmacyChainVO();


        public PharmacyChainBO()
        {
        }

        /// <summary>
        /// A null argument becomes an empty PharmacyChainVO, so _vo is never null after
        /// construction.
        /// </summary>
        public PharmacyChainBO(PharmacyChainVO pVO)
        {
            this._vo = pVO == null ? new PharmacyChainVO() : pVO;
        }


        public PharmacyChainVO Values
        {
            set { _vo = value; }
            get { return _vo; }
        }


        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        /// <summary>
        /// A new object returns false without a lookup. An already loaded object returns true.
        /// Anything else is looked up by find.
        /// </summary>
        public bool ensureLoaded()
        {
            if (_vo.IsNew)
                return false;

            return _vo.IsLoaded || find();
        }

        /// <summary>
        /// Replaces the wrapped object with one that holds only the given Id, so earlier values are
        /// dropped before the lookup fills it.
        /// </summary>
        public bool find(Guid pId) {
            this._vo = new PharmacyChainVO(pId);
            return find();
        }

        public bool find()
        {
            return PharmacyChainDO.Instance.find(_vo);
        }

        public bool delete(UserVO pChangeUser)
        {
            return PharmacyChainDO.Instance.delete(_vo, pChangeUser);
        }

        public static ArrayList listAll()
        {
            return PharmacyChainDO.Instance.listAll();
        }

        public bool save(UserVO pChangeUser)
        {
            return PharmacyChainDO.Instance.save(_vo, pChangeUser);
        }

        public static bool SyncSave(PharmacyChainVO pVO)
        {
            return PharmacyChainDO.Instance.SyncSave(pVO);
        }

        public static bool SyncSave(DataRow pData)
        {
            return PharmacyChainDO.Instance.SyncSave(pData);
        }
    }
}
