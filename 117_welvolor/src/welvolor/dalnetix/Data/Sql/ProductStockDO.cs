/*
 * Maps rows of the PRODUCTSTOCK table (number 611) onto ProductStockVO objects one column at a
 * time, and refuses saving by throwing NotSupportedException.
 */
using System;
using Microsoft.Data.SqlClient;

using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
	public class ProductStockDO: BaseDOgeneric <ProductStockDO, ProductStockVO>
	{
		protected override int TableNo
		{
			get { return 611; }
		}

		protected override string TableName
		{
			get { return "PRODUCTSTOCK"; }
		}

        /// <summary>
        /// Matches the column name exactly, and unmatched names change nothing. The casts unbox, so
        /// each value must arrive as exactly that type. For example, STOCK_0611 must be a boxed
        /// int, or InvalidCastException is thrown.
        /// </summary>
        public override void PopulateColumn(ProductStockVO vo, string columnName, object value)
		{
			switch (columnName)
			{
				case "ID_0611":
					vo.Id = (Guid)value;
					break;
							
				case "ID_0600_PRODUCT":
					vo.Product = new ProductVO ((Guid)value);
					break;
				case "STOCK_0611":
					vo.Stock = (int)value;
					break;
				case "VALIDFROM_0611":
					vo.ValidFrom = (DateTime)value;
					break;
				case "VALIDTO_0611":
					vo.ValidTo = (DateTime)value;
					break;
			}
          }
        protected override System.Collections.Generic.List<SqlParameter> PrepareSaveParameters(ProductStockVO values)
        {
            // These rows are only read here.
            throw new System.NotSupportedException("Saving product stocks is not supported.");
        }
    }
}
