/*
 * Reads and writes the records of imported data files in T9301_PROCESSFILE, their file types in
 * T9303_PROCESSFILETYPE and the converted records of each file in T9302_EXPORTRECORD, all through
 * SqlHelper with plain SQL text. File queries join each file to its type and hand every row to
 * Populate, which fills a ProcessFile column by column and builds the embedded ProcessFileType
 * from the same row through PopulateFileType. A file's progress is carried by its status text.
 * Insert starts a file as Imported, and ChangeStatus moves it on, setting or clearing the end time
 * and writing user, message and row count. Setting Imported again clears the file's export
 * records. Binary content is loaded only by FindWithContent and StoreContent, so the other lookups
 * leave Content empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Data.Sql;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using System.IO;
using Welvolor.SalesDataProcessor.Domain.Dto;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess
{
    public static class ProcessFileBO
    {
        public static List<ProcessFile> GetFiles(DateTime? since = null)
        {
            var parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_9301", SqlDbType.DateTime, since));
            // The t.* part brings in every file type column, which lets Populate fill FileType
            // fully instead of with just its id.
            var s = SqlHelper.ExecuteDataset(
                        @"SELECT ID_9301,FILENAME_9301,STATUS_9301,DATESTART_9301,DATEEND_9301,MESSAGE_9301,ROWCOUNT_9301,ADDDATE_9301,ADDUSER_9301,CHANGEDATE_9301,CHANGEUSER_9301, t.*
FROM dbo.T9301_PROCESSFILE f
join dbo.T9303_PROCESSFILETYPE t on t.ID_9303 = f.ID_9303_TYPE
where ADDDATE_9301 >= @ADDDATE_9301 or @ADDDATE_9301 is null
order by ADDDATE_9301 desc", parameters, CommandType.Text)
                        .Tables[0];

            var l = new List<ProcessFile>();
            foreach (DataRow row in s.Rows)
            {
                l.Add(Populate(row));
            }

            return l;
        }

        /// <summary>
        /// Selects files whose status is Imported or Processed and whose type names an input class,
        /// ordered by type id so files of the same type come back next to each other.
        /// </summary>
        public static List<ProcessFile> GetFilesToProcess()
        {
            var s = SqlHelper.ExecuteDataset(
                        @"SELECT ID_9301,FILENAME_9301,STATUS_9301,DATESTART_9301,DATEEND_9301,MESSAGE_9301,ROWCOUNT_9301,ADDDATE_9301,ADDUSER_9301,CHANGEDATE_9301,CHANGEUSER_9301, t.*
FROM dbo.T9301_PROCESSFILE f
join dbo.T9303_PROCESSFILETYPE t on t.ID_9303 = f.ID_9303_TYPE
where (STATUS_9301 = 'Imported' or STATUS_9301 = 'Processed') and t.INPUTCLASS_9303 is not null
order by t.ID_9303", null, CommandType.Text);

            var l = new List<ProcessFile>();
            // If no dataset or table comes back, the result is an empty list.
            if (s != null && s.Tables.Count > 0)
            {
                foreach (DataRow row in s.Tables[0].Rows)
                {
                    l.Add(Populate(row));
                }
            }

            return l;
        }

        /// <summary>
        /// Returns every file marked ProcessFailed, in no set order because the query has no ORDER
        /// BY.
        /// </summary>
        public static List<ProcessFile> GetFailedFiles()
        {
            var s = SqlHelper.ExecuteDataset(
                        @"SELECT ID_9301,FILENAME_9301,STATUS_9301,DATESTART_9301,DATEEND_9301,MESSAGE_9301,ROWCOUNT_9301,ADDDATE_9301,ADDUSER_9301,CHANGEDATE_9301,CHANGEUSER_9301, t.*
FROM dbo.T9301_PROCESSFILE f
join dbo.T9303_PROCESSFILETYPE t on t.ID_9303 = f.ID_9303_TYPE
where STATUS_9301 = 'ProcessFailed'", null, CommandType.Text)
                        .Tables[0];

            var l = new List<ProcessFile>();
            foreach (DataRow row in s.Rows)
            {
                l.Add(Populate(row));
            }

            return l;
        }



        /// <summary>
        /// Writes the new status as its enum name, which is the text the status filters in the
        /// queries compare against and the text Populate and GetStatus parse back.
        /// </summary>
        public static void ChangeStatus(ProcessFile file, ProcessStatus state, string changeUser = "DataProcessor", string message = null, int? rowCount = null, bool resetEndTime = false)
        {
            // Moving a file back to Imported first removes its T9302 rows through
            // DeleteExportData, so a new run does not find the previous run's records next to its
            // own.
            if (state == ProcessStatus.Imported)
            {
                DeleteExportData(file.Id);
            }

            string sql;
            // With resetEndTime, DATEEND_9301 is cleared for a file that is starting again;
            // otherwise the end time is set to the database clock, as for a finished step. Both
            // forms set CHANGEDATE_9301 and overwrite message and row count, so leaving message or
            // rowCount out replaces their earlier values.
            if (resetEndTime)
                sql = @"update T9301_PROCESSFILE
set DATEEND_9301 = null,  CHANGEDATE_9301 = CURRENT_TIMESTAMP, CHANGEUSER_9301 = @CHANGEUSER_9301, STATUS_9301 = @STATUS_9301, MESSAGE_9301 = @MESSAGE_9301, ROWCOUNT_9301 = @ROWCOUNT_9301
where ID_9301 = @ID_9301";
            else
                sql = @"update T9301_PROCESSFILE
set DATEEND_9301 = CURRENT_TIMESTAMP,  CHANGEDATE_9301 = CURRENT_TIMESTAMP, CHANGEUSER_9301 = @CHANGEUSER_9301, STATUS_9301 = @STATUS_9301, MESSAGE_9301 = @MESSAGE_9301, ROWCOUNT_9301 = @ROWCOUNT_9301
where ID_9301 = @ID_9301";

            var parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_9301", SqlDbType.Int, file.Id));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_9301", SqlDbType.NVarChar, 50, changeUser));
            parameters.Add(SqlHelper.createSqlParameter("@STATUS_9301", SqlDbType.NVarChar, 50, state.ToString()));
            // A size of -1 is the SqlClient convention for an nvarchar(max) value, so long
            // messages fit.
            parameters.Add(SqlHelper.createSqlParameter("@MESSAGE_9301", SqlDbType.NVarChar, -1, message));
            parameters.Add(SqlHelper.createSqlParameter("@ROWCOUNT_9301", SqlDbType.Int, rowCount));
            SqlHelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
        }

        /// <summary>
        /// Reads the current status from the database instead of the copy held in file.Status.
        /// </summary>
        public static ProcessStatus GetStatus(ProcessFile file)
        {
            if (file == null)
            {
                return default(ProcessStatus);
            }

            var parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_9301", SqlDbType.Int, file.Id));
            // The as cast leaves s null for any result that is not a string, such as DBNull.
            var s = SqlHelper.ExecuteScalar("select STATUS_9301 from T9301_PROCESSFILE where ID_9301 = @ID_9301", parameters, CommandType.Text) as  string;
            ProcessStatus fileStatus;
            // Parsing ignores case, so stored text imported still maps to ProcessStatus.Imported.
            // A null or unknown text falls back to the enum default, the same value returned for a
            // null file.
            if (!Enum.TryParse(s, true, out fileStatus))
            {
                return default(ProcessStatus);
            }

            return fileStatus;
        }

        /// <summary>
        /// Copies the stored binary content of a file to path, replacing any file already there.
        /// The content is read here on its own, so the file object does not need to carry it.
        /// </summary>
        public static void StoreContent(ProcessFile file, string path)
        {
            var param = SqlHelper.createSqlParameter("@ID_9301", SqlDbType.Int, file.Id);
            // The result is cast straight to a byte array, so the row is expected to exist with
            // non-null content.
            var s = (byte[])SqlHelper.ExecuteScalar(
                        "select CONTENT_9301 from T9301_PROCESSFILE where ID_9301 = @ID_9301", new[] { param }, CommandType.Text)
                    ;
            System.IO.File.WriteAllBytes(path, s);
        }

        /// <summary>
        /// Adds a file row with status Imported and returns a ProcessFile built from the arguments
        /// instead of one read back from the database.
        /// </summary>
        public static ProcessFile Insert(int fileTypeId, string filename, DateTime dateStart, DateTime? dateEnd, byte[] content, string changeUser)
        {
            var parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
            // The output parameter sits at index 0, and the new id is read from that index after
            // the insert, so adding parameters before it would read the wrong value.
            parameters.Add(SqlHelper.createSqlParameter("@ID_9301", ParameterDirection.Output, SqlDbType.Int, null));
            parameters.Add(SqlHelper.createSqlParameter("@ID_9303_TYPE", SqlDbType.Int, fileTypeId));
            parameters.Add(SqlHelper.createSqlParameter("@FILENAME_9301", SqlDbType.NVarChar, -1, filename));
            parameters.Add(SqlHelper.createSqlParameter("@STATUS_9301", SqlDbType.NVarChar, 50, ProcessStatus.Imported.ToString()));
            parameters.Add(SqlHelper.createSqlParameter("@DATESTART_9301", SqlDbType.DateTime, dateStart));
            parameters.Add(SqlHelper.createSqlParameter("@DATEEND_9301", SqlDbType.DateTime, dateEnd));
            parameters.Add(SqlHelper.createSqlParameter("@CONTENT_9301", SqlDbType.VarBinary, -1, content));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_9301", SqlDbType.NVarChar, 50, changeUser));
            // CHANGEUSER_9301 gets the same @ADDUSER_9301 value. The trailing select copies
            // @@IDENTITY, the generated key, into the output parameter within the same batch.
            SqlHelper.ExecuteNonQuery(
                        @"INSERT dbo.T9301_PROCESSFILE
                           (ID_9303_TYPE,FILENAME_9301,STATUS_9301,DATESTART_9301,DATEEND_9301,CONTENT_9301,ADDUSER_9301,CHANGEUSER_9301)
                     VALUES
                           (@ID_9303_TYPE, @FILENAME_9301, @STATUS_9301, @DATESTART_9301, @DATEEND_9301, @CONTENT_9301, @ADDUSER_9301, @ADDUSER_9301)
                    select @ID_9301 = @@IDENTITY",
                        parameters, CommandType.Text);

            // AddDate and ChangeDate come from the local clock and Content is not set, so the
            // returned object can differ from the stored row; FileType carries only its id.
            return new ProcessFile
            {
                Id = (int)parameters[0].Value,
                AddDate = DateTime.Now,
                AddUser = changeUser,
                ChangeDate = DateTime.Now,
                ChangeUser = changeUser,
                DateEnd = dateEnd,
                DateStart = dateStart,
                Filename = filename,
                FileType = new ProcessFileType { Id = fileTypeId },
                Status = ProcessStatus.Imported
            };
        }

        /// <summary>
        /// Removes all export records of one file; ChangeStatus calls it whenever a file goes back
        /// to Imported.
        /// </summary>
        public static void DeleteExportData(int fileId)
        {
            var param = SqlHelper.createSqlParameter("@ID_9301", SqlDbType.Int, fileId);
            SqlHelper.ExecuteNonQuery("delete from T9302_EXPORTRECORD where ID_9301_FILE = @ID_9301",
                        new[] { param }, CommandType.Text);
        }

        /// <summary>
        /// Stores one converted record of a file in T9302_EXPORTRECORD, where the exporters and
        /// GetFailedExportRecords read it back; the status is stored as the enum name.
        /// </summary>
        public static void InsertExportRecord(ExportRecord record)
        {
            var parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_9301_FILE", SqlDbType.Int, record.ProcessFileId));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0001_BE", SqlDbType.UniqueIdentifier, record.DalnetixId));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0002_BETYPE", SqlDbType.Int, record.BeType));
            parameters.Add(SqlHelper.createSqlParameter("@EXTERNALID_9302", SqlDbType.NVarChar, -1, record.ExternalId));
            // Data is stored as its ToString text, and a null Data is passed on as null;
            // GetFailedExportRecords returns this text as RawData.
            parameters.Add(SqlHelper.createSqlParameter("@DATA_9302", SqlDbType.NVarChar, -1, record.Data?.ToString()));
            // GetFailedExportRecords matches only rows whose stored name is Failed.
            parameters.Add(SqlHelper.createSqlParameter("@STATUS_9302", SqlDbType.NVarChar, 50, record.Status.ToString()));
            parameters.Add(SqlHelper.createSqlParameter("@MESSAGE_9302", SqlDbType.NVarChar, -1, record.Message));
            SqlHelper.ExecuteNonQuery(
                        @"INSERT dbo.T9302_EXPORTRECORD (ID_9301_FILE,ID_0001_BE,ID_0002_BETYPE,EXTERNALID_9302,DATA_9302,STATUS_9302,MESSAGE_9302)
                    VALUES (@ID_9301_FILE, @ID_0001_BE, @ID_0002_BETYPE, @EXTERNALID_9302, @DATA_9302, @STATUS_9302, @MESSAGE_9302)",
                        parameters, CommandType.Text);
        }

        /// <summary>
        /// Removes the file row by id without touching T9302_EXPORTRECORD, which DeleteExportData
        /// clears.
        /// </summary>
        public static void Delete(int fileId)
        {
            var param = SqlHelper.createSqlParameter("@ID_9301", SqlDbType.Int, fileId);
            SqlHelper.ExecuteNonQuery("delete from T9301_PROCESSFILE where ID_9301 = @ID_9301",
                        new[] { param }, CommandType.Text);
        }

        /// <summary>
        /// Fills a ProcessFile from whichever known columns the row has, so a query that omits a
        /// column such as CONTENT_9301 leaves that property at its default.
        /// </summary>
        private static ProcessFile Populate(DataRow row)
        {
            var file = new ProcessFile();
            foreach (DataColumn column in row.Table.Columns)
            {
                // Null values are skipped before the casts below, which could not take DBNull;
                // DateEnd therefore stays null when a file has no end time yet.
                if (row[column] is DBNull || row[column] == null)
                    continue;

                switch (column.ColumnName)
                {
                    case "ID_9301":
                        file.Id = (int)row[column];
                        break;

                    // ID_9303_TYPE alone gives a type with only its id, while ID_9303 from the
                    // joined type columns builds the full type from the same row. If both appear,
                    // the later column in the row wins.
                    case "ID_9303_TYPE":
                        file.FileType = new ProcessFileType { Id = (int)row[column] };
                        break;
                    case "ID_9303":
                        // PopulateFileType walks the whole row again and picks out only the T9303
                        // columns.
                        file.FileType = PopulateFileType(row);
                        break;

                    case "FILENAME_9301":
                        file.Filename = (string)row[column];
                        break;
                    case "STATUS_9301":
                        // Status text is matched case-insensitively. Text that names no
                        // ProcessStatus value makes Enum.Parse throw, which ends the whole load of
                        // the list.
                        file.Status = (ProcessStatus)Enum.Parse(typeof(ProcessStatus), (string)row[column], true);
                        break;
                    case "DATESTART_9301":
                        file.DateStart = (DateTime)row[column];
                        break;
                    case "DATEEND_9301":
                        // The boxed DateTime unboxes straight into the nullable property.
                        file.DateEnd = (DateTime?)row[column];
                        break;
                    case "MESSAGE_9301":
                        file.ProcessMessage = (string)row[column];
                        break;
                    case "ROWCOUNT_9301":
                        file.RowCount = (int)row[column];
                        break;
                    case "ADDDATE_9301":
                        file.AddDate = (DateTime)row[column];
                        break;
                    case "ADDUSER_9301":
                        file.AddUser = (string)row[column];
                        break;
                    case "CHANGEDATE_9301":
                        file.ChangeDate = (DateTime)row[column];
                        break;
                    case "CHANGEUSER_9301":
                        file.ChangeUser = (string)row[column];
                        break;
                    case "CONTENT_9301":
                        file.Content = (byte[])row[column];
                        break;
                }
            }

            return file;
        }

        /// <summary>
        /// Returns every file type with its type, class names and mapping fields, in no set order.
        /// </summary>
        public static List<ProcessFileType> GetFileTypes()
        {
            var s = SqlHelper.ExecuteDataset(
                        @"SELECT [ID_9303],[NAME_9303],[KEY_9303],[TYPE_9303],[INPUTCLASS_9303],[EXPORTCLASS_9303],[MAPPING1_9303],[MAPPING2_9303],[MAPPING3_9303]
                        FROM [dbo].[T9303_PROCESSFILETYPE]", null, CommandType.Text)
                        .Tables[0];

            var l = new List<ProcessFileType>();
            foreach (DataRow row in s.Rows)
            {
                l.Add(PopulateFileType(row));
            }

            return l;
        }

        /// <summary>
        /// Reads only T9303 columns, so it works both on a plain type row and on a joined file row.
        /// </summary>
        private static ProcessFileType PopulateFileType(DataRow row)
        {
            var file = new ProcessFileType();
            foreach (DataColumn column in row.Table.Columns)
            {
                if (row[column] is DBNull || row[column] == null)
                    continue;

                switch (column.ColumnName)
                {
                    case "ID_9303":
                        file.Id = (int)row[column];
                        break;

                    case "NAME_9303":
                        file.Name = (string)row[column];
                        break;
                    case "KEY_9303":
                        file.Key = (string)row[column];
                        break;
                    case "TYPE_9303":
                        // TYPE_9303 is parsed case-insensitively into ProcessType, and text with
                        // no matching value throws.
                        file.ProcessType = (ProcessType)Enum.Parse(typeof(ProcessType), (string)row[column], true);
                        break;
                    case "INPUTCLASS_9303":
                        file.InputClass = (string)row[column];
                        break;
                    case "EXPORTCLASS_9303":
                        file.ExportClass = (string)row[column];
                        break;
                    case "MAPPING1_9303":
                        file.MappingField1 = (string)row[column];
                        break;
                    case "MAPPING2_9303":
                        file.MappingField2 = (string)row[column];
                        break;
                    case "MAPPING3_9303":
                        file.MappingField3 = (string)row[column];
                        break;
                }
            }

            return file;
        }

        /// <summary>
        /// Returns the file with its type but without content, or null when no row has the id; top
        /// 1 keeps the result to a single row.
        /// </summary>
        public static ProcessFile Find(int processFileId)
        {
            var parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_9301", SqlDbType.Int, processFileId));
            var s = SqlHelper.ExecuteDataset(
                        @"SELECT top 1 ID_9301,FILENAME_9301,STATUS_9301,DATESTART_9301,DATEEND_9301,MESSAGE_9301,ROWCOUNT_9301,ADDDATE_9301,ADDUSER_9301,CHANGEDATE_9301,CHANGEUSER_9301, t.*
FROM dbo.T9301_PROCESSFILE f
join dbo.T9303_PROCESSFILETYPE t on t.ID_9303 = f.ID_9303_TYPE
where ID_9301 = @ID_9301", parameters, CommandType.Text)
                        .Tables[0];

            if (s.Rows.Count == 0)
            {
                return null;
            }

            return Populate(s.Rows[0]);
        }

        /// <summary>
        /// Same as Find but also selects CONTENT_9301, so Populate fills Content.
        /// </summary>
        public static ProcessFile FindWithContent(int processFileId)
        {
            var parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_9301", SqlDbType.Int, processFileId));
            var s = SqlHelper.ExecuteDataset(
                        @"SELECT top 1 ID_9301,FILENAME_9301,STATUS_9301, CONTENT_9301,DATESTART_9301,DATEEND_9301,MESSAGE_9301,ROWCOUNT_9301,ADDDATE_9301,ADDUSER_9301,CHANGEDATE_9301,CHANGEUSER_9301, t.*
FROM dbo.T9301_PROCESSFILE f
join dbo.T9303_PROCESSFILETYPE t on t.ID_9303 = f.ID_9303_TYPE
where ID_9301 = @ID_9301", parameters, CommandType.Text)
                        .Tables[0];

            if (s.Rows.Count == 0)
            {
                return null;
            }

            return Populate(s.Rows[0]);
        }

        /// <summary>
        /// Lists the failed export records of one file as pairs of raw data and message.
        /// </summary>
        public static List<ErrorRowResult> GetFailedExportRecords(int processFileId)
        {
            var parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_9301_FILE", SqlDbType.Int, processFileId));

            var dataTable = SqlHelper.ExecuteDataset(
                @"SELECT DATA_9302, MESSAGE_9302
FROM dbo.T9302_EXPORTRECORD
WHERE ID_9301_FILE = @ID_9301_FILE AND STATUS_9302 = 'Failed'",
                parameters, CommandType.Text)
            .Tables[0];

            // DBNull.ToString gives an empty string, so a missing DATA_9302 becomes empty RawData,
            // while the as cast turns a missing message into null.
            return dataTable.Rows.Cast<DataRow>().Select(r => new ErrorRowResult
            {
                RawData = r["DATA_9302"].ToString(),
                Message = r["MESSAGE_9302"] as string
            }).ToList();
        }
    }
}
