/*
 * Holds one change log entry with its changed columns and writes both through ChangeLogDO and
 * ChangeLogColumnDO. The static members pass sync saves, and log queries by record or by date
 * range for institutions or persons, straight through to ChangeLogDO.
 */
using System;
using System.Collections.Generic;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public class ChangeLogBO : IBusinessObject
    {
        private ChangeLogVO _vo;

        #region IBusinessObject Members

        /// <summary>
        /// Unlike the other constructor, this one leaves _vo null, so Values must be assigned
        /// before Save or any access to its members.
        /// </summary>
        public ChangeLogBO() { } // Empty constructor required for serializing
        public ChangeLogBO(ChangeLogVO pVO) { _vo = (pVO == null) ? new ChangeLogVO() : pVO; }

        public ChangeLogVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        #endregion

        #region Static methods

        public static bool SyncSave(ChangeLogVO pVO)
        {
            return ChangeLogDO.Instance.SyncSave(pVO);
        }

        public static bool SyncSave(System.Data.DataRow pData)
        {
            return ChangeLogDO.Instance.SyncSave(pData);
        }

        public static List<ChangeLogVO> GetLog(Guid pRecId)
        {
            return ChangeLogDO.Instance.GetLog(pRecId);
        }

        public static List<ChangeLogVO> GetLogInstitutionByDate(DateTime from, DateTime to)
        {
            return ChangeLogDO.Instance.GetLogInstitutionByDate(from, to);
        }

        public static List<ChangeLogVO> GetLogPersonByDate(DateTime from, DateTime to)
        {
            return ChangeLogDO.Instance.GetLogPersonByDate(from, to);
        }

        /// <summary>
        /// Gets complete change log totally for given Contract.
        /// </summary>
        /// <param name="contractId">The contract id.</param>
        /// <param name="includeCommission">Include commissions in result.</param>
        public List<ChangeLogColumnVO> getCompleteLogForContract(Guid contractId, bool includeCommission)
        {
            return ChangeLogDO.Instance.getCompleteLogForContract(contractId, includeCommission);
        }

        #endregion

        /// <summary>
        /// The entry itself is saved first. Then each changed column is stamped with the entry's Id
        /// as ParentId and saved, which links the columns to their entry.
        /// </summary>
        public void Save(UserVO pChangeUser)
        {
            ChangeLogDO.Instance.Save(this.Values, pChangeUser);

            foreach (ChangeLogColumnVO lColVO in this.Values.ChangedColumns)
            {
                lColVO.ParentId = this.Values.Id;
                ChangeLogColumnDO.Instance.Save(lColVO, pChangeUser);
            }
        }
    }
}
