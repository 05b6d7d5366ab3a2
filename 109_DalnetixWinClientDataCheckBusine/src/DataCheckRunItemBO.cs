/*
 * Business object for single run items. It passes finding, client run and check calls, fix script
 * preparation and DTO listing to DataCheckRunItemDO. The instance methods act on this object's
 * Values.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using Dalnetix.WinClient.DataCheck.Data;
using Dalnetix.WinClient.DataCheck.Value;
using Dalnetix.Core.Dao.Hibernate;
using TelsaVio.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Business
{
    public class DataCheckRunItemBO : BaseBO<DataCheckRunItemVO, DataCheckRunItemDO>
    {
        public DataCheckRunItemBO()
            : base()
        {
        }
        public DataCheckRunItemBO(DataCheckRunItemVO vo)
            : base(vo)
        {
        }

        public static List<DataCheckRunItemVO> Find(UserVO user, DataCheckStatus status)
        {
            return DataCheckRunItemDO.Instance.Find(user, status);
        }

        /// <summary>
        /// Hands this item's values and the change user to the data object's client run.
        /// </summary>
        public void RunClient(UserVO changeUser)
        {
            DataCheckRunItemDO.Instance.RunClient(Values, changeUser);
        }

        public void CheckClient(UserVO changeUser)
        {
            DataCheckRunItemDO.Instance.CheckClient(Values, changeUser);
        }

        /// <summary>
        /// Unlike DataCheckBO.PrepareFixScript, this overload returns sales data as a script string
        /// and no success flag.
        /// </summary>
        public static void PrepareFixScript(DataCheckRunItemVO runItem, out string customScript, out string sqlScript, out string SalesDataScript)
        {
            DataCheckRunItemDO.Instance.PrepareFixScript(runItem, out customScript, out sqlScript, out SalesDataScript);
        }

        public static List<DataCheckRunItemDto> ListDtosForRun(Guid DataCheckRunId)
        {
            return DataCheckRunItemDO.Instance.ListDtosForRun(DataCheckRunId);
        }
    }
}
