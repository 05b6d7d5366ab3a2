/*
 * Builds the fix scripts for one data check run item from its stored server differences, and lists
 * data checks with details. PrepareFixScript loads the item's ServerDifference rows and handles
 * them in three parts. BeType 5000 rows become sales data periods. NewerAtServer and ServerOnly
 * rows become one select of ids to refresh. ClientOnly rows become refresh or delete statements.
 * BeType ids are resolved against BaseDO's list of types, and any unknown type stops the whole
 * preparation with an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Data.Sql;
using Dalnetix.WinClient.DataCheck.Data;
using Dalnetix.WinClient.DataCheck.Value;
using Serilog;
using dalnetix.Communication.Synchronization;

namespace Dalnetix.WinClient.DataCheck.Business
{
    /// <summary>
    /// Business object for data checks; besides its constructors it adds only static helpers that
    /// read through the data objects.
    /// </summary>
    public class DataCheckBO : BaseBO<DataCheckVO, DataCheckDO>
    {
        private static readonly ILogger log = Log.ForContext<DataCheckBO>();

        public DataCheckBO()
            : base()
        {
        }

        public DataCheckBO(DataCheckVO vo)
            : base(vo)
        {
        }

        /// <summary>
        /// Returns false when any Diff or NewerAtClient row remains, since those get no script; the
        /// caller applies the scripts.
        /// </summary>
        public static bool PrepareFixScript(DataCheckRunItemVO runItem, bool runImmediately, out string customScript, out string sqlScript, out List<ClientSalesDataFileRelationDTO> salesDataFix)
        {
            customScript = null;
            sqlScript = null;
            salesDataFix = null;
            // With no item, or no server differences, every output stays null and the result is
            // true.
            if (runItem == null || runItem.ServerDiffsCount == 0)
                return true;
            List<DataCheckRunItemDataItem> itemData = DataCheckRunItemDataBO.GetData(runItem, ItemDataType.ServerDifference);

            // Sales data
            if (itemData.Any(i => i.BeType == 5000))
            {
                // Only the ids of BeType 5000 rows are sent, and each returned row gives one
                // period by GeoUnitId.
                var ds = DataCheckDO.Instance.ListSalesDataPeriods(runItem.DataCheck, itemData.Where(i => i.BeType == 5000).Select(i => i.Id));
                if (ds != null && ds.Tables.Count > 0)
                {
                    salesDataFix = ds.Tables[0].Rows.Cast<System.Data.DataRow>()
                        .Select(r => new ClientSalesDataFileRelationDTO { DateFrom = (DateTime)r["MinDate"], DateTo = (DateTime)r["MaxDate"], GeounitId = (Guid)r["GeoUnitId"] }).ToList();
                }
                // Removing these rows keeps them out of both scripts and out of the return value.
                itemData.RemoveAll(i => i.BeType == 5000); // Process separately
            }

            StringBuilder script = new StringBuilder();

            List<BeTypeVO> syncTypes = BaseDO.Instance.ListBeTypes();
            // Each group yields its type and a quoted id list, e.g. ids a and b become 'a', 'b'; a
            // null type means the type list lacks that BeType.
            foreach (var refreshGroup in itemData.Where(i => i.Status == "NewerAtServer" || i.Status == "ServerOnly")
                                                .GroupBy(i => i.BeType)
                                                .Select(g => new Tuple<BeTypeVO, string>(syncTypes.FirstOrDefault(t => t.Id == g.Key), g.Aggregate(string.Empty, (current, next) => string.Format("{0}{1}'{2}'", current, string.IsNullOrEmpty(current) ? string.Empty : ", ", next.Id))))
                                                )
            {
                if (refreshGroup.Item1 == null)
                    throw new KeyNotFoundException("Unknown BeType");
                // Joins the per-type selects into one result set, so every line returns the same
                // ID_0001 column.
                if (script.Length > 0)
                    script.AppendLine("union all");
                // For type Id 12 with Key Item and no template this gives: select ID_0012 as
                // ID_0001 from T0012_Item where ID_0012 in ('a', 'b').
                script.AppendFormat("select ID_{0:0000} as ID_0001 from T{0:0000}_{1} where {2} in ({3})", 
                    refreshGroup.Item1.Id,
                    refreshGroup.Item1.Key,
                    string.IsNullOrEmpty(runItem.DataCheck.AlternativeKeySqlTemplate) ? string.Format("ID_{0:0000}", refreshGroup.Item1.Id) : runItem.DataCheck.AlternativeKeySqlTemplate,
                    refreshGroup.Item2
                    ).AppendLine();
            }
            // Empty string, not null, when no row needed a refresh; sqlScript below instead stays
            // null.
            customScript = script.ToString();

            script.Length = 0;
            foreach (var item in itemData.Where(i => i.Status == "ClientOnly"))
            {
                BeTypeVO beType = syncTypes.FirstOrDefault(t => t.Id == item.BeType);
                if (beType == null)
                    throw new KeyNotFoundException("Unknown BeType no: " + item.BeType);
                // Items controlled by sync (SyncFromClientOrder has value) are refreshed, the others deleted
                string format;
                // With a key template the item id is matched through that expression to find the
                // row id; otherwise it is used as the row id directly.
                if (!string.IsNullOrEmpty(runItem.DataCheck.AlternativeKeySqlTemplate))
                    format = beType.SyncFromClientOrder.HasValue
                        ? "declare @id uniqueidentifier\r\n                                                    select @id = ID_{1:0000} from T{1:0000}_{2} where {3} = {0}\r\n                                                    exec proc_T0001_BE_refresh_for_sync @ID_0001 = @id, @ID_0002 = {1}, @CHANGEUSER_0001 = 'DataAdmin', @EXISTS = NULL, @SYNCFROMCLIENT = 1"
                        : "declare @id uniqueidentifier\r\n                                                    select @id = ID_{1:0000} from T{1:0000}_{2} where {3} = {0}\r\n                                                    delete from T{1:0000}_{2} where ID_{1:0000} = @id";
                else
                    format = beType.SyncFromClientOrder.HasValue
                        ? "exec proc_T0001_BE_refresh_for_sync @ID_0001 = '{0}', @ID_0002 = {1}, @CHANGEUSER_0001 = 'DataAdmin', @EXISTS = NULL, @SYNCFROMCLIENT = 1"
                        : "delete from T{1:0000}_{2} where ID_{1:0000} = '{0}'";
                // Placeholders are 0 the item id, 1 the BeType padded to four digits, 2 the type
                // Key, 3 the template; each statement ends in its own go batch.
                script.AppendFormat(format, item.Id, item.BeType, beType.Key, runItem.DataCheck.AlternativeKeySqlTemplate).AppendLine().AppendLine("go");
            }
            if (script.Length > 0)
                sqlScript = script.ToString();
            return !itemData.Any(i => i.Status == "Diff" || i.Status == "NewerAtClient");
        }

        /// <summary>
        /// The optional range bounds pass unchanged to DataCheckDO.
        /// </summary>
        public static List<DataCheckVO> ListWithDetails(uint? from = null, uint? to = null)
        {
            return DataCheckDO.Instance.ListWithDetails(from, to);
        }

    }
}
