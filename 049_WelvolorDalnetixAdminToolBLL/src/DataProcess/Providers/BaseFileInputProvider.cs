using System.Data;

using System.Runtime.CompilerServices;

using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using Serilog;
using Syncfusion.XlsIO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    /// <summary>
    /// Base for file-driven imports. Initialize stores the upload in a local temp file, the Check
    /// methods collect messages, and CheckIfError turns any recorded error into a single exception.
    /// </summary>
    public abstract class BaseFileInputProvider : IInputProvider
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<BaseFileInputProvider>();

        protected string LocalFile { get; set; }
        protected int LocalFileId { get; set; }

        protected string ImportFile { get; set; }

        private List<string> processingMessages = new List<string>();

        private bool ErrorOcoured { get; set; }

        public void Dispose()
        {
            if (string.IsNullOrEmpty(LocalFile))
            {
                return;
            }
            File.Delete(LocalFile);
        }

        public virtual void Initialize(ProcessFile file)
        {
            // Messages are reset on each Initialize. The error flag is not reset here.
            processingMessages = new List<string>();
            // GetTempFileName creates an empty file on disk. That file is moved to a name carrying
            // the upload's extension rather than recreated, so only one temp file exists.
            LocalFile = Path.GetTempFileName();
            ImportFile = file.Filename;
            string newLocalName = Path.ChangeExtension(LocalFile, Path.GetExtension(file.Filename));
            File.Move(LocalFile, newLocalName);
            // Dispose deletes this renamed path, so LocalFile must always point at the file
            // actually written.
            LocalFile = newLocalName;
            ProcessFileBO.StoreContent(file, LocalFile);
            LocalFileId = file.Id;
        }

        protected int GetFileTypeId(string fileTypeKey)
        {
            // Returns 0 when no file type has this key.
            return ProcessFileBO.GetFileTypes().Where(ft => ft.Key == fileTypeKey).Select(ft => ft.Id).FirstOrDefault();
        }

        public virtual IEnumerable ProvideData()
        {
            return null;
        }

        /// <summary>
        /// Builds an upper-case key of at most 20 characters. For example, "Foo Bar-baz!" becomes
        /// "FOO_BAR_BAZ": spaces turn into dashes, other symbols are dropped, and dashes turn into
        /// underscores.
        /// </summary>
        protected string GetKeyFromName(string name)
        {
            if (name == null)
            {
                return string.Empty;
            }
            var regex = new Regex("[^a-zA-Z0-9 -]");
            var result = regex.Replace(name.ToUpperInvariant().Replace(' ', '-'), string.Empty);
            result = result.Replace('-', '_');
            // Truncation happens before the trim, so a key cut at an underscore can end up shorter
            // than 20 characters.
            result = result.Substring(0, result.Length > 20 ? 20 : result.Length);
            return result.Trim('_');
        }

        /// <summary>
        /// serializes a list of items to a byte array
        /// </summary>
        /// <param name="items">the list of items to serialize</param>
        /// <returns>the serialized byte array</returns>
        protected byte[] Serialize(List<GenericDto> items)
        {
            var serializer = new XmlSerializer(typeof(List<GenericDto>));
            using (var stream = new MemoryStream())
            {
                // The serializer writes straight to the memory stream. Disposing the writer closes
                // that stream, and ToArray still returns its contents after it is closed.
                using (var stringWriter = new StreamWriter(stream))
                {
                    serializer.Serialize(stream, items);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// deserializes the xml file contents to a list of items
        /// </summary>
        /// <returns>a list of items</returns>
        protected List<GenericDto> Deserialize()
        {
            var serializer = new XmlSerializer(typeof(List<GenericDto>));
            // Reads the file stored by Initialize, so Initialize must run first.
            using (var sData = new FileStream(LocalFile, FileMode.Open))
            {
                return (List<GenericDto>)serializer.Deserialize(sData);
            }
        }

        public virtual void Finished()
        {

        }
        public abstract void ValidateStructure();

        public abstract IEnumerable<object> Read();

        public abstract ExportRecord Convert(object record);

        /// <summary>
        /// The text starts with the message count, followed by each message on its own line.
        /// </summary>
        public virtual string ProcessingMessage { get { return string.Format("{0} messages. {1}", processingMessages.Count, string.Join(Environment.NewLine, processingMessages)); } }

        public abstract void GatherData();

        /// <summary>
        /// adds a message to the processing log
        /// </summary>
        /// <param name="s">message to add</param>
        protected void AddToProcessingMessage(string s)
        {
            processingMessages.Add(s);
        }

        /// <summary>
        /// returns true if the last update marker is equal or greater than the current date
        /// </summary>
        /// <param name="providerKey">the name of the calling provider</param>
        /// <param name="getLastupdateRestToken">a function that provides the last access date as string in yyyyMMdd format</param>
        /// <returns></returns>
        protected bool HasRunToday(string providerKey, Func<string> getLastupdateRestToken)
        {
            var lastAccessDate = getLastupdateRestToken();
            int year, month, day;
            // The token must hold yyyyMMdd in its first eight characters. A non-null token shorter
            // than that makes Substring throw instead of falling into the log branch.
            if (lastAccessDate == null ||
                !int.TryParse(lastAccessDate.Substring(0, 4), out year) ||
                !int.TryParse(lastAccessDate.Substring(4, 2), out month) ||
                !int.TryParse(lastAccessDate.Substring(6, 2), out day))
            {
                Log.Information("Could not parse {1} Last Access: '{0}'", lastAccessDate ?? "null", providerKey);
            }
            else if (new DateTime(year, month, day) >= DateTime.Today)
            {
                Log.Information("Skipped MDM Product Gather Data because Last Access: '{0}>={1}'", lastAccessDate, DateTime.Today.ToString("yyyyMMdd"));
                return true;
            }
            else
            {
                Log.Information("MDM Product Gather Data will run because Last Access: '{0}<{1}'", lastAccessDate, DateTime.Today.ToString("yyyyMMdd"));
            }

            // Unparseable or missing tokens return false, so the import runs.
            return false;
        }

        /// <summary>
        /// Returns a list of Excel columns description
        /// </summary>
        /// <exception cref="NotImplementedException">throws an exception if not implemented</exception>
        public virtual List<ExcelColumn> GetExcelColumns()
        {
            throw new NotImplementedException("This functionality wasn't implemented yet for this import");
        }

        /// <summary>
        /// Checks a specific column's values for validity
        /// </summary>
        /// <typeparam name="T">the type of the column</typeparam>
        /// <param name="worksheet">the worksheet to be modified</param>
        /// <param name="isRequired">is the value required or not</param>
        /// <param name="columnPos">the 0 based column number of the coulmn to check</param>
        /// <param name="column">the column name to check</param>
        /// <param name="columnArgs">optional arguments for formatting</param>
        protected void CheckColumn<T>(IWorksheet worksheet, bool isRequired, int columnPos, string column, params object[] columnArgs)
        {
            // A non-unique check with no extra predicate.
            CheckColumn<T>(worksheet, false, isRequired, x => true, columnPos, column, columnArgs);
        }

        /// <summary>
        /// Checks a specific column's values for validity
        /// </summary>
        /// <typeparam name="T">the type of the column</typeparam>
        /// <param name="worksheet">the worksheet to be modified</param>
        /// <param name="isRequired">is the value required or not</param>
        /// <param name="columnPos">the 0 based column number of the coulmn to check</param>
        /// <param name="column">the column name to check</param>
        protected void CheckColumn<T>(IWorksheet worksheet, bool isRequired, Func<T, bool> checkFunc, int columnPos, string column, params object[] columnArgs)
        {
            // A non-unique check that applies checkFunc to each converted value.
            CheckColumn(worksheet, false, isRequired, checkFunc, columnPos, column, columnArgs);
        }

        /// <summary>
        /// Checks a specific column's values for validity
        /// </summary>
        /// <typeparam name="T">the type of the column</typeparam>
        /// <param name="worksheet">the worksheet to be modified</param>
        /// <param name="isUnique">is the value required to unique or not</param>
        /// <param name="isRequired">is the value required or not</param>
        /// <param name="columnPos">the 0 based column number of the coulmn to check</param>
        /// <param name="column">the column name to check</param>
        protected void CheckColumn<T>(IWorksheet worksheet, bool isUnique, bool isRequired, int columnPos, string column, params object[] columnArgs)
        {
            // A check with no extra predicate, where isUnique controls the duplicate test.
            CheckColumn<T>(worksheet, isUnique, isRequired, x => true, columnPos, column, columnArgs);
        }

        /// <summary>
        /// Checks a specific column's values for validity
        /// </summary>
        /// <typeparam name="T">the type of the column values</typeparam>
        /// <param name="worksheet">the worksheet to be modified</param>
        /// <param name="isUnique">is the value required to be unique or not</param>
        /// <param name="isRequired">is the value required or not</param>
        /// <param name="checkFunc">a delegate funciton to check against the values e.g.: x => x > 4</param>
        /// <param name="columnPos">the 0 based column number of the coulmn to check</param>
        /// <param name="column">the column name to check</param>
        protected void CheckColumn<T>(IWorksheet worksheet, bool isUnique, bool isRequired, Func<T, bool> checkFunc, int columnPos, string column, params object[] columnArgs)
        {
            var values = new List<T>();

            try
            {
                // A header mismatch is only added to the processing messages. It does not set the
                // error flag, so on its own it never makes CheckIfError throw.
                CheckColumnHeader(worksheet.Rows[0].Cells[columnPos].Value, column, columnArgs);
            }
            catch (InvalidImportFileException e)
            {
                AddToProcessingMessage(e.Message);
            }

            var colConverter = TypeDescriptor.GetConverter(typeof(T));

            for (var i = 1; i < worksheet.Rows.Length; i++)
            {
                var val = worksheet.Rows[i].Cells[columnPos].Value;

                // An empty cell in an optional column ends the whole check. Later rows are not
                // examined and the uniqueness test below is not reached.
                if (string.IsNullOrEmpty(val) && !isRequired)
                {
                    return;
                }

                if (string.IsNullOrEmpty(val) & isRequired)
                {
                    // Row numbers are reported 1-based to match the spreadsheet, so data index 1
                    // is shown as row 2.
                    AddToErrorProcessingMessage($"column {column} row {i + 1} value is empty");
                    // Empty required cells skip conversion, so they never enter the uniqueness
                    // list.
                    continue;
                }

                if (!colConverter.CanConvertFrom(val.GetType()))
                {
                    AddToErrorProcessingMessage($"column {column} row {i + 1} value {val} is invalid");
                }

                // When T is DateTime the cell is read with DateTime.Parse in the current culture.
                // Every other type goes through the converter with the invariant culture. A cell
                // that cannot be parsed is recorded as an invalid value and skipped.
                if (!TryConvert(val, colConverter.ConvertFromInvariantString, out T converted))
                {
                    AddToErrorProcessingMessage($"column {column} row {i + 1} value {val} is invalid");
                    continue;
                }

                if (!checkFunc(converted))
                {
                    AddToErrorProcessingMessage($"column {column} row {i + 1} value {val} is invalid");
                }

                values.Add(converted);
            }

            if (isUnique)
            {
                // Values are compared after conversion. Two cells that convert to the same T count
                // as duplicates even if their text differs.
                if (values.GroupBy(x => x).Any(x => x.Count() > 1))
                {
                    AddToErrorProcessingMessage("column " + column + " has duplicate values");
                }
            }
        }

        /// <summary>
        /// A DateTime is read with DateTime.Parse in the current culture, any other type with the
        /// given conversion; false when the value cannot be parsed.
        /// </summary>
        private static bool TryConvert<T>(string val, Func<string, object> convert, out T converted)
        {
            try
            {
                converted = typeof(T) == typeof(DateTime) ? (T)(object)DateTime.Parse(val) : (T)convert(val);
                return true;
            }
            catch (Exception)
            {
                converted = default;
                return false;
            }
        }

        protected void CheckColumnNumber(IWorksheet worksheet, bool isRequired, int columnPos, string column, params object[] columnArgs)
        {
            try
            {
                CheckColumnHeader(worksheet.Rows[0].Cells[columnPos].Value, column, columnArgs);
            }
            catch (InvalidImportFileException e)
            {
                AddToProcessingMessage(e.Message);
            }

            for (var i = 1; i < worksheet.Rows.Length; i++)
            {
                var val = worksheet.Rows[i].Cells[columnPos].Value;

                if (string.IsNullOrEmpty(val) && !isRequired)
                {
                    return;
                }

                // Unlike CheckColumn, there is no continue here. An empty required cell also
                // reaches the decimal parse below and can be reported a second time as invalid.
                if (string.IsNullOrEmpty(val) & isRequired)
                {
                    AddToErrorProcessingMessage($"column {column} row {i + 1} value is empty");
                }

                decimal result;
                // The first parse uses the current culture. Commas are then swapped for dots and
                // parsing is tried once more, and only a second failure is reported.
                if (!decimal.TryParse(val, out result))
                {
                    val = val.Replace(",", ".");
                    if (!decimal.TryParse(val, out result))
                    {
                        AddToErrorProcessingMessage($"column {column} row {i + 1} value {val} is invalid");
                    }
                }
            }
        }

        /// <summary>
        /// Checks a specific column's values for validity
        /// </summary>
        /// <typeparam name="T">the type of the column values</typeparam>
        /// <param name="worksheet">the worksheet to be modified</param>
        /// <param name="startRow">the row number where the values (not the header) start</param>
        /// <param name="bottomOffset">count of rows at the bottom of the worksheet to ignore</param>
        /// <param name="isUnique">is the value required to be unique or not</param>
        /// <param name="isRequired">is the value required or not</param>
        /// <param name="checkFunc">a delegate funciton to check against the values e.g.: x => x > 4</param>
        /// <param name="columnPos">the 0 based column number of the coulmn to check</param>
        /// <param name="column">the column name to check</param>
        protected void CheckColumn<T>(IWorksheet worksheet, int startRow, int bottomOffset, bool isUnique, bool isRequired, Func<T, bool> checkFunc, int columnPos, string column, params object[] columnArgs)
        {
            var values = new List<T>();

            try
            {
                CheckColumnHeader(worksheet.Rows[startRow].Cells[columnPos].Value, column, columnArgs);
            }
            catch (InvalidImportFileException e)
            {
                AddToProcessingMessage(e.Message);
            }

            // Data rows start right after the header at startRow. The last bottomOffset rows are
            // never read; for example, with 10 rows, startRow 2 and bottomOffset 1, rows 3 to 8
            // are checked.
            for (var i = startRow + 1; i < worksheet.Rows.Length - bottomOffset; i++)
            {
                var val = worksheet.Rows[i].Cells[columnPos].Value;

                if (string.IsNullOrEmpty(val) && !isRequired)
                {
                    return;
                }

                if (string.IsNullOrEmpty(val) & isRequired)
                {
                    AddToErrorProcessingMessage($"column {column} row {i + 1} on {worksheet.Name} value is empty");
                    continue;
                }

                var colConverter = TypeDescriptor.GetConverter(typeof(T));
                if (!colConverter.CanConvertFrom(val.GetType()))
                {
                    AddToErrorProcessingMessage($"column {column} row {i + 1} value {val} on {worksheet.Name} is invalid");
                }

                // This overload converts with the current culture (ConvertFromString), whereas the
                // one above uses the invariant culture. A cell that cannot be parsed is recorded as
                // an invalid value and skipped.
                if (!TryConvert(val, colConverter.ConvertFromString, out T converted))
                {
                    AddToErrorProcessingMessage($"column {column} row {i + 1} value {val} on {worksheet.Name} is invalid");
                    continue;
                }

                if (!checkFunc(converted))
                {
                    AddToErrorProcessingMessage($"column {column} row {i + 1} value {val} on {worksheet.Name} is invalid");
                }

                values.Add(converted);
            }

            if (isUnique)
            {
                if (values.GroupBy(x => x).Any(x => x.Count() > 1))
                {
                    AddToErrorProcessingMessage($"column {column} on {worksheet.Name} has duplicate values");
                }
            }
        }
        #region wrappers

        /// <summary>
        /// Checks a specific column's values for validity
        /// </summary>
        /// <typeparam name="T">the type of the column</typeparam>
        /// <param name="worksheet">the worksheet to be modified</param>
        /// <param name="startRow">the row number where the values (not the header) start</param>
        /// <param name="bottomOffset">count of rows at the bottom of the worksheet to ignore</param>
        /// <param name="isRequired">is the value required or not</param>
        /// <param name="columnPos">the 0 based column number of the coulmn to check</param>
        /// <param name="column">the column name to check</param>
        protected void CheckColumn<T>(IWorksheet worksheet, int startRow, int bottomOffset, bool isRequired, int columnPos, string column, params object[] columnArgs)
        {
            // The header is expected at startRow, with no extra predicate and no uniqueness test.
            CheckColumn<T>(worksheet, startRow, bottomOffset, false, isRequired, x => true, columnPos, column, columnArgs);
        }

        #endregion

        /// <summary>
        /// Adds a message to Error Message, Processing Message and also sets an error flag
        /// </summary>
        /// <param name="s">Message to add</param>
        public void AddToErrorProcessingMessage(string s)
        {
            // Every error is also a processing message, so it appears in the exception text thrown
            // by CheckIfError.
            AddToProcessingMessage(s);
            ErrorOcoured = true;
        }

        /// <summary>
        /// Checks if any error happened during parse. To be called by the rawdata creation logic, so it may store the data
        /// </summary>
        /// <exception cref="InvalidImportFileException">The importfile has invalida data. Invalidity help message is attached to the exception</exception>
        public void CheckIfError()
        {
            // This throws if any error was recorded since the provider was created. Warnings added
            // through AddToProcessingMessage alone never trigger it.
            if (ErrorOcoured)
            {
                throw new InvalidImportFileException(ProcessingMessage);
            }
        }

        protected void CheckColumnHeader(string value, string column)
        {
            // The header is compared after trimming and without regard to case. A missing header
            // cell counts as a mismatch.
            if (string.IsNullOrEmpty(value) || string.Compare(value.Trim(), column, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                throw new InvalidImportFileException("header column " + column + " not found at right position");
            }
        }

        protected void CheckColumnHeader(string value, string column, params object[] columnArgs)
        {
            // The column name is treated as a format string, so the column arguments fill its
            // placeholders before the comparison.
            CheckColumnHeader(value, string.Format(column, columnArgs));
        }

        /// <summary>
        /// Checks if specific column exists by name, sets error if not exists
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="column"></param>
        protected void CheckColumnExists(IWorksheet worksheet, string column)
        {
            // Unlike CheckColumnHeader, this looks only at the first row and needs an exact,
            // case-sensitive match anywhere in it.
            if (!worksheet.Rows[0].Cells.Any(x => x.Value == column))
            {
                AddToErrorProcessingMessage($"Sheet '{worksheet.Name}': column '{column}' does not exist.");
            }
        }

        protected void CheckColumnExists(DataTable table, string column)
        {
            if (!table.Columns.Contains(column))
            {
                AddToErrorProcessingMessage($"Sheet '{table.TableName}': column '{column}' does not exist.");
            }
        }

        protected List<string> GetAllColumnValues(DataTable table, string column)
        {
            // Ordinal is taken from the named column, and the value is read by index from each
            // row.
            int columnIndex = table.Columns[column].Ordinal;
            if (columnIndex < 0)
                return null;
            return table.AsEnumerable().Select(r => r.ItemArray[columnIndex].ToString()).ToList();    
        }

        protected List<string> GetDistinctNonemptyColumnValues(DataTable table, string column)
        {
            if (!table.Columns.Contains(column))
                return new List<string>();
            int columnIndex = table.Columns[column].Ordinal;
            if (columnIndex < 0)
                return new List<string>();
            // Values are compared as their string form, and nulls and empty strings are dropped
            // before Distinct.
            return table.AsEnumerable().Select(r => r.ItemArray[columnIndex].ToString()).Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
        }
        #region Getter

        /// <summary>
        /// wrapper to fetch Id and name to somwhere
        /// </summary>
        /// <typeparam name="TKey">type of the key temp</typeparam>
        /// <typeparam name="TValue">type of the value temp</typeparam>
        /// <param name="sql">sql expression </param>
        /// <param name="keyName">assigned to dictionary key</param>
        /// <param name="valueName">assigned to dictionary value</param>
        /// <param name="type">command type you send it with</param>
        /// <returns></returns>
        protected Dictionary<TKey, TValue> ListIdAndNames<TKey, TValue>(string sql, string keyName, string valueName, CommandType type = CommandType.StoredProcedure)
        {
            var result = new Dictionary<TKey, TValue>();
            // The command runs with no parameters and a 300-second timeout. Only the first result
            // table is used.
            var data = SqlHelper.ExecuteDataset(sql, null, type, 300);

            if (data.Tables.Count < 1)
            {
                return result;
            }
            foreach (DataRow row in data.Tables[0].Rows)
            {
                TValue val;
                val = default(TValue);
                TKey key;
                key = default(TKey);

                // The converters depend only on the type arguments, so every row gets the same
                // converter.
                var keyConverter = TypeDescriptor.GetConverter(typeof(TKey));
                var valConverter = TypeDescriptor.GetConverter(typeof(TValue));
                foreach (DataColumn c in row.Table.Columns)
                {
                    // A DBNull cell is skipped, leaving the default value for that key or value.
                    if (row[c] == DBNull.Value)
                    {
                        continue;
                    }
                    if (c.ColumnName == keyName)
                    {
                        key = (TKey)keyConverter.ConvertFromInvariantString(row[c].ToString());
                    } 
                    if (c.ColumnName == valueName)
                    {
                        val = (TValue)valConverter.ConvertFromInvariantString(row[c].ToString());
                    }
                }
                // Add throws on a duplicate key. Two rows with the same id, or two rows whose key
                // column is null and therefore fall back to the default key, stop the load.
                result.Add(key, val);
            }
            return result;
        }
        #endregion
    }
}
