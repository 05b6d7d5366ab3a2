/*
 * Rebuilds Fentafen workbooks into one flat table before anything is read. PreProcess takes the
 * non-zero stock rows for the report month from the FentafenSklad sheet and, when asked, the
 * to-market rows from the Fentafen sheet, then saves the table over the downloaded file.
 * StockReadNextLine reads that table's columns into one stock row per record, and CheckLine stamps
 * every row with the report date. The Fentafen subclass loads the distributor's branches in
 * Initialize and resolves each row's partner to a branch in CheckLine, so Initialize has to run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Utils;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
	/// <summary>
	/// Fentafen workbooks are rebuilt into one table with stock rows and, if requested, to-market
	/// rows for the report month.
	/// </summary>
	public abstract class FentafenBase : InputFileConverterProvider
	{

		/// <summary>
		/// includeToMarket decides whether the Fentafen sheet is read at all; without it the output
		/// holds stock rows only.
		/// </summary>
		protected void PreProcess(InputFileInfo fileInfo, bool includeToMarket)
		{
			DataTable newTable = new DataTable();
			newTable.Columns.Add("Distributor", typeof(string));
			newTable.Columns.Add("ProductCode", typeof(string));
			newTable.Columns.Add("ProductName", typeof(string));
			newTable.Columns.Add("Stock", typeof(int));
			newTable.Columns.Add("ToMarket", typeof(int));

			// The month is formatted as yyyyMM, so the Měsíc text has to match that exact
			// six-digit form. Množství is compared as text against '0'.
			DataView stockView = new DataView(ExcelUtil.Read(fileInfo.DownloadPath, "FentafenSklad"), string.Format("Množství <> '0' and Měsíc = '{0:yyyyMM}'", fileInfo.ReportFile.DateOfSale), "", DataViewRowState.CurrentRows);
			foreach (DataRowView stockRow in stockView)
			{
				DataRow row = newTable.NewRow();
				
				row["ProductCode"] = stockRow["PDK"];
				row["ProductName"] = stockRow["Název výrobku"];
				row["Stock"] = Convert.ToInt32(stockRow["Množství"]);
				// Stock rows carry zero ToMarket and no distributor, and to-market rows carry zero
				// Stock, so each output row holds a single measure.
				row["ToMarket"] = 0;
				
				newTable.Rows.Add(row);
			}

			if (includeToMarket)
			{
				// Partner <> '' drops rows without a distributor, which CheckLine in the subclass
				// would otherwise have nothing to resolve.
				DataView toMarketView = new DataView(ExcelUtil.Read(fileInfo.DownloadPath, "Fentafen"), string.Format("Partner <> '' and Měsíc = '{0:yyyyMM}' and Množství <> '0'", fileInfo.ReportFile.DateOfSale), "", DataViewRowState.CurrentRows);
				foreach (DataRowView toMarketRow in toMarketView)
				{
					DataRow row = newTable.NewRow();

					row["Distributor"] = toMarketRow["Partner"];
					row["ProductCode"] = toMarketRow["PDK"];
					row["ProductName"] = toMarketRow["Název"];
					row["Stock"] = 0;
					row["ToMarket"] = Convert.ToInt32(toMarketRow["Množství"]);

					newTable.Rows.Add(row);
				}
			}

			// This overwrites the downloaded file, so later reading sees only the rebuilt table
			// and not the original sheets.
			ExcelUtil.SaveDataTable(fileInfo.DownloadPath, newTable);
		}
		
		public override List<Providers.InputFileProviders.StockInputRow> StockReadNextLine(DbDataReader reader)
		{
			Providers.InputFileProviders.StockInputRow data = new Providers.InputFileProviders.StockInputRow();

			for (int i = 0; i < reader.FieldCount; i++)
			{
				object val = reader.GetValue(i);

				if (val != DBNull.Value)
				{
					switch (reader.GetName(i))
					{
						case "ProductCode":
							data.ProductCode = val.ToString();
							break;

						case "ProductName":
							data.ProductName = (string)val;
							break;

						case "Stock":
							// The double-then-int cast expects the reader to return numbers as
							// double and throws on any other type. It truncates toward zero, so
							// 3.9 becomes 3.
							data.Stock = (int) (double)val;
							break;
						case "ToMarket":
							data.ToMarket = (int)(double)val;
							break;
						case "Distributor":
							data.DistributorBranchCode = (string)val;
							break;
					}
				}
			}

			return new List<Providers.InputFileProviders.StockInputRow>(new[] { data });
		}

		public override void CheckLine(InputFileInfo fileInfo, Providers.InputFileProviders.StockInputRow row)
		{
			// The rebuilt table has no date column, so every row takes the report's sale date.
			row.Date = fileInfo.ReportFile.DateOfSale;
		}
	}

	public class Fentafen : FentafenBase
	{
	    /// <summary>
	    /// Filled in Initialize and used by CheckLine, and it stays null until Initialize has run.
	    /// </summary>
	    private IQueryable<DistributorBranch> branches;
		public override void CheckLine(InputFileInfo fileInfo, Providers.InputFileProviders.StockInputRow row)
		{
			base.CheckLine(fileInfo, row);
		    if (!string.IsNullOrWhiteSpace(row.DistributorBranchCode))
		    {
		        // Single needs exactly one branch whose name contains the partner text. A partner
		        // string found in two branch names, or in none, throws.
		        row.DistributorBranch = branches.Single(b => b.Name.Contains(row.DistributorBranchCode));
		    }
		}

		public override void Initialize(InputFileInfo fileInfo)
		{
			base.Initialize(fileInfo);
		    branches = CommonDao.ListBranches(fileInfo.ReportFile.DistributorBranch.Distributor);
		}

		public override void PreProcess(InputFileInfo fileInfo)
		{
			// Passes true, so to-market rows are included alongside stock.
			PreProcess(fileInfo, true);
		}
	}
}
