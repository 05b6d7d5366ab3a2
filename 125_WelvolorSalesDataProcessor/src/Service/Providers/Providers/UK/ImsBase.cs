/*
 * Base for providers that import zipped text exports from the shared folder in two stages.
 * GetNewFilesAsync unpacks each zip matching the pattern and reads period.txt to get a date range
 * through the subclass's GetPeriodDate. It stores every other text file as a report file for that
 * range, then moves the zip into the imported subfolder. ReadSales later returns rows only for a
 * file whose name contains "transaction". It rejects periods already imported as transaction
 * files, loads each required measure file from this branch's other report files in the same range,
 * and passes both to the subclass's ReadSales. The measure files therefore have to be stored
 * before the transaction file is read.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Dalnetix.Core;
using NHibernate.Linq;
using Serilog;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.UK
{
    [ImportSupport]
    public abstract class ImsBase : InputFileConverterProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ImsBase>();
        /// <summary>
        /// Available to subclasses; nothing in this class reads it.
        /// </summary>
        protected static readonly CultureInfo Culture = new CultureInfo("en-GB");
        private readonly string _filePattern;
	    /// <summary>
	    /// Positional column names for transaction lines; a null entry discards that column. They
	    /// must include "PERIODID", or ReadSales throws a KeyNotFoundException.
	    /// </summary>
	    private readonly string[] _dataColumnNames;
	    /// <summary>
	    /// Each key is matched as a substring of a stored file's original name, and its value holds
	    /// that file's positional column names.
	    /// </summary>
	    private readonly Dictionary<string, string[]> _mesureFilesWithColumnNames;

	    /// <summary>
	    /// Receives the six-character prefix of a period line; start selects whether the start or
	    /// end of that period is returned.
	    /// </summary>
	    protected abstract DateTime GetPeriodDate(string name, bool start);

		protected abstract IEnumerable<SalesInputRow> ReadSales(IEnumerable<Dictionary<string, string>> data, Dictionary<string, List<Dictionary<string, string>>> measures);

	    protected ImsBase(string filePattern, string[] dataColumnNames, Dictionary<string, string[]> mesureFilesWithColumnNames)
	    {
		    _filePattern = filePattern;
		    _dataColumnNames = dataColumnNames;
		    _mesureFilesWithColumnNames = mesureFilesWithColumnNames;

		    NullRecordEndsProcessing = true;
		    ProcessAsReader = false;
	    }

	    public override async Task GetNewFilesAsync(DistributorBranch branch, CancellationToken cancellationToken)
		{
			try
			{
				// The outer catch logs a failure here, such as an unreachable share, and returns
				// without rethrowing. A cancellation skips the per-zip catch and is also logged
				// there, so the method completes instead of throwing.
				var zipFiles = Directory.GetFiles(Fentafen.FileSharePath, _filePattern);
				var importedPath = Path.Combine(Fentafen.FileSharePath, "imported");
				foreach (var zip in zipFiles)
				{
					try
					{
					var zipTemp = FileUtil.GetTempDirectory();
					FileUtil.UnpackArchive(zip, zipTemp);
					var txtFiles = Directory.GetFiles(zipTemp, "*.txt");
					// Matches any name ending in "period.txt", ignoring case.
					var periodFile = txtFiles.FirstOrDefault(f => f.ToLowerInvariant().EndsWith("period.txt"));
					if (periodFile == null)
					{
						Log.Warning("There is no period.txt file within: " + zip);
						continue;
					}
					var periodLines = File.ReadAllLines(periodFile);
					// Only lines longer than six characters count, cut to their first six; the
					// first gives the start date, the last the end. If no line qualifies, indexing
					// throws and the per-zip catch logs it, leaving the zip in place.
					periodLines = periodLines.Where(l => l.Length > 6).Select(l => l.Substring(0, 6)).ToArray();
					var minDate = GetPeriodDate(periodLines[0], true);
					var maxDate = GetPeriodDate(periodLines[periodLines.Length - 1], false);
					foreach (var path in txtFiles)
					{
						if (Path.GetFileNameWithoutExtension(path).ToLowerInvariant() == "period")
							continue;
						// Each stored file carries the period range and the branch, and every
						// subclass records the same provider name.
						await ReportFileDao.UpdateAsync(minDate, Path.GetFileName(path), File.ReadAllBytes(path), TypeOfFile.Report, maxDate, branch, nameof(ImsBase), cancellationToken);
					}
					// If the name is taken, the date range is appended, so "x.zip" becomes "x_<min
					// yyyyMMdd>_<max yyyyMMdd>.zip". If that name is also taken, a GUID is
					// appended to it.
					var importedFilename = Path.Combine(importedPath, Path.GetFileName(zip));
					if (File.Exists(importedFilename))
					{
						importedFilename = Path.Combine(importedPath, $"{Path.GetFileNameWithoutExtension(importedFilename)}_{minDate:yyyyMMdd}_{maxDate:yyyyMMdd}{Path.GetExtension(importedFilename)}");
						if (File.Exists(importedFilename))
							importedFilename = Path.Combine(importedPath, $"{Path.GetFileNameWithoutExtension(importedFilename)}_{Guid.NewGuid()}{Path.GetExtension(importedFilename)}");
					}
					// The zip is moved only after all of its files are stored, so a zip that fails
					// earlier stays on the share and is picked up again on the next run.
					File.Move(zip, importedFilename);
					}
					catch (Exception ex) when (!(ex is OperationCanceledException))
					{
						// A failing zip is logged and left on the share; later zips are still processed.
						Log.Error(ex, "Failed to import " + zip + ": " + ex.Message);
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, ex.Message);
			}
		}

		public override Task<ReportFile> GetExistingFile(DateTime dateOfSale, string filename, byte[] content, TypeOfFile typeOfFile, DateTime lastDateOfSale, DistributorBranch branch, CancellationToken cancellationToken)
		{
			// Matches on original name, type and branch within the date range and ignores the
			// content; the result is null when nothing matches.
			return ReportFileDao.List(dateOfSale, lastDateOfSale)
					.Where(f => f.OriginalFilename == filename && f.FileType == typeOfFile && f.DistributorBranch == branch)
					.FirstOrDefaultAsync(cancellationToken);
		}

		public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
		{
			// The extension comparison is case-sensitive, so ".TXT" is rejected.
			if (Path.GetExtension(fileInfo.DownloadPath) != ".txt")
				throw new ArgumentOutOfRangeException($"Only txt files supported, received: {fileInfo.ReportFile.OriginalFilename}");
			if (!Path.GetFileNameWithoutExtension(fileInfo.ReportFile.OriginalFilename).ToLowerInvariant().Contains("transaction"))
			{
				// Measure and other non-transaction files produce no rows. AllowEmptyFile is not
				// reset here, so it remains set on this instance.
				AllowEmptyFile = true;
				return new SalesInputRow[0];
			}
			var transactionData = ReadFile(File.ReadAllBytes(fileInfo.DownloadPath), _dataColumnNames);
			foreach (var filename in transactionData.Select(l => l["PERIODID"]).Distinct())
			{
				// One transaction-file lookup runs for each distinct period; any name match aborts
				// the import.
				if (TransactionFileDao.List(fileInfo.ReportFile.DistributorBranch).Any(f => f.OriginalFilename == filename))
					throw new ProviderException($"TransactionFile {filename} already imported");
			}
			// Loads the content of every other report file for the same branch and date range,
			// excluding the file being read.
			var filesContent = ReportFileDao.List(fileInfo.ReportFile.DateOfSale, fileInfo.ReportFile.LastDateOfSale)
                    .Where(f => f.DistributorBranch.Id == fileInfo.ReportFile.DistributorBranch.Id && f.Id != fileInfo.ReportFile.Id)
					.Select(f => new {f.OriginalFilename, f.Content})
					.ToList();
			var measures = new Dictionary<string, List<Dictionary<string, string>>>();
			foreach (var kvp in _mesureFilesWithColumnNames)
			{
				// The first file whose name contains the key is used; a missing measure file
				// throws.
				var file = filesContent.FirstOrDefault(f => f.OriginalFilename.Contains(kvp.Key))?.Content;
				if (file == null)
					throw new ProviderException($"Can't find file {kvp.Key}");
				var name = ReadFile(file, kvp.Value);
				measures.Add(kvp.Key, name);
			}

			return ReadSales(transactionData, measures);
		}

	    private static List<Dictionary<string, string>> ReadFile(byte[] content, params string[] columnNames)
	    {
		    // Lines are split on '\n' only, and empty lines are dropped.
		    var lines = Encoding.UTF8.GetString(content).Split(new[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);
			var result = new List<Dictionary<string, string>>();
			foreach (var tokens in lines.Select(l => l.SplitAndTrim(null, '~')))
			{
				var row = new Dictionary<string, string>();
				// Tokens beyond the column list are ignored, and a short line yields a row with
				// fewer keys.
				for (var i = 0; i < tokens.Length && i < columnNames.Length; i++)
				{
					if (columnNames[i] != null)
						row.Add(columnNames[i], tokens[i]);
				}
				result.Add(row);
			}
		    return result;
	    }
	}
}
