using System;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql.Finance.Contract;
using System.Data;

namespace TelsaVio.Core.Objects.Finance.Contract
{
    /// <summary>
    /// Contract entry business object; it only forwards sync and list calls to CoEntryDO and adds
    /// no logic of its own.
    /// </summary>
    public class CoEntryBO : IBusinessObject
    {
        #region Polja
        private CoEntryVO _vo = new CoEntryVO();
        #endregion

        #region Konstruktori
        public CoEntryBO()
        {
        }
        
        public CoEntryBO(CoEntryVO pVO)
        {
            // A null argument is replaced by an empty value object so Values is never null.
            _vo = pVO == null ? new CoEntryVO() : pVO;
        }
        #endregion

        #region Svojstva

        public CoEntryVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        #endregion

        #region Metode
        #region metode vezane za DataSync.exe

        /// <summary>
        /// Vrši sinhronizaciju ulaznog VO objekta.
        /// </summary>
        /// <param name="pVO">VO objekat koji treba sinhronizovati</param>
        /// <returns>Vraća true ukoliko je sinhronizacija VO objekta uspela.</returns>
        public static bool SyncSave(CoEntryVO pVO)
        {
            // The sync result comes straight from the data layer; no validation is done here.
            return CoEntryDO.Instance.SyncSave(pVO);
        }

        /// <summary>
        /// Sinhronizuje prosleđeni ulazni podatak tipa DataRow
        /// </summary>
        /// <param name="pData">Ulazni DataRow podataka</param>
        /// <returns>Vraća true ukoliko je uspešno izvršena sinhronizacija.</returns>
        static public bool SyncSave(DataRow pData)
        {
            // Raw DataRow input goes straight to the data layer without being mapped to a value
            // object first.
            return CoEntryDO.Instance.SyncSave(pData);
        }
        #endregion

        #region Metode za DalnetixCore servise

        public DataSet listForContracts(Guid[] contactIdList)
        {
            // Returns entries for all given contracts in one DataSet rather than one call per
            // contract.
            return CoEntryDO.Instance.listForContracts(contactIdList);
        }

        #endregion
        #endregion
    }
}
