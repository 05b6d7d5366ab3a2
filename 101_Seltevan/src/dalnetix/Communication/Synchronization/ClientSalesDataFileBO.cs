/*
 * Manages per-client sales data files through the T5020 stored procedures. GetNextFileForClient
 * returns the client's first ready file, or else creates one with CreateFileForClient and fills it
 * with GenerateFile. GenerateFile reads XML and relation rows, encodes and compresses the XML,
 * writes the bytes back and returns the DTO. Other methods list file headers, fetch or delete a
 * file's bytes, and set a file's status using PackageDO's status keys.
 * MergeInstitutionWithSalesData moves one institution's sales to another inside a transaction.
 * File creation and generation log their failures and return null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;
using Microsoft.Data.SqlClient;
using Welvolor.Helper.Compression;
using Seltevan.dalnetix.Communication.Synchronization;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Communication.Messages;
using Serilog;
using TransactionScope = System.Transactions.TransactionScope;

namespace dalnetix.Communication.Synchronization
{
    public static class ClientSalesDataFileBO
    {
        /// <summary>
        /// Timeout value passed to SqlHelper for every call in this class.
        /// </summary>
        private const int sqlTimeOut = 300;

        private static readonly ILogger log = Log.ForContext(typeof(ClientSalesDataFileBO));

        /// <summary>
        ///     procedura pentru setarea statusului pe pachet
        /// </summary>
        /// <param name="fileStatus"></param>
        public static void ChangeStatus(ClientSalesDataFileStatusDTO fileStatus)
        {
            // The status enum is turned into a text key by PackageDO.MapStatusEnumToKey, so a
            // status with no key throws before anything reaches the database.
            var prms = new List<SqlParameter>();
            prms.Add(SqlHelper.createSqlParameter("@ID_5020", SqlDbType.Int, fileStatus.FileId));
            prms.Add(SqlHelper.createSqlParameter("@STATUS_5020", SqlDbType.VarChar, 20, PackageDO.MapStatusEnumToKey(fileStatus.Status)));
            // A null or empty message leaves the parameter out entirely instead of sending an
            // empty string.
            if (!String.IsNullOrEmpty(fileStatus.ErrorMessage))
                prms.Add(SqlHelper.createSqlParameter("@ERROR_MESSAGE_5020", SqlDbType.NVarChar, 1000, fileStatus.ErrorMessage));
            SqlHelper.ExecuteNonQuery("proc_T5020_CLIENTSALESDATAFILE_change_Status", prms, CommandType.StoredProcedure, sqlTimeOut);
        }

        /// <summary>
        /// Returns the new file id read from the procedure's output parameter, or null on any
        /// failure.
        /// </summary>
        private static int? CreateFileForClient(Guid clientId)
        {
            try
            {
                var prms = new[]
                           {
                               SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, clientId),
                               SqlHelper.createSqlParameter("@ID_5020", ParameterDirection.Output, SqlDbType.Int, null)
                           };
                SqlHelper.ExecuteNonQuery("proc_T5020_CLIENTSALESDATAFILE_create_for_Client", prms, CommandType.StoredProcedure, sqlTimeOut);
                // The as-cast yields null when the output is DBNull or is not an int.
                var val = prms[1].Value as int?;
                // An output of -1 throws and is caught below, while null or 0 become null. For
                // example, 42 returns 42, 0 returns null, and -1 is logged and returns null.
                return val == -1 ? throw new Exception("Unspecified SQL error") : (val != null && val != 0 ? val : null);
            }
            catch (Exception ex)
            {
                // Swallowing the error means GetNextFileForClient also returns null when creation
                // fails.
                log.Error(ex, "Creating sales data file for client: '{Id}' failed", clientId);
                return null;
            }
        }

        /// <summary>
        ///     Fetches and compresses relations for sales data feeed using geounits visible by client.
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns>The generated file if success, otherwise null</returns>
        public static ClientSalesDataFileDTO GenerateFile(int fileId)
        {
            try
            {
                var prms = new[]
                           {
                               SqlHelper.createSqlParameter("@ID_5020", SqlDbType.Int, fileId),
                               SqlHelper.createSqlParameter("@XML", ParameterDirection.Output, SqlDbType.NVarChar, -1, null),
                               SqlHelper.createSqlParameter("@ROWCOUNT", ParameterDirection.Output, SqlDbType.Int, null),
                           };
                // A single call returns the relation rows as a result set and the XML and row
                // count as output parameters.
                var ds = SqlHelper.ExecuteDataset("proc_T5020_CLIENTSALESDATAFILE_get_XML", prms, CommandType.StoredProcedure, sqlTimeOut);

                var xml = prms[1].Value as string;
                // Only logs, and processing continues. The excerpt starts up to 100 characters
                // before the first '?' and is at most 100 characters long. For a 500-character
                // string with '?' at index 300 it is Substring(200, 100), the text just before the
                // '?'. With '?' at index 50 it is Substring(0, 100), which includes the '?'.
                if (xml != null && xml.Contains("?"))
                {
                    log.Error("Generated XML contains ??: " + xml.Substring(Math.Max(0, xml.IndexOf('?') - 100), Math.Min(xml.Length - xml.IndexOf('?') - 1, 100)));
                }

                // Thrown before anything is written back, so a file without relations is never
                // marked generated; the catch below turns this into null.
                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                {
                    throw new FormatException("Procedure proc_T5020_CLIENTSALESDATAFILE_get_XML should return list of relations");
                }

                // A DBNull XML becomes an empty array that is still compressed. Otherwise the
                // UTF-8 preamble is placed in front of the encoded text before compression.
                var xmlData = prms[1].Value is DBNull ? Array.Empty<byte>() : System.Text.Encoding.UTF8.GetPreamble().Concat(System.Text.Encoding.UTF8.GetBytes((string)prms[1].Value)).ToArray();
                // The direct cast throws if the row count output is DBNull, and the catch then
                // returns null.
                int relationsCount = (int)prms[2].Value;
                // From here on Data and Size, both in the DTO and in the database, refer to the
                // compressed bytes.
                xmlData = ZipHelper.Compress(xmlData);

                var dto = new ClientSalesDataFileDTO { Id = fileId, Data = xmlData, Size = xmlData.Length };
                dto.Relations = ds.Tables[0].Rows.Cast<DataRow>().Select(PopulateRelationDTO).ToList();

                // Runs only after the relations have been mapped, so a bad relation row leaves the
                // stored file unchanged.
                prms = new[]
                       {
                           SqlHelper.createSqlParameter("@ID_5020", SqlDbType.Int, fileId),
                           SqlHelper.createSqlParameter("@DATA_5020", SqlDbType.VarBinary, -1, xmlData),
                           SqlHelper.createSqlParameter("@ROWCOUNT_5020", SqlDbType.Int, relationsCount),
                           SqlHelper.createSqlParameter("@SIZE_5020", SqlDbType.Int, xmlData.Length),
                       };
                SqlHelper.ExecuteNonQuery("proc_T5020_CLIENTSALESDATAFILE_generated", prms, CommandType.StoredProcedure, sqlTimeOut);

                return dto;
            }
            catch (Exception ex)
            {
                log.Error(ex, $"Generating sales data file id: '{fileId}' failed");
                return null;
            }
        }

        /// <summary>
        ///     Fetches the next ready file for the client, or creates and generates a new one
        /// </summary>
        /// <param name="clientId"></param>
        /// <returns></returns>
        public static ClientSalesDataFileDTO GetNextFileForClient(Guid clientId)
        {
            // The parameter is named pPackageId but holds the client id.
            var pPackageId = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, clientId);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T5020_CLIENTSALESDATAFILE_get_first_READY_for_Client", new[] { pPackageId }, CommandType.StoredProcedure, sqlTimeOut);
            // A ready file needs at least two tables, the file row and its relations, with a row
            // in the first; anything less leads to creating a new file.
            if (ds != null && ds.Tables.Count > 1 && ds.Tables[0].Rows.Count > 0)
            {
                return PopulateFileDTO(ds);
            }
            else
            {
                int? fileId = CreateFileForClient(clientId);
                // Null when creation failed; GenerateFile can also return null on its own failure.
                return fileId == null ? null : GenerateFile(fileId.Value);
            }
        }

        /// <summary>
        /// DateTime.MinValue for either bound is sent as DBNull instead of a date.
        /// </summary>
        public static DataSet ListSDPackagesForClientHeaders(Guid pClientId, DateTime pDateFrom, DateTime pDateTo)
        {
            var prms = new List<SqlParameter>();
            prms.Add(SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId));
            prms.Add(SqlHelper.createSqlParameter("@dateFrom", SqlDbType.DateTime, pDateFrom == DateTime.MinValue ? DBNull.Value : pDateFrom));
            prms.Add(SqlHelper.createSqlParameter("@dateTo", SqlDbType.DateTime, pDateTo == DateTime.MinValue ? DBNull.Value : pDateTo));

            return SqlHelper.ExecuteDataset("proc_T5020_CLIENTSALESDATAFILE_list_for_Client_Headers", prms.ToArray(), CommandType.StoredProcedure, sqlTimeOut);
        }

        /// <summary>
        /// Returns null when there is no dataset, no table, no row, no column or a DBNull first
        /// cell. Otherwise the first cell is cast to bytes, which for files written by GenerateFile
        /// are the compressed data.
        /// </summary>
        public static byte[] DownloadSDPackage(int pPackageID)
        {
            var packageId = SqlHelper.createSqlParameter("@ID_5020", SqlDbType.Int, pPackageID);
            DataSet dsData = SqlHelper.ExecuteDataset("proc_T5020_CLIENTSALESDATAFILE_get_data", new[] { packageId }, CommandType.StoredProcedure, sqlTimeOut);

            if (dsData == null || dsData.Tables.Count == 0 || dsData.Tables[0].Rows.Count == 0 || !dsData.Tables[0].Rows[0].ItemArray.Any() || dsData.Tables[0].Rows[0][0] == DBNull.Value)
            {
                return null;
            }
            else
            {
                return (byte[])dsData.Tables[0].Rows[0][0];
            }
        }

        public static void DeleteSDPackage(int pPackageId)
        {
            var packageId = SqlHelper.createSqlParameter("@ID_5020", SqlDbType.Int, pPackageId);
            SqlHelper.ExecuteNonQuery("proc_T5020_CLIENTSALESDATAFILE_delete", new[] { packageId }, CommandType.StoredProcedure, sqlTimeOut);
        }

        /// <summary>
        /// Expects table 0 to hold the file row and table 1 its relations, as checked by
        /// GetNextFileForClient. The columns are cast directly, so a DBNull in them throws.
        /// </summary>
        private static ClientSalesDataFileDTO PopulateFileDTO(DataSet dataSet)
        {
            var row = dataSet.Tables[0].Rows[0];
            var dto = new ClientSalesDataFileDTO
                      {
                          Data = (byte[])row["DATA_5020"],
                          Id = (int)row["ID_5020"],
                          Size = (int)row["SIZE_5020"],
                          Relations = dataSet.Tables[1].Rows.Cast<DataRow>().Select(PopulateRelationDTO).ToList()
                      };
            return dto;
        }

        /// <summary>
        /// Used for both generated and ready files, so both paths build relations the same way.
        /// </summary>
        private static ClientSalesDataFileRelationDTO PopulateRelationDTO(DataRow row)
        {
            return new ClientSalesDataFileRelationDTO
                   {
                       DateFrom = (DateTime)row["DATEFROM_5021"],
                       DateTo = (DateTime)row["DATETO_5021"],
                       GeounitId = (Guid)row["ID_0110_GEOUNIT"]
                   };
        }

        /// <summary>
        /// Runs in a new transaction that is completed only at the end. An exception or the early
        /// return leaves the scope uncompleted, so the work inside it is not committed.
        /// </summary>
        public static void MergeInstitutionWithSalesData(int liveVdl, int dieVdl, bool preserveDeletedIdNo1 = false)
        {
            Log.Information("Merging VDL {0} to VDL {1}", dieVdl, liveVdl);
            using (var scope = new TransactionScope(TransactionScopeOption.RequiresNew, TimeSpan.FromMinutes(15)))
            {
                InstitutionBO liveInstitution = new InstitutionBO
                {
                    Values = { VDL = liveVdl }
                };
                // A missing live institution does not stop the merge; it only changes how the
                // retired institution's VDL is set below.
                if (!liveInstitution.findByVDL())
                {
                    liveInstitution = null;
                }
                InstitutionBO dieInstitution = new InstitutionBO
                {
                    Values = { VDL = dieVdl }
                };
                // Without the institution being merged away there is nothing to do, and the method
                // returns before any change is made.
                if (!dieInstitution.findByVDL()) //nu exista institutia marcata pentru stergere
                {
                    return;
                }

                welvolor.dalnetix.Data.Sql.SalesDataDO.GetSalesDataInfoForInstitution(dieVdl, out var dateFrom, out var dateTo);
                Log.Information("Load SD info for VDL {0}. Sales are from {1:yyyyMMdd} to {2:yyyyMMdd}", dieVdl, dateFrom, dateTo);
                // Sales are moved and uploads created only when both dates were found; if either
                // comes back as MinValue, this step is skipped and only the institution records
                // are updated.
                if (dateFrom != DateTime.MinValue && dateTo != DateTime.MinValue)
                {
                    SalesDataBO.UpdateVdl(liveVdl, dieVdl);

                    // Create upload for new district
                    var upload = new SalesUploadBO
                                 {
                                     GeounitId = dieInstitution.Values.Address.GeoUnit.Id,
                                     DateFrom = dateFrom,
                                     DateTo = dateTo,
                                     UploadDate = DateTime.Now,
                                     UploadStatus = SalesUploadStatus.Upload,
                                     UploadUser = "SDP_merge"
                                 };
                    Log.Information("Creating sales upload for district: {0}",dieInstitution.Values.Address.GeoUnit.Id);
                    upload.save();
                    // The same object is reused for the second upload: Id is cleared and only
                    // GeounitId changes, so both uploads share dates, status and user.
                    if (liveInstitution != null && dieInstitution.Values.Address.GeoUnit.Id != liveInstitution.Values.Address.GeoUnit.Id)
                    {
                        Log.Information("Institution have different districts, generating 2nd upload for district: {0}",liveInstitution.Values.Address.GeoUnit.Id);
                        upload.Id = null;
                        upload.GeounitId = liveInstitution.Values.Address.GeoUnit.Id;
                        upload.save();
                    }
                }

                // Without a live institution the retired one takes over liveVdl; otherwise its VDL
                // is cleared. For example, with liveVdl 100 found the retired VDL becomes null,
                // and with 100 not found it becomes 100.
                dieInstitution.Values.VDL = liveInstitution == null ? liveVdl : null;
                dieInstitution.save(new UserVO { LoginName = "SDP_merge" });
                if (liveInstitution != null)
                {
                    // Called after the retired institution has been saved with its new VDL, still
                    // inside the same transaction.
                    liveInstitution.MergeWith(dieInstitution.Values, preserveDeletedIdNo1);
                }

                // Commits everything above; nothing done before this line is committed if an
                // exception occurs.
                scope.Complete();
            }
        }
    }
}
