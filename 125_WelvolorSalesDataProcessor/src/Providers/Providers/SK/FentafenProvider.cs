/*
 * Covers two providers. Fentafen only forwards to the shared base preprocessing. FentafenPohoda
 * reads stock lines by column name from a data reader and then assigns each row to one of the
 * distributor's branches by matching the distributor text in the row. Initialize loads those
 * branches and must run before CheckLine, which uses them. Any distributor text the mapping does
 * not know stops processing with an exception.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.CZ;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System.Configuration.Provider;
using System.Data.Common;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
	/// <summary>
	/// Runs the shared Fentafen preprocessing with the flag set to false.
	/// </summary>
	public class Fentafen : FentafenBase
	{
		public override void PreProcess(InputFileInfo fileInfo)
		{
			this.PreProcess(fileInfo, false);
		}
	}

	public class FentafenPohoda : InputFileConverterProvider
	{
		private List<DistributorBranch> _branches;

		public override void Initialize(InputFileInfo fileInfo)
		{
			base.Initialize(fileInfo);
			// Loads all branches of the report file's distributor. Until this runs, _branches is
			// null and CheckLine would fail.
			_branches = CommonDao.ListBranches(fileInfo.ReportFile.DistributorBranch.Distributor).ToList();
		}

		public override List<StockInputRow> StockReadNextLine(DbDataReader reader)
		{
			var result = new StockInputRow();
			for (int i = 0; i < reader.FieldCount; i++)
			{
				object val = reader.GetValue(i);
				if (val == DBNull.Value)
				{
					continue;
				}
				switch (reader.GetName(i))
				{
					case "ProductCode":
						// ToString accepts numeric product codes. The other columns use direct
						// casts and throw InvalidCastException if the cell has a different type.
						result.ProductCode = val.ToString();
						break;
					case "ProductName":
						result.ProductName = (string)val;
						break;
					case "ToMarket":
						// The value is cast to double first, and the int cast truncates, so 12.7
						// becomes 12.
						result.ToMarket = (int)(double)val;
						break;
					case "Distributor":
						result.DistributorBranchCode = (string)val;
						break;
					case "Date":
						result.Date = DateTime.ParseExact((string)val, "dd.MM.yyyy", null);
						break;
				}
			}
			// Each reader line yields exactly one stock row.
			return [result];
		}
		public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
		{
			switch (row.DistributorBranchCode)
			{
				case "Unimed spol. s r.o.":
					// The match is a case-sensitive substring test on the branch name. Single
					// throws if no branch or more than one branch contains the text.
					row.DistributorBranch = _branches.Single(d => d.Name.Contains("Unimed"));
					break;
				case "UNIPHARMA Prievidza a.s.":
				case "UNIPHARMA - 1. slovenská lekárnická akciová spoločnosť":
					row.DistributorBranch = _branches.Single(d => d.Name.Contains("Unipharma"));
					break;
				case "MED - ART, spol. s r.o.":
					row.DistributorBranch = _branches.Single(d => d.Name.Contains("Med-Art"));
					break;
				case "PHOENIX Zdravot. Zásobovanie,a.s.":
					row.DistributorBranch = _branches.Single(d => d.Name.Contains("Phoenix"));
					break;
				case "PRINOLIO a.s.":
					row.DistributorBranch = _branches.Single(d => d.Name.Contains("Prinolio"));
					break;
				case "INFORAMA a.s.":
					row.DistributorBranch = _branches.Single(d => d.Name.Contains("Inforama"));
					break;
				case "CS Pharma s.r.o.":
				case "Interpharm Slovakia, a.s.":
					// These two distributors both go to the first loaded branch (First throws if
					// none were loaded), and their ToMarket is reset to 0.
					row.DistributorBranch = _branches.First();
					row.ToMarket = 0;
					break;
				default:
					// Any other text, including null, stops processing with the unknown value in
					// the message.
					throw new ProviderException(string.Format("Unknown distributor: '{0}'", row.DistributorBranchCode));
			}
		}
	}
}
