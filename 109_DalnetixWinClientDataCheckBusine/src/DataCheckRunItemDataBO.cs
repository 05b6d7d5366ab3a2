/*
 * Business object for stored run item data. Its one helper reads an item's rows of a given kind
 * through DataCheckRunItemDataDO.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using Dalnetix.WinClient.DataCheck.Value;
using Dalnetix.WinClient.DataCheck.Data;
using Serilog;

namespace Dalnetix.WinClient.DataCheck.Business
{
    public class DataCheckRunItemDataBO: BaseBO<DataCheckRunItemDataVO, DataCheckRunItemDataDO>
    {
        public DataCheckRunItemDataBO()
            : base()
        {
        }

        public DataCheckRunItemDataBO(DataCheckRunItemDataVO vo)
            : base(vo)
        {
        }
        /// <summary>
        /// The type picks which rows come back, such as ServerDifference for fix scripts.
        /// </summary>
        public static List<DataCheckRunItemDataItem> GetData(DataCheckRunItemVO item, ItemDataType type)
        {
            return DataCheckRunItemDataDO.Instance.GetData(item, type);
        }
    }
}
