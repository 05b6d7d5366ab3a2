/*
 * Maps wholesaler stock minimum rows onto WholeSalerStockMinVO for the generic base and refuses
 * saves through it.
 */
using welvolor.dalnetix.Core.Values;
using Microsoft.Data.SqlClient;
using System;

namespace welvolor.dalnetix.Data.Sql
{
    public class WholeSalerStockMinDO : BaseDOgeneric<WholeSalerStockMinDO, WholeSalerStockMinVO>
    {
        protected override int TableNo => 5031;

        protected override string TableName => "WHOLESALERSTOCKMIN";

        /// <summary>
        /// Columns not listed are ignored. Each cast needs the exact CLR type (Guid, Int32 or
        /// DateTime), or it throws InvalidCastException.
        /// </summary>
        public override void PopulateColumn(WholeSalerStockMinVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_5031": vo.Id = (Guid)value; break;
                case "ID_0600_PRODUCT": vo.Product = new TelsaVio.Core.Values.ProductVO((Guid)value); break;
                case "ID_5010_DISTRIBUTOR": vo.Distributor = new DistributorVO((Guid)value); break;
                case "MIN_5031": vo.Min = (Int32)value; break;
                case "VALIDFROM_5031": vo.ValidFrom = (DateTime)value; break;
                case "VALIDTO_5031": vo.ValidTo = (DateTime)value; break;
                case "ALERTLEVEL_5031": vo.AlertLevel = (Int32)value; break;
                case "MINTOUNLOCK_5031": vo.MinToUnlock = (Int32)value; break;
            }
        }
        /// <summary>
        /// Always throws, so the base save path cannot be used for this VO.
        /// </summary>
        protected override System.Collections.Generic.List<SqlParameter> PrepareSaveParameters(WholeSalerStockMinVO values)
        {
            // These rows are only read here.
            throw new System.NotSupportedException("Saving wholesaler stock minimums is not supported.");
        }
    }
}
