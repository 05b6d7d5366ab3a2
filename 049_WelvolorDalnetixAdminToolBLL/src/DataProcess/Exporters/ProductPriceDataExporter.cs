/*
 * Loads product prices for a processed file into T0606_PRODUCTPRICE. The descriptor list maps each
 * column to a source path and SQL type, with ORIGIN fixed to 'C'. BuildCommand produces an insert
 * and then an update keyed on IDNO1_0606, and both run together as one batch.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;
using TelsaVio.Data.Sql;
using System.Xml.Serialization;
using Serilog;
using System.Collections.Concurrent;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
	public class ProductPriceDataExporter : BaseDataExporter
	{
		static readonly ILogger Log = Serilog.Log.ForContext<ProductPriceDataExporter>();

		public override int Export(ProcessFile file)
		{
			ExportProductPrices(file);

			// Always returns 0, whatever the batch affects, so a caller summing counts gets
			// nothing from prices.
			return 0;
		}

		private void ExportProductPrices(ProcessFile file)
		{
			var dbName = GetConnectionSync();
			var fields = new List<FieldDescriptor>();
			fields.Add(new FieldDescriptor("ID_0606", "Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("ID_0023_PRICETYPE", "Type/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("IDNO1_0606", "Idno1", "nvarchar(100)"));
			fields.Add(new FieldDescriptor("ID_0600_PRODUCT", "Product/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("ID_0110_GEOUNIT", "GeoUnit/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("PRICE_0606", "Price", "money"));
			fields.Add(new FieldDescriptor("CURRENCY_0606", "Currency", "char(3)"));
			fields.Add(new FieldDescriptor("VALIDFROM_0606", "ValidFrom", "datetime"));
			fields.Add(new FieldDescriptor("VALIDTO_0606", "ValidTo", "datetime"));
			fields.Add(new FieldDescriptor("ADDDATE_0606", "CreatedDate", "datetime"));
			fields.Add(new FieldDescriptor("ADDUSER_0606", "CreatedUser", "nvarchar(50)"));
			fields.Add(new FieldDescriptor("CHANGEDATE_0606", "ChangedDate", "datetime"));
			fields.Add(new FieldDescriptor("CHANGEUSER_0606", "ChangedUser", "nvarchar(50)"));
			fields.Add(new FieldDescriptor("FLAG_0606", "Flag", "char(1)"));
			fields.Add(new FieldDescriptor("ORIGIN_0606", null, null, "'C'"));

			string cmd = BuildCommand(fields, QueryType.Insert, "T0606_PRODUCTPRICE", dbName.InitialCatalog, file.Id, 606, "IDNO1_0606");
			// The update text is appended to the insert text, so both run in a single
			// ExecuteNonQuery call.
			cmd += BuildCommand(fields, QueryType.Update, "T0606_PRODUCTPRICE", dbName.InitialCatalog, file.Id, 606, "IDNO1_0606");

			Log.Information("MDM ExportProductPrices");
			// The full generated batch is logged at Debug level. This is the only record of the
			// exact SQL, since the helper's return value is not kept.
			Log.Debug(cmd);
			TelsaVio.Data.Sql.SqlHelper.ExecuteNonQuery(cmd, null, CommandType.Text, 300);
		}

	}
}
