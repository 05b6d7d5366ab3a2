/*
 * Reads wholesaler stock rows per distributor and product and writes stock snapshots, all through
 * stored procedures. PopulateColumn, an override of the generic base, maps one named column onto
 * the VO. ListDateDescendingOrder applies optional filters and turns each returned row into a VO
 * via PopulateVO. SaveSingleSnap and ClearSnap write through their own procedures, and
 * PrepareSaveParameters refuses the base save path.
 */
using welvolor.dalnetix.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace welvolor.dalnetix.Data.Sql
{
    public class WholeSalerStockDO : BaseDOgeneric<WholeSalerStockDO, WholeSalerStockVO>
    {
        protected override int TableNo => 5030;

        protected override string TableName => "WHOLESALERSTOCK";

        /// <summary>
        /// Unknown column names are ignored. The casts require exact CLR types, so an int column
        /// must come back as Int32, not Int64 or decimal, or an InvalidCastException follows.
        /// </summary>
        public override void PopulateColumn(WholeSalerStockVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_5030": vo.Id = (Guid)value; break;
                case "ID_0600_PRODUCT": vo.Product = new TelsaVio.Core.Values.ProductVO((Guid)value); break;
                case "ID_5010_DISTRIBUTOR": vo.Distributor = new DistributorVO((Guid)value); break;
                case "DATE_5030": vo.Date = (DateTime)value; break;
                case "STOCK_5030": vo.Stock = (Int32)value; break;
                case "TOMARKET_5030": vo.ToMarket = (Int32)value; break;
                case "INMARKET_5030": vo.InMarket = (Int32)value; break;
                case "OUTMARKET_5030": vo.OutMarket = (Int32)value; break;
            }
        }

        /// <summary>
        /// Every filter is optional and is passed as is when null. The result is a deferred query,
        /// so PopulateVO runs each time the sequence is enumerated and produces new VOs each time.
        /// </summary>
        public IEnumerable<WholeSalerStockVO> ListDateDescendingOrder(
          Guid? distributorId = null,
          Guid? productId = null,
          Guid? productType = null,
          DateTime? from = null,
          DateTime? to = null)
        {
            DataSet dataset = SqlHelper.ExecuteDataset("proc_T5030_WHOLESALERSTOCK_listDateDescendingOrder", new List<SqlParameter>()
      {
        SqlHelper.createSqlParameter("@DATE_5030_FROM", SqlDbType.DateTime, from),
        SqlHelper.createSqlParameter("@DATE_5030_TO", SqlDbType.DateTime, to),
        SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier, distributorId),
        SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, productId),
        SqlHelper.createSqlParameter("@ID_0023_PRODUCTTYPE", SqlDbType.UniqueIdentifier, productType)
      }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // No result table or no rows gives an empty list instead of a projection.
            if (dataset.Tables.Count == 0 || dataset.Tables[0].Rows.Count == 0)
                return new List<WholeSalerStockVO>();
            return dataset.Tables[0].Rows.Cast<DataRow>().Select<DataRow, WholeSalerStockVO>(row => this.PopulateVO(row, true));
        }

        /// <summary>
        /// Uses a fixed timeout of 300 instead of COMMAND_TIMEOUT and discards the scalar result.
        /// </summary>
        public void SaveSingleSnap(DateTime date, Guid productId, Guid distributorId, int stock)
        {
            SqlHelper.ExecuteScalar("proc_T5030_WHOLESALERSTOCK_saveSnap", new List<SqlParameter>()
      {
        SqlHelper.createSqlParameter("@DATE_5030", SqlDbType.DateTime, date),
        SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier, distributorId),
        SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, productId),
        SqlHelper.createSqlParameter("@STOCK_5030", SqlDbType.Int, stock)
      }, CommandType.StoredProcedure, 300, false);
        }

        /// <summary>
        /// Passes only the distributor id, with the same fixed timeout and discarded result as
        /// SaveSingleSnap.
        /// </summary>
        public void ClearSnap(Guid distributorId)
        {
            SqlHelper.ExecuteScalar("proc_T5030_WHOLESALERSTOCK_clearSnap", new List<SqlParameter>()
      {
        SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier, distributorId)
      }, CommandType.StoredProcedure, 300, false);
        }
        /// <summary>
        /// Any save routed through the generic base ends here with NotSupportedException.
        /// </summary>
        protected override System.Collections.Generic.List<SqlParameter> PrepareSaveParameters(WholeSalerStockVO values)
        {
            // These rows are only read here.
            throw new System.NotSupportedException("Saving wholesaler stocks through the base class (SaveSingleSnap saves a snapshot) is not supported.");
        }
    }
}
