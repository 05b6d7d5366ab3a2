/*
 * Loads product master data for a processed file into the product tables. Export runs the base
 * export and then the manufacturer and molecule exporters. It then writes products, product geo
 * units, product molecules and product legal entities, adding up the counts they return, and
 * finally flags orphaned product geo units. Each private Export method lists FieldDescriptors that
 * map a target column either to a source path and SQL type or to a fixed SQL expression.
 * BuildCommand turns that list into an insert followed by an update, keyed on the table's IDNO1
 * column and the file Id.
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
using System.Linq;
using System.Collections.Concurrent;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
	public class ProductDataExporter : BaseDataExporter
	{
		static readonly ILogger Log = Serilog.Log.ForContext<ProductDataExporter>();

		public override int Export(ProcessFile file)
		{
			int result = base.Export(file);

			// Both nested exporters receive the same file, and their counts are added into the
			// result.
			var exporter = new ManufacturerExporter();
			result += exporter.Export(file);

			var exporter2 = new MoleculeExporter();
			// C# evaluates the + operands left to right. So products are written before the three
			// tables whose descriptors carry Product/Id, and manufacturers and molecules are
			// written before all of them.
			result += exporter2.Export(file) +
			   ExportProducts(file) +
			   ExportProductGeoUnits(file) +
			   ExportProductMolecules(file) +
			   ExportProductLegalEntities(file);

			// Runs last so it sees the legal entity rows written just before; its result is not
			// counted.
			FixFlagForProductGeoUnit(file);

			return result;
		}

		private void FixFlagForProductGeoUnit(ProcessFile file)
		{
			// Sets FLAG_0617 to 'D' on every product geo unit that has no legal entity row for the
			// same product and geo unit. This covers the whole table, not just this file's rows.
			// For example, a product in two geo units with a legal entity in only one gets the
			// other row flagged.
			SqlHelper.ExecuteNonQuery("UPDATE T0617_PRODUCTGEOUNIT SET FLAG_0617 = 'D' WHERE ID_0617 IN (SELECT pgu.ID_0617 from T0617_PRODUCTGEOUNIT pgu WHERE NOT EXISTS (SELECT * FROM vw_T0618_PRODUCTLEGENTITY ple WHERE ple.ID_0110_GEOUNIT = pgu.ID_0110_GEOUNIT AND ple.ID_0600_PRODUCT = pgu.ID_0600_PRODUCT))", null, CommandType.Text, 300);
		}

		private int ExportProductMolecules(ProcessFile file)
		{
			// The sync connection supplies only the catalog name passed to BuildCommand.
			var dbName = GetConnectionSync();
			var fields = new List<FieldDescriptor>();
			// Each descriptor names the target column, the source path (such as Molecule/Id) and
			// the SQL type used for it.
			fields.Add(new FieldDescriptor("ID_0604", "Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("IDNO1_0604", "Idno1", "nvarchar(250)"));
			fields.Add(new FieldDescriptor("ID_0602_MOLECULE", "Molecule/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("ID_0600_PRODUCT", "Product/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("MASS_0604", "Mass", "decimal(12,4)"));
			fields.Add(new FieldDescriptor("MASS_UNIT_0604", "MassUnit", "nvarchar(10)"));
			fields.Add(new FieldDescriptor("VOLUME_0604", "Volume", "decimal(12,4)"));
			fields.Add(new FieldDescriptor("VOLUME_UNIT_0604", "VolumeUnit", "nvarchar(10)"));
			fields.Add(new FieldDescriptor("ADDDATE_0604", "CreatedDate", "datetime"));
			fields.Add(new FieldDescriptor("ADDUSER_0604", "CreatedUser", "nvarchar(50)"));
			fields.Add(new FieldDescriptor("CHANGEDATE_0604", "ChangedDate", "datetime"));
			fields.Add(new FieldDescriptor("CHANGEUSER_0604", "ChangedUser", "nvarchar(50)"));
			fields.Add(new FieldDescriptor("FLAG_0604", "Flag", "char(1)"));
			// A descriptor with no source and a fourth argument writes that literal SQL instead,
			// so every row gets ORIGIN 'C'.
			fields.Add(new FieldDescriptor("ORIGIN_0604", null, null, "'C'"));

			// The 604 and IDNO1_0604 arguments give BuildCommand the table code and the key
			// column; the insert part comes first in the batch.
			string cmd = BuildCommand(fields, QueryType.Insert, "T0604_PRODUCTMOLECULE", dbName.InitialCatalog, file.Id, 604, "IDNO1_0604") + 
				BuildCommand(fields, QueryType.Update, "T0604_PRODUCTMOLECULE", dbName.InitialCatalog, file.Id, 604, "IDNO1_0604");

			Log.Information("MDM ExportProductMolecules");
			// Returns what the helper returns for the whole batch, which becomes part of Export's
			// total.
			return TelsaVio.Data.Sql.SqlHelper.ExecuteNonQuery(cmd, null, CommandType.Text, 300);
		}

		private int ExportProductGeoUnits(ProcessFile file)
		{
			var dbName = GetConnectionSync();
			var fields = new List<FieldDescriptor>();
			fields.Add(new FieldDescriptor("ID_0617", "Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("LOCALNAME_0617", "LocalName", "nvarchar(500)"));
			fields.Add(new FieldDescriptor("IDNO1_0617", "Idno1", "nvarchar(250)"));
			fields.Add(new FieldDescriptor("ID_0110_GEOUNIT", "GeoUnit/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("ID_0600_PRODUCT", "Product/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("ADDDATE_0617", "CreatedDate", "datetime"));
			fields.Add(new FieldDescriptor("ADDUSER_0617", "CreatedUser", "nvarchar(50)"));
			fields.Add(new FieldDescriptor("CHANGEDATE_0617", "ChangedDate", "datetime"));
			fields.Add(new FieldDescriptor("CHANGEUSER_0617", "ChangedUser", "nvarchar(50)"));
			fields.Add(new FieldDescriptor("FLAG_0617", "Flag", "char(1)"));
			fields.Add(new FieldDescriptor("ORIGIN_0617", null, null, "'C'"));

			// Builds the same insert-then-update pair as the other tables, keyed on IDNO1_0617.
			// These are the rows that FixFlagForProductGeoUnit later re-flags.
			string cmd =
				BuildCommand(fields, QueryType.Insert, "T0617_PRODUCTGEOUNIT", dbName.InitialCatalog, file.Id, 617, "IDNO1_0617") +
				BuildCommand(fields, QueryType.Update, "T0617_PRODUCTGEOUNIT", dbName.InitialCatalog, file.Id, 617, "IDNO1_0617");

			Log.Information("MDM ExportProductGeoUnits");

			return TelsaVio.Data.Sql.SqlHelper.ExecuteNonQuery(cmd, null, CommandType.Text, 300);
		}

		private int ExportProductLegalEntities(ProcessFile file)
		{
			var dbName = GetConnectionSync();
			var fields = new List<FieldDescriptor>();
			fields.Add(new FieldDescriptor("ID_0618", "Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("ID_0110_GEOUNIT", "GeoUnit/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("ID_0600_PRODUCT", "Product/Id", "UNIQUEIDENTIFIER"));
			// LegalEntity/Id fills ID_0023_LEGALENTITY and Supplier/Id fills ID_5040_MANUFACTURER.
			// The pair of ID_0110_GEOUNIT and ID_0600_PRODUCT is what FixFlagForProductGeoUnit
			// matches on.
			fields.Add(new FieldDescriptor("ID_0023_LEGALENTITY", "LegalEntity/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("IDNO1_0618", "Idno1", "nvarchar(250)"));
			fields.Add(new FieldDescriptor("LOCALSKU_0618", "LocalSKU", "nvarchar(250)"));
			fields.Add(new FieldDescriptor("ID_5040_MANUFACTURER", "Supplier/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("ADDDATE_0618", "CreatedDate", "datetime"));
			fields.Add(new FieldDescriptor("ADDUSER_0618", "CreatedUser", "nvarchar(50)"));
			fields.Add(new FieldDescriptor("CHANGEDATE_0618", "ChangedDate", "datetime"));
			fields.Add(new FieldDescriptor("CHANGEUSER_0618", "ChangedUser", "nvarchar(50)"));
			fields.Add(new FieldDescriptor("FLAG_0618", "Flag", "char(1)"));
			fields.Add(new FieldDescriptor("ORIGIN_0618", null, null, "'C'"));

			string cmd =
				BuildCommand(fields, QueryType.Insert, "T0618_PRODUCTLEGENTITY", dbName.InitialCatalog, file.Id, 618, "IDNO1_0618") + 
				BuildCommand(fields, QueryType.Update, "T0618_PRODUCTLEGENTITY", dbName.InitialCatalog, file.Id, 618, "IDNO1_0618");

			Log.Information("MDM ExportProductLegalEntities");
			return TelsaVio.Data.Sql.SqlHelper.ExecuteNonQuery(cmd, null, CommandType.Text, 300);
		}

		private int ExportProducts(ProcessFile file)
		{
			var dbName = GetConnectionSync();
			var fields = new List<FieldDescriptor>();

			fields.Add(new FieldDescriptor("ID_0600", "Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("NAME_0600", "ProductName", "nvarchar(500)"));
			fields.Add(new FieldDescriptor("NO_0600", "No", "nvarchar(20)"));
			fields.Add(new FieldDescriptor("IDNO1_0600", "IdNo1", "nvarchar(100)"));
			fields.Add(new FieldDescriptor("IDNO2_0600", "IdNo2", "nvarchar(100)"));
			fields.Add(new FieldDescriptor("IDNO3_0600", "IdNo3", "nvarchar(100)"));
			fields.Add(new FieldDescriptor("ID_0023_PRODUCTTYPE", "Type/Id", "UNIQUEIDENTIFIER"));
			// Columns with a NULL fourth argument (brand, EAN, SUKL, DPH, B2BACTIVE) are written
			// as SQL NULL from the same list that feeds both commands.
			fields.Add(new FieldDescriptor("ID_0601_BRAND", null, null, "NULL"));
			fields.Add(new FieldDescriptor("ADDDATE_0600", "CreatedDate", "datetime"));
			fields.Add(new FieldDescriptor("ADDUSER_0600", "CreatedUser", "nvarchar(50)"));
			fields.Add(new FieldDescriptor("CHANGEDATE_0600", "ChangedDate", "datetime"));
			fields.Add(new FieldDescriptor("CHANGEUSER_0600", "ChangedUser", "nvarchar(50)"));
			fields.Add(new FieldDescriptor("FLAG_0600", "Flag", "char(1)"));
			fields.Add(new FieldDescriptor("ORIGIN_0600", null, null, "'C'"));
			fields.Add(new FieldDescriptor("SAP_0600", "SAP", "nvarchar(100)"));
			fields.Add(new FieldDescriptor("EAN_0600", null, null, "NULL"));
			fields.Add(new FieldDescriptor("SUKL_0600", null, null, "NULL"));
			fields.Add(new FieldDescriptor("PACKAGE_0600", "Package", "int"));
			fields.Add(new FieldDescriptor("DPH_0600", null, null, "NULL"));
			fields.Add(new FieldDescriptor("PIECESINPKG_0600", "PiecesPerPkg", "int"));
			// ID_5000_PRODUCT reads the same IdNo1 source as IDNO1_0600, but typed as int.
			fields.Add(new FieldDescriptor("ID_5000_PRODUCT", "IdNo1", "int"));
			fields.Add(new FieldDescriptor("DESC_0600", "Description", "nvarchar(max)"));
			fields.Add(new FieldDescriptor("B2BACTIVE_0600", null, null, "NULL"));
			fields.Add(new FieldDescriptor("DOSAGE_0600", "Dosage", "nvarchar(100)"));
			fields.Add(new FieldDescriptor("ID_0023_DOSAGEFORM", "DosageForm/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("ID_0023_ATCCODE", "AtcCode/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("ID_0023_PRODUCTCATEGORY", "ProductCategory/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("DOSAGE_FORM_DETAIL_0600", "DosageFormDetailed", "nvarchar(250)"));
			fields.Add(new FieldDescriptor("ID_0023_CONTAINER", "ContainerType/Id", "UNIQUEIDENTIFIER"));
			fields.Add(new FieldDescriptor("ID_5040_MANUFACTURER", "Manufacturer/Id", "UNIQUEIDENTIFIER"));

			string cmd =
				BuildCommand(fields, QueryType.Insert, "T0600_PRODUCT", dbName.InitialCatalog, file.Id, 600, "IDNO1_0600") +
				BuildCommand(fields, QueryType.Update, "T0600_PRODUCT", dbName.InitialCatalog, file.Id, 600, "IDNO1_0600");

			Log.Information("MDM ExportProducts");

			// Uses a timeout of 600, twice the 300 given to the other product tables.
			return TelsaVio.Data.Sql.SqlHelper.ExecuteNonQuery(cmd, null, CommandType.Text, 600);
		}
	}
}
