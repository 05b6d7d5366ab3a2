/*
 * Saves data check runs with their items and reads run status through DataCheckRunDO. Status reads
 * return either one summarised DataCheckStatus or the whole list. A user and section query the
 * current state, and a run queries its history. Listing methods pass date and range filters
 * straight to the data object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using Dalnetix.WinClient.DataCheck.Data;
using Dalnetix.WinClient.DataCheck.Value;
using Dalnetix.Core.Dao.Hibernate;
using TelsaVio.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Business
{
    public class DataCheckRunBO : BaseBO<DataCheckRunVO, DataCheckRunDO>
    {
        public DataCheckRunBO()
            : base()
        {
        }

        public DataCheckRunBO(DataCheckRunVO vo)
            : base(vo)
        {
        }
       
        /// <summary>
        /// Saves the run, then each of its items, within one transaction scope. Complete is reached
        /// only when every save returned without exception.
        /// </summary>
        public void SaveWithItems(UserVO changeUser)
        {
            using (NHibernateTransactionScope scope = new NHibernateTransactionScope())
            {
                Save(changeUser);
                foreach (DataCheckRunItemVO item in Values.Items)
                {
                    DataCheckRunItemDO.Instance.Save(item, changeUser);
                }
                scope.Complete();
            }
        }

        /// <summary>
        /// Uses the first returned run's CalculatedStatus; a null or empty result gives NoData.
        /// </summary>
        public static DataCheckStatus GetStatus(UserVO user, SectionType section)
        {
            List<DataCheckRunVO> status = DataCheckRunDO.Instance.GetStatus(user, section, null);

            if (status == null || status.Count <= 0)
                return DataCheckStatus.NoData;

            return status[0].CalculatedStatus;
        }

        /// <summary>
        /// Queries the RunHistory section for this run only, with no user, and the first row
        /// decides.
        /// </summary>
        public static DataCheckStatus GetStatus(DataCheckRunVO run)
        {
            List<DataCheckRunVO> status = DataCheckRunDO.Instance.GetStatus(null, SectionType.RunHistory, run);

            if (status == null || status.Count <= 0)
                return DataCheckStatus.NoData;

            return status[0].CalculatedStatus;
        }

        /// <summary>
        /// Same query as GetStatus for a user and section, but returns all rows, possibly null.
        /// </summary>
        public static List<DataCheckRunVO> GetStatusList(UserVO user, SectionType section)
        {
            return DataCheckRunDO.Instance.GetStatus(user, section, null);
        }

        public static List<DataCheckRunVO> GetStatusList(DataCheckRunVO run)
        {
            return DataCheckRunDO.Instance.GetStatus(null, SectionType.RunHistory, run);
        }

        public static List<DataCheckRunVO> ListWithDetails(DateTime dateFrom, DateTime dateTo, uint? rangeFrom = null, uint? rangeTo = null)
        {
            return DataCheckRunDO.Instance.ListWithDetails(dateFrom, dateTo, rangeFrom, rangeTo);
        }

        public static List<DataCheckRunDto> ListDtos(DateTime from, DateTime to)
        {
            return DataCheckRunDO.Instance.ListDtos(from, to);
        }
    }
}
