/*
 * One numbered chunk of data for a data check run item, with its item count, plus a plain class
 * describing one record by id, type number, change date, CRC and status.
 */
using System;
using TelsaVio.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Value
{
    /// <summary>
    /// Widnows Client
    /// </summary>
    public class DataCheckRunItemDataVO : BaseVO
    {
        public override string SyncName => "DataCheckRunItemData";
        public DataCheckRunItemVO RunItem { get; set; }
        public ItemDataType Type { get; set; }
        public string Data { get; set; }
        public int ItemCount { get; set; }
        public int ChunkNo { get; set; }
    }

    public class DataCheckRunItemDataItem
    {
        public string Id { get; set; }
        public int BeType { get; set; }
        public DateTime? ChangeDate { get; set; }
        public string CRC { get; set; }
        public string Status { get; set; }
    }
}
