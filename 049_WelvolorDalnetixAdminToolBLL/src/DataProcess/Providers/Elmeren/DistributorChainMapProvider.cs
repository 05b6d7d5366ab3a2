/*
 * Imports distributor customer-code-to-chain mappings from the "CZ" worksheet of an Excel file as
 * create and update records over dated validity periods. Read takes one import date from the
 * sheet, then for each row opens a new period or adjusts stored periods that overlap or follow it,
 * and finally closes stored mappings the file no longer lists. Every distributor and code pair
 * seen is kept, both to reject repeats and to drive that closing pass. Convert stamps each record
 * with audit user and time.
 */
using TelsaVio.Core.Values.StructureRelationship;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.TransferOrders;
using welvolor.dalnetix.Data.Sql.TransferOrder;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Syncfusion.XlsIO;
using welvolor.dalnetix.Core.Objects.TransferOrder;
using Welvolor.SalesDataProcessor.Providers.Utils;
using welvolor.dalnetix.Core.Values.Trials;
using BaseVO = TelsaVio.Core.Values.BaseVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Elmeren
{
	public class DistributorChainMapProvider : BaseFileInputProvider
	{

		private const string WorksheeetName = "CZ";
		private DateTime date = DateTime.MinValue;
		/// <summary>
		/// Distributor Id and customer code pairs already read; a repeated pair aborts the import.
		/// </summary>
		private HashSet<KeyValuePair<Guid, string>> AlreadyProcessedCodeChains = new HashSet<KeyValuePair<Guid, string>>();
		private string distributorKey;
		public DistributorChainMapProvider() : base() { }
		private const string ChainImporterSuffix = "Imp";
		private string ChangeUser
		{
			get { return string.Format("{0}{1}", distributorKey, ChainImporterSuffix); }
		}

		public override IEnumerable<object> Read()
		{
			var document = ExcelUtil.Open(LocalFile);
			try
			{
				var sheetImport = document.Worksheets[WorksheeetName];
				// The date is the second cell of the first row; a missing sheet or unparsable
				// value becomes an invalid format error, and the time part is dropped so
				// comparisons work on whole days.
				date = DateTime.Parse(sheetImport.Rows[0].Cells[1].Value).Date;
			}
			catch
			{
				throw new InvalidImportFileException("Invalid format");
			}

            // Row 3 of the sheet becomes the column names, and formula cells export their computed
            // values.
            DataTable data = document.Worksheets[WorksheeetName].ExportDataTable(3, 1, document.Worksheets[WorksheeetName].Rows.Length - 2, document.Worksheets[WorksheeetName].Columns.Length, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);
			foreach (DataRow row in data.Rows) {
				// Reading stops at the first row whose code cell exports as DBNull, so rows after
				// a gap are ignored.
				if (row[0] == DBNull.Value)
				{
					break;
				}
				string code = row[0].ToString().Trim();
				string distributorName = row[2].ToString().Trim();
				string chain = row[3].ToString().Trim();

				// SingleOrDefault throws if two distributors share the name; no match aborts the
				// import.
				DistributorVO distributor = DistributorBO.List().Where(distrib => distrib.Name == distributorName).SingleOrDefault();
				
				if (distributor == null)
				{
					throw new InvalidImportFileException(string.Format("distributor {0} not found", distributorName));
				}

				KeyValuePair<Guid, string> pair = new KeyValuePair<Guid, string>(distributor.Id, code);
				if (AlreadyProcessedCodeChains.Contains(pair))
				{
					throw new ProcessException(string.Format("import file contains customer number {0} more than once", code));
				}
				AlreadyProcessedCodeChains.Add(pair);
				// An unset ValidTo of DateTime.MinValue is treated as open-ended, so the collision
				// check below counts it as still running.
				var codeChains = DistributorInstitutionCodeChainBO.FindBy(distributor, code).Select(dicc => {
					if (dicc.ValidTo == DateTime.MinValue)
					{
						dicc.ValidTo = DateTime.MaxValue;
					}
					return dicc;
				}).ToList();
				
				if (codeChains.Count == 0)
				{					
					var newcodeChain = new DistributorInstitutionCodeChainVO { Distributor = distributor, CustomerCode = code, Chain = chain, ValidFrom = date, ValidTo = DateTime.MaxValue };
					
					yield return new RecordObject(newcodeChain, RecordType.Create);
				}
				else
				{
					// Ordering by ValidFrom lets the first later-starting period set the new
					// period's end in the loop below.
					var stored = GetCollidingCodeChains(codeChains, date).OrderBy(dicc => dicc.ValidFrom);
					DateTime? validto = null;
					bool skip = false;
					foreach (DistributorInstitutionCodeChainVO cc in stored)
					{
						//stare casy starsie za jeho datum transaction
						if (cc.ValidFrom.Date < date)
						{
							// The same chain, ignoring case, keeps the running period and
							// suppresses a new one; a different chain closes it the day before,
							// e.g. an import date of day 10 gives ValidTo day 9.
							if (string.Compare(chain, cc.Chain, CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase) == 0)
							{
								skip = true;
							}
							else
							{
								cc.ValidTo = date.AddDays(-1);
								yield return new RecordObject(cc, RecordType.Update);
							}

						}
						else if (cc.ValidFrom.Date == date)
						{
							// A period starting exactly on the import date is overwritten in place
							// instead of duplicated.
							cc.Chain = chain;
							skip = true;
							yield return new RecordObject(cc, RecordType.Update);
						}
						else
						{
							//ak bol validfrom toho od nasledujuceho dna, tak bude platit od dna co prichadza. ak za nim bol este dalsi, tak tento potom skonci v jeho validfrom -1
							if (!validto.HasValue)
								validto = cc.ValidFrom.AddDays(-1);
						}
					}
					// Without a later-starting period, the new mapping is open-ended. With one, it
					// ends the day before that period starts. With several, the first one in
					// ValidFrom order sets the end.
					if (skip == false)
					{
						var newcodeChain = new DistributorInstitutionCodeChainVO { Distributor = distributor, CustomerCode = code, Chain = chain, ValidFrom = date, ValidTo = validto.HasValue ? validto.Value : DateTime.MaxValue };
						
						yield return new RecordObject(newcodeChain, RecordType.Create);
					}
				}

			}

			// Runs after all rows are read, so the pair set is complete. Every stored mapping
			// missing from the file and still valid on the import date is closed the day before it.
			foreach (var codeChain in DistributorInstitutionCodeChainBO.List())
			{
				if (!AlreadyProcessedCodeChains.Any(x => x.Key == codeChain.Distributor.Id && x.Value == codeChain.CustomerCode)
					&& codeChain.ValidFrom.Date <= date
					&& (codeChain.ValidTo == DateTime.MinValue || codeChain.ValidTo.Date >= date))
				{
					codeChain.ValidTo = date.AddDays(-1);
					yield return new RecordObject(codeChain, RecordType.Update);
				}
			}
		}

		/// <summary>
		/// Returns null for null input; otherwise keeps periods for which IsValidInclusive holds on
		/// the date, plus those starting after it.
		/// </summary>
		private IEnumerable<DistributorInstitutionCodeChainVO> GetCollidingCodeChains(IEnumerable<DistributorInstitutionCodeChainVO> codeChains, DateTime date)
		{
			if (codeChains == null)
				return null;
			else
				return codeChains.Where(cc => cc.IsValidInclusive(date) || cc.ValidFrom.Date > date);
		}


		public override void GatherData()
		{			
		}

		public override ExportRecord Convert(object record)
		{
			RecordObject recob = (RecordObject) record;
			// Create becomes Insert and gets creation stamps; every other record type is marked
			// Mapped. All records share one timestamp for ChangedDate.
			var converted = new ExportRecord<DistributorInstitutionCodeChainVO>
			{
				BeType = (int)StructureRelationshipBeTypeVO.BusinessEntityTypeEnum.DISTRIBUTOR_INSTITUTIONCODE_CHAIN,
				Object = (DistributorInstitutionCodeChainVO)recob.Object,
				ProcessFileId = LocalFileId,
				DalnetixId = ((BaseVO)recob.Object).Id,
				Status = recob.Record == RecordType.Create ? RecordStatus.Insert : RecordStatus.Mapped
			};
			if (recob.Record == RecordType.Delete)
			{
				((BaseVO)recob.Object).Flag = "D";
			}
			DateTime now = DateTime.Now;
			if (converted.Status == RecordStatus.Insert)
			{
				((BaseVO)recob.Object).CreatedUser = ChangeUser;
				((BaseVO)recob.Object).CreatedDate = now;
			}
			((BaseVO)recob.Object).ChangedUser = ChangeUser;
			((BaseVO)recob.Object).ChangedDate = now;
			return converted;
		}

		public override void ValidateStructure()
		{}
	}

}
