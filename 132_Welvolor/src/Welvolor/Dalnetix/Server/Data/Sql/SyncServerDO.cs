/*
 * Wraps the synchronization database's stored procedures in static methods. Each method builds its
 * parameters through SqlHelper.createSqlParameter and runs one procedure; a few run two or three
 * in sequence, or run caller-supplied SQL text. Results come back as DataSets, an open reader,
 * output-parameter values, or small objects filled row by row by the private populateVO overloads.
 * Package generation follows a fixed order: PackageSave creates the package and returns its id,
 * the compressed payload is stored as one or more parts, and PackageSave_Generated records the
 * item count last. Client settings such as chunk size and sync method are written here and read
 * back through SystemInfoDO.FindClients.
 */
using Welvolor.Helper.Compression;
using welvolor.dalnetix.Communication.Messages.Package;
using welvolor.dalnetix.Communication.Messages.Server.Web;
using dalnetix.Server.Synchronizer.VO;
using Dalnetix.Core.Dao.Hibernate;
using Seltevan.dalnetix.Communication.Synchronization;
using TelsaVio.Communication.Messages.Server.Web.Synchronizer;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text;
using welvolor.Common.Utils;
using TelsaVio.Communication.Messages.Server.Web;

namespace Welvolor.Dalnetix.Server.Data.Sql
{
    /// <summary>
    /// Every member is static, so callers share no state except the logger and whatever SqlHelper
    /// itself keeps.
    /// </summary>
    public class SyncServerDO
    {
        // Singleton logger shared across all instances

        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SyncServerDO));
        /// <summary>
        /// Reads SqlConnector.ConnectionString on every access, so any change made there is seen
        /// immediately.
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                return SqlConnector.ConnectionString;
            }
        }
        public static DataSet GetSortedBETypeSyncList(Guid sypa)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@SYPA_9505", SqlDbType.UniqueIdentifier, sypa);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9701_SYNC_TYPES_list_SYPA", p, CommandType.StoredProcedure, 600);

            return ds;
        }

        /// <summary>
        /// Builds the command without opening the connection or executing anything; it is bound to
        /// the caller's connection, so the caller opens that connection and disposes the command. A
        /// CommandTimeout of 0 lets the procedure run with no time limit.
        /// </summary>
        public static SqlCommand GetClientSyncBeListCommand(Guid pClientId, int pBeType, SqlConnection pConn)
        {
            SqlCommand cmd = new SqlCommand("psync_ListBe_ForClient_by_Type", pConn);

            cmd.Parameters.Add(SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId));
            cmd.Parameters.Add(SqlHelper.createSqlParameter("@ID_0002_BETYPE", SqlDbType.Int, pBeType));
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = 0;

            return cmd;
        }

        /// <summary>
        /// Returns an open SqlDataReader instead of a DataSet, so rows can be streamed; the caller
        /// must read it to the end and dispose it.
        /// </summary>
        public static SqlDataReader GetClientCreatedItemsForPackage(int beType, Guid packageId)
        {
            List<SqlParameter> para = new List<SqlParameter>()
            {
                SqlHelper.createSqlParameter("@ID_0002_BETYPE", SqlDbType.Int, beType),
                SqlHelper.createSqlParameter("@ID_9505_SYPA", SqlDbType.UniqueIdentifier, packageId)
            };
            
            return SqlHelper.ExecuteReader("psync_ListBe_ForClient_by_Type_INCREMENT", para, CommandType.StoredProcedure, 3000);
        }

        /// <summary>
        /// Removes the stored data parts of one package. A failure is logged with the package id
        /// and then rethrown unchanged, so callers still receive the original exception.
        /// </summary>
        public static void DeleteClientItemsForPackage(Guid pPackageId)
        {
            try
            {
                SqlParameter[] p = new SqlParameter[1];
                p[0] = SqlHelper.createSqlParameter("@ID_9505_SYPA", SqlDbType.UniqueIdentifier, pPackageId);

                SqlHelper.ExecuteNonQuery("psync_T9507_SYNCPACKEGEDATAPARTS_delete_for_PACKAGE", p, CommandType.StoredProcedure, 3000);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "DeleteClientItemsForPackage({PackageId})", pPackageId);
                throw;
            }
        }

        public static DataSet GetPackageItemsList(Guid pPackageId)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9505_SYPA", SqlDbType.UniqueIdentifier, pPackageId);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9506_SYNCPACKITEMS_find_PACKAGE", p, CommandType.StoredProcedure, 300);

            return ds;
        }

        public static DataSet GetPackageItemsList_BeTypes(Guid pPackageId)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9505_SYPA", SqlDbType.UniqueIdentifier, pPackageId);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9506_SYNCPACKITEMS_find_PACKAGE_BeTypesCount", p, CommandType.StoredProcedure, 300);

            return ds;
        }

        public static DataSet GetPackagePartsList(Guid pPackageId, bool noData = true)
        {
            SqlParameter[] p = new SqlParameter[2];
            p[0] = SqlHelper.createSqlParameter("@ID_9505_SYPA", SqlDbType.UniqueIdentifier, pPackageId);
            p[1] = SqlHelper.createSqlParameter("@NO_DATA", SqlDbType.Bit, noData);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9507_SYNCPACKEGEDATAPARTS_find_PACKAGE", p, CommandType.StoredProcedure, 300);

            return ds;
        }

        public static DataSet GetPackagePart(Guid pPartId)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9507", SqlDbType.UniqueIdentifier, pPartId);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9507_SYNCPACKEGEDATAPARTS_find", p, CommandType.StoredProcedure, 300);

            return ds;
        }

        /// <summary>
        /// The affected-row count is discarded. True is returned whenever no exception escapes, and
        /// most of the Boolean writers below follow the same pattern.
        /// </summary>
        public static Boolean GenerateClientSyncSet(Guid pClientId)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);

            int numRes = SqlHelper.ExecuteNonQuery("psync_GenerateBeList_for_Client", p, CommandType.StoredProcedure, 1800);

            return true;
        }

        public static Boolean SetParametrizationForClient(Guid pClientId, String pUserLogin, DateTime pDateFrom, DateTime pDateTo, Boolean pValidFlag)
        {
            try
            {
                Int32 index = 0;
                SqlParameter[] p = new SqlParameter[7];

                p[index++] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);
                p[index++] = SqlHelper.createSqlParameter("@ID_9801_DEST_USER", SqlDbType.VarChar, 50, pUserLogin);
                p[index++] = SqlHelper.createSqlParameter("@ID_9801_SOURCE_USER", SqlDbType.VarChar, 50, DBNull.Value);
                p[index++] = SqlHelper.createSqlParameter("@ID_0002", SqlDbType.Int, DBNull.Value);
                // The Boolean flag travels as a TinyInt of 1 or 0, not as a bit.
                p[index++] = SqlHelper.createSqlParameter("@VALID_FLAG_9801", SqlDbType.TinyInt, pValidFlag ? 1 : 0);
                p[index++] = SqlHelper.createSqlParameter("@DATE_FROM_9801", SqlDbType.DateTime, pDateFrom);
                // DateTime.MaxValue means open-ended and is sent as SQL NULL. Any other value goes
                // through the explicit SqlDateTime conversion, which throws for values outside the
                // SQL Server datetime range; that exception is then wrapped by the catch below.
                p[index++] = SqlHelper.createSqlParameter("@DATE_TO_9801", SqlDbType.DateTime, pDateTo.Equals(System.DateTime.MaxValue) ? SqlDateTime.Null : (SqlDateTime)pDateTo);

                int numRes = SqlHelper.ExecuteNonQuery("proc_T9801_PARAMETRIZATION_save_for_CLIENT", p, CommandType.StoredProcedure, 300);

                return true;
            }
            catch (Exception e)
            {
                throw new Exception("Error on setting parametrization for user: " + pUserLogin, e);
            }
        }

        /// <summary>
        /// Writes the value that GetClientChunkSize later reads back from the client row.
        /// </summary>
        public static Boolean SetClientChunkSize(Guid pClientId, Int32 pChunkSize)
        {
            SqlParameter[] p = new SqlParameter[2];
            p[0] = SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, pClientId);
            p[1] = SqlHelper.createSqlParameter("@CHUNKSIZE_9501", SqlDbType.Int, pChunkSize);

            int numRes = SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_set_CHUNKSIZE", p, CommandType.StoredProcedure, 300);

            return true;
        }

        public static Boolean PackageDelete(Guid pPackageID)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9505", SqlDbType.UniqueIdentifier, pPackageID);

            int numRes = SqlHelper.ExecuteNonQuery("proc_T9505_SYNCPACKAGE_delete", p, CommandType.StoredProcedure, 800);

            return true;
        }

        /// <summary>
        /// SQL NULL, returned as DBNull, maps to null. Any other result is unboxed as DateTime?, so
        /// a C# null also yields null, and a value that is not a date throws InvalidCastException.
        /// </summary>
        public static DateTime? GetLastSyncDateForUser(Guid pUserId)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUserId);

            object result = SqlHelper.ExecuteScalar("proc_T9501_CLIENT_Get_Last_SyncDate_For_User", p, CommandType.StoredProcedure, 300, false);

            if (result==DBNull.Value)
            {
                return null;
            }
            return (DateTime?)result;
        }

        /// <summary>
        /// Uses the same procedure as DropClient, but this method does not log and reports true
        /// unless the call throws.
        /// </summary>
        public static Boolean ClientDelete(Guid pClientId)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);

            int numRes = SqlHelper.ExecuteNonQuery("psync_Delete_Client_WITH_DATA", p, CommandType.StoredProcedure, 800);

            return true;
        }

        /// <summary>
        /// Updates all client settings in a single call. The nullable dates are passed as they are,
        /// and the sync profile id goes out as a BigInt.
        /// </summary>
        public static Boolean ClientUpdate(Guid Id, DateTime? SyncFrom, DateTime? SyncTo, DateTime? SalesDataSyncFrom, Boolean EnableSync, Boolean EnableDownload, Boolean SalesDataEnableSync, Boolean SalesDataEnableDownload, Int32 ChunkSize, String SyncMethod, Int64 SyncProfileId, DateTime? ParamFromDate)
        {
            SqlParameter[] p = new SqlParameter[12];
            p[0] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, Id);
            p[1] = SqlHelper.createSqlParameter("@SYNCFROM_9501", SqlDbType.DateTime, SyncFrom);
            p[2] = SqlHelper.createSqlParameter("@SYNCTO_9501", SqlDbType.DateTime, SyncTo);
            p[3] = SqlHelper.createSqlParameter("@SD_SYNCFROM_9501", SqlDbType.DateTime, SalesDataSyncFrom);
            p[4] = SqlHelper.createSqlParameter("@ENABLESYNC_9501", SqlDbType.Bit, EnableSync);
            p[5] = SqlHelper.createSqlParameter("@ENABLEDOWNLOAD_9501", SqlDbType.Bit, EnableDownload);
            p[6] = SqlHelper.createSqlParameter("@SD_ENABLESYNC_9501", SqlDbType.Bit, SalesDataEnableSync);
            p[7] = SqlHelper.createSqlParameter("@SD_ENABLEDOWNLOAD_9501", SqlDbType.Bit, SalesDataEnableDownload);
            p[8] = SqlHelper.createSqlParameter("@CHUNKSIZE", SqlDbType.Int, ChunkSize);
            p[9] = SqlHelper.createSqlParameter("@SYNCMETHOD", SqlDbType.VarChar, 20, SyncMethod);
            p[10] = SqlHelper.createSqlParameter("@ID_9508_SYNCPROFILE", SqlDbType.BigInt, SyncProfileId);
            p[11] = SqlHelper.createSqlParameter("@DATE_TIME_PARAMETRIZATION", SqlDbType.DateTime, ParamFromDate);

            int numRes = SqlHelper.ExecuteNonQuery("psync_Update_Client", p, CommandType.StoredProcedure, 800);

            return true;
        }

        public static Boolean ClientResetData(Guid pClientId)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);

            int numRes = SqlHelper.ExecuteNonQuery("psync_Reset_Client_DATA", p, CommandType.StoredProcedure, 800);

            return true;
        }

        public static Boolean PackageDeleteForClient(Guid pClientID)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientID);

            int numRes = SqlHelper.ExecuteNonQuery("proc_T9505_SYNCPACKAGE_delete_For_CLIENT", p, CommandType.StoredProcedure, 800);

            return true;
        }

        public static Boolean PackageReset(Guid pPackageID)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9505", SqlDbType.UniqueIdentifier, pPackageID);

            int numRes = SqlHelper.ExecuteNonQuery("proc_T9505_SYNCPACKAGE_reset", p, CommandType.StoredProcedure, 800);

            return true;
        }

        /// <summary>
        /// pPackageId is set to Guid.Empty first, and that value is also what is sent into the
        /// output parameter before the procedure fills it.
        /// </summary>
        public static Boolean PackageSave(Guid pClientId, out Guid pPackageId, string pPackageType)
        {
            pPackageId = Guid.Empty;

            SqlParameter[] p = new SqlParameter[3];
            p[0] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);
            p[1] = SqlHelper.createSqlParameter("@ID_9505", ParameterDirection.Output, SqlDbType.UniqueIdentifier, pPackageId);
            // A null or empty type is sent as null rather than as an empty varchar.
            if ((pPackageType == null)| (pPackageType == ""))
            {
                p[2] = SqlHelper.createSqlParameter("@TYPE_9505", SqlDbType.VarChar, 10, null);                
            }
            else
            {
                p[2] = SqlHelper.createSqlParameter("@TYPE_9505", SqlDbType.VarChar, 10, pPackageType);
            }

            int numRes = SqlHelper.ExecuteNonQuery("proc_T9505_SYNCPACKAGE_save", p, CommandType.StoredProcedure, 300);
            // The output value is read back through its string form and parsed into a Guid. If the
            // procedure leaves the output as SQL NULL, the string is empty and the Guid
            // constructor throws FormatException.
            pPackageId = new Guid(p[1].Value.ToString());

            return true;
        }

        public static Boolean SetClientSyncMethod(Guid pClientId, String pSyncMethod)
        {
            SqlParameter[] p = new SqlParameter[2];
            p[0] = SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, pClientId);
            p[1] = SqlHelper.createSqlParameter("@SYNCMETHOD_9501", SqlDbType.VarChar, 20, pSyncMethod);

            int numRes = SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_set_SYNCMETHOD", p, CommandType.StoredProcedure, 300);

            return true;
        }

        public static DataSet ListClientsDetail()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9501_CLIENT_list_Detail", null, CommandType.StoredProcedure, 600);

            return ds;
        }

        public static DataSet ListClientsWithPackageItemId(Guid id)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_0001_BE", SqlDbType.UniqueIdentifier, id);


            DataSet ds = SqlHelper.ExecuteDataset("proc_T9501_CLIENT_find_with_item", p, CommandType.StoredProcedure, 600);

            return ds;
        }

        public static DataSet ListPackagesSkriptEmergency()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9505_SYNCPACKAGE_list_SKRYPT_Emergency", null, CommandType.StoredProcedure, 600);

            return ds;
        }

        public static DataSet ListPackagesScriptByType(Guid pClientId, string type)
        {
            SqlParameter[] p = new SqlParameter[2];
            p[0] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);
            p[1] = SqlHelper.createSqlParameter("@TYPE_9505", SqlDbType.VarChar, 10, type);


            DataSet ds = SqlHelper.ExecuteDataset("proc_T9505_SYNCPACKAGE_listByUser_SCRIPT", p, CommandType.StoredProcedure, 600);

            return ds;
        }

        /// <summary>
        /// DateTime.MinValue for either bound is sent as DBNull, leaving that end of the range
        /// unset. For example, a real pDateFrom with MinValue for pDateTo passes only the lower
        /// bound.
        /// </summary>
        public static DataSet GetPackagesListForClient(Guid pClientId, DateTime pDateFrom, DateTime pDateTo)
        {
            SqlParameter[] p = new SqlParameter[3];
            p[0] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);
            p[1] = SqlHelper.createSqlParameter("@dateFrom", SqlDbType.DateTime, pDateFrom == DateTime.MinValue ? DBNull.Value : pDateFrom);
            p[2] = SqlHelper.createSqlParameter("@dateTo", SqlDbType.DateTime, pDateTo == DateTime.MinValue ? System.DBNull.Value : pDateTo);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9505_SYNCPACKAGE_list_For_Client", p, CommandType.StoredProcedure, 600);

            return ds;
        }

        public static DataSet GetIPOfClient(Guid pClientId)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9507_SYNCPACKEGEDATAPARTS_get_IP", p, CommandType.StoredProcedure, 600);

            return ds;
        }

        public static DataSet GetNonProcessedDataByPackage(Guid pPackageId)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9505_SYNCPACKAGE", SqlDbType.UniqueIdentifier, pPackageId);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9504_NON_PROCESSED_ID_BE_list_For_Package_DETAIL", p, CommandType.StoredProcedure, 600);

            return ds;
        }

        public static Guid CreateNewClientSyncScript(Guid pClientId)
        {
            SqlParameter[] p = new SqlParameter[2];
            p[0] = SqlHelper.createSqlParameter("@ID_9503", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, null);
            p[1] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);

            int numRes = SqlHelper.ExecuteNonQuery("proc_T9503_SYNCSCRIPT_get_NEW", p, CommandType.StoredProcedure, 300);

            return ((Guid)p[0].Value);
        }

        /// <summary>
        /// This is the last step of package generation and is called after all parts have been
        /// saved, as CreatePackageFromPreparedScript does.
        /// </summary>
        public static void PackageSave_Generated(Guid pPackageId, int pItemsCount)
        {
            SqlParameter[] p = new SqlParameter[2];
            p[0] = SqlHelper.createSqlParameter("@ID_9505", SqlDbType.UniqueIdentifier, pPackageId);
            p[1] = SqlHelper.createSqlParameter("@ITEMS_COUNT", SqlDbType.Int, pItemsCount);

            SqlHelper.ExecuteNonQuery("proc_T9505_SYNCPACKAGE_save_GENERATED", p, CommandType.StoredProcedure, 1800);
        }

        public static Boolean HasClientSyncSetReady(Guid pClientId)
        {
            SqlParameter[] p = new SqlParameter[2];
            p[0] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);
            p[1] = SqlHelper.createSqlParameter("@hasdata", ParameterDirection.InputOutput, SqlDbType.Int, 0);

            int numRes = SqlHelper.ExecuteNonQuery("proc_T9502_BESYNC_check_for_client", p, CommandType.StoredProcedure, 300);

            return ((Int32)p[1].Value) != 0;
        }

        public static void SaveClientSyncPackagePart(Byte[] scriptData, Guid pPackage)
        {
            SqlParameter[] p = new SqlParameter[5];
            p[0] = SqlHelper.createSqlParameter("@ID_9505_SYPA", SqlDbType.UniqueIdentifier, pPackage);
            // The declared parameter size equals the payload length, so the whole array is sent.
            p[1] = SqlHelper.createSqlParameter("@SCRIPT_9507", SqlDbType.Image, scriptData == null ? 0 : scriptData.Length, scriptData);
            p[2] = SqlHelper.createSqlParameter("@SIZE_9507", SqlDbType.Int, scriptData.Length);
            p[3] = SqlHelper.createSqlParameter("@STATUS_9507", SqlDbType.NVarChar, 50, "GENERATED");
            p[4] = SqlHelper.createSqlParameter("@CHECKSUM_9507", SqlDbType.NVarChar, 50, Utilities.CalculateCRC(scriptData));

            SqlHelper.ExecuteNonQuery("proc_T9507_SYNCPACKEGEDATAPARTS_save", p, CommandType.StoredProcedure, 300);
        }

        /// <summary>
        /// Saves one non-processed entry per row of the DataSet's IDs table. If that table is
        /// missing, the method returns without saving anything.
        /// </summary>
        public static void SaveNonProcessedIDs(DataSet failedIDS, Guid clientId, Guid pPackageId)
        {
            DataTable it = failedIDS.Tables["IDs"];

            if (it == null)
            {
                return;
            }

            for (int i = 0; i < it.Rows.Count; i++)
            {
                Guid id = Guid.Empty;

                // An ID that fails to parse is logged, and the row is still saved with Guid.Empty
                // as its id, so its error text is not lost.
                try
                {
                    id = new Guid(it.Rows[i]["ID"].ToString());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Failed item, with failed Guid={0} has wrong ID format. Failed row: [{0},{1}]", it.Rows[i]["ID"].ToString(), it.Rows[i]["ERR_DESC"] == DBNull.Value ? "" : it.Rows[i]["ERR_DESC"].ToString());
                }
                // The as cast turns DBNull, and any value that is not a string, into a null error
                // message.
                string error = it.Rows[i]["ERR_DESC"] as string;

                SaveNonProcessedId(id, error, clientId, pPackageId);
            }
        }

        public static void SaveNonProcessedId(Guid id, string error, Guid clientId, Guid packageId)
        {
            SqlParameter[] p = new SqlParameter[4];
            p[0] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, clientId);
            p[1] = SqlHelper.createSqlParameter("@ID_0001_BE", SqlDbType.UniqueIdentifier, id);
            p[2] = SqlHelper.createSqlParameter("@ERROR_MESSAGE_9504", SqlDbType.NVarChar, 1000, error);
            p[3] = SqlHelper.createSqlParameter("@ID_9505_SYNCPACKAGE", SqlDbType.UniqueIdentifier, packageId);

            SqlHelper.ExecuteNonQuery("proc_T9504_NON_PROCESSED_ID_BE_save", p, CommandType.StoredProcedure, 300);
        }

        public static Boolean SetClientSyncScriptStatus(Guid pScriptId, String pStatus)
        {
            SqlParameter[] p = new SqlParameter[2];
            p[0] = SqlHelper.createSqlParameter("@ID_9503", SqlDbType.UniqueIdentifier, pScriptId);
            p[1] = SqlHelper.createSqlParameter("@STATUS_9503", SqlDbType.VarChar, 20, pStatus);

            int numRes = SqlHelper.ExecuteNonQuery("proc_T9503_SYNCSCRIPT_update_Status", p, CommandType.StoredProcedure, 300);

            return true;
        }

        /// <summary>
        /// Looks the client up with Guid.Empty as the second argument. A null collection returns
        /// false; otherwise the first row's SYNCMETHOD_9501 is copied into pInfo.Method and true is
        /// returned.
        /// </summary>
        public static Boolean GetClientSyncInfo(Guid pClientId, DataSyncInfoCMSG pInfo)
        {
            DataRowCollection clrows = SystemInfoDO.FindClients(pClientId, Guid.Empty);

            if (clrows == null)
            {
                return false;
            }
            pInfo.Method = clrows[0]["SYNCMETHOD_9501"].ToString();

            return true;
        }

        public static Guid CreateCustomDataPackageForAT(Guid pClientId, String query)
        {
            SqlParameter[] p = new SqlParameter[12];

            int i = 0;
            p[i++] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);
            p[i++] = SqlHelper.createSqlParameter("@s0", SqlDbType.NVarChar, -1, query);
            p[i++] = SqlHelper.createSqlParameter("@s1", SqlDbType.NVarChar, -1, DBNull.Value);
            p[i++] = SqlHelper.createSqlParameter("@s2", SqlDbType.NVarChar, -1, DBNull.Value);
            p[i++] = SqlHelper.createSqlParameter("@s3", SqlDbType.NVarChar, -1, DBNull.Value);
            p[i++] = SqlHelper.createSqlParameter("@s4", SqlDbType.NVarChar, -1, DBNull.Value);
            p[i++] = SqlHelper.createSqlParameter("@s5", SqlDbType.NVarChar, -1, DBNull.Value);
            p[i++] = SqlHelper.createSqlParameter("@s6", SqlDbType.NVarChar, -1, DBNull.Value);
            p[i++] = SqlHelper.createSqlParameter("@s7", SqlDbType.NVarChar, -1, DBNull.Value);
            p[i++] = SqlHelper.createSqlParameter("@s8", SqlDbType.NVarChar, -1, DBNull.Value);
            p[i++] = SqlHelper.createSqlParameter("@s9", SqlDbType.NVarChar, -1, DBNull.Value);
            p[11] = SqlHelper.createSqlParameter("@ID_9505", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, DBNull.Value);

            int numRes = SqlHelper.ExecuteNonQuery("psync_CreateCustomDataPackageForAT", p, CommandType.StoredProcedure, 300);

            return (Guid)p[11].Value;
        }

        /// <summary>
        /// Copies the first ten entries of scriptsList into s0 to s9 by position. Entries past
        /// index 9 match no case and are ignored, and entries that are not strings become null
        /// through the as cast.
        /// </summary>
        public static bool CreateCustomDataPackageEx(Guid pClientId, ArrayList scriptsList, bool generateDependentItems)
        {
            String s0 = null, s1 = null, s2 = null, s3 = null, s4 = null, s5 = null, s6 = null, s7 = null, s8 = null, s9 = null;

            for (int i = 0; i < scriptsList.Count; i++)
            {
                switch (i)
                {
                    case 0: s0 = scriptsList[i] as String; break;
                    case 1: s1 = scriptsList[i] as String; break;
                    case 2: s2 = scriptsList[i] as String; break;
                    case 3: s3 = scriptsList[i] as String; break;
                    case 4: s4 = scriptsList[i] as String; break;
                    case 5: s5 = scriptsList[i] as String; break;
                    case 6: s6 = scriptsList[i] as String; break;
                    case 7: s7 = scriptsList[i] as String; break;
                    case 8: s8 = scriptsList[i] as String; break;
                    case 9: s9 = scriptsList[i] as String; break;
                }
            }

            SqlParameter[] p = new SqlParameter[12];

            int index = 0;
            p[index++] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId);
            // Each script slot is declared as nvarchar(max). Unused slots are sent as DBNull.
            p[index++] = SqlHelper.createSqlParameter("@s0", SqlDbType.NVarChar, -1, s0);
            p[index++] = SqlHelper.createSqlParameter("@s1", SqlDbType.NVarChar, -1, s1 ?? (object)DBNull.Value);
            p[index++] = SqlHelper.createSqlParameter("@s2", SqlDbType.NVarChar, -1, s2 ?? (object)DBNull.Value);
            p[index++] = SqlHelper.createSqlParameter("@s3", SqlDbType.NVarChar, -1, s3 ?? (object)DBNull.Value);
            p[index++] = SqlHelper.createSqlParameter("@s4", SqlDbType.NVarChar, -1, s4 ?? (object)DBNull.Value);
            p[index++] = SqlHelper.createSqlParameter("@s5", SqlDbType.NVarChar, -1, s5 ?? (object)DBNull.Value);
            p[index++] = SqlHelper.createSqlParameter("@s6", SqlDbType.NVarChar, -1, s6 ?? (object)DBNull.Value);
            p[index++] = SqlHelper.createSqlParameter("@s7", SqlDbType.NVarChar, -1, s7 ?? (object)DBNull.Value);
            p[index++] = SqlHelper.createSqlParameter("@s8", SqlDbType.NVarChar, -1, s8 ?? (object)DBNull.Value);
            p[index++] = SqlHelper.createSqlParameter("@s9", SqlDbType.NVarChar, -1, s9 ?? (object)DBNull.Value);
            // The twelfth and last slot carries generateDependentItems as the @run_repair bit.
            p[index++] = SqlHelper.createSqlParameter("@run_repair", SqlDbType.Bit, generateDependentItems);

            int result = SqlHelper.ExecuteNonQuery("psync_CreateCustomDataPackage", p, CommandType.StoredProcedure, 300);

            // True when the count reported by ExecuteNonQuery is zero or more; a negative count
            // gives false.
            return result >= 0;
        }

        /// <summary>
        /// Reads CHUNKSIZE_9501 from the first client row. A null collection or a DBNull value
        /// returns 0, and CreatePackageFromPreparedScript compares the payload length against this
        /// result.
        /// </summary>
        public static Int32 GetClientChunkSize(Guid pClientId)
        {
            DataRowCollection clrows = SystemInfoDO.FindClients(pClientId, Guid.Empty);

            if ((clrows != null) && (clrows[0]["CHUNKSIZE_9501"] != DBNull.Value) )
            {
                // The value is parsed from its string form, so a stored 512 comes back as the
                // Int32 512.
                return Int32.Parse(clrows[0]["CHUNKSIZE_9501"].ToString());
            }
            return 0;
        }

        /// <summary>
        /// Sizes the parameter array to the optional arguments that are actually set. It starts at
        /// 4 and drops one slot for an unset date (DateTime.MinValue) and one for a maxCount of
        /// zero or less. For example, MinValue with 0 sends only the client and package parameters,
        /// while a real date with maxCount 5 sends all four.
        /// </summary>
        public static void GenerateRepairPackages(Guid pClientId, Guid pPackageId, DateTime dateCreated, int maxCount)
        {
            try
            {
                int i = 4;
                if (dateCreated == DateTime.MinValue)
                {
                    i--;
                }

                if (maxCount <= 0)
                {
                    i--;
                }

                SqlParameter[] p = new SqlParameter[i];

                int index = 0;
                // Guid.Empty for the client or the package is passed as null instead of the empty
                // Guid.
                p[index++] = SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId.Equals(Guid.Empty) ? null : pClientId);
                p[index++] = SqlHelper.createSqlParameter("@ID_9505_PACKAGE", SqlDbType.UniqueIdentifier, pPackageId.Equals(Guid.Empty) ? null : pPackageId);
                if (dateCreated != DateTime.MinValue)
                {
                    p[index++] = SqlHelper.createSqlParameter("@DATECREATED_9505", SqlDbType.DateTime, dateCreated);
                }
                if (maxCount > 0)
                {
                    p[index++] = SqlHelper.createSqlParameter("@MAX_COUNT", SqlDbType.Int, maxCount);
                }

                int result = SqlHelper.ExecuteNonQuery("psync_Generate_Repair_Packages", p, CommandType.StoredProcedure, 0);
            }
            catch (Exception ex)
            {
                // Errors are logged with their message and not rethrown, so callers receive no
                // signal that repair generation failed.
                Log.Error(ex, ex.Message);
            }
        }
        /// <summary>
        /// Builds a CUSTOM package from script lines. The lines are joined with line breaks and
        /// compressed, a package row is created for its id, the bytes are stored as parts, and
        /// PackageSave_Generated records the count last.
        /// </summary>
        public static void CreatePackageFromPreparedScript(Guid clientId, string[] script)
        {
            int recordsCount = 0;

            StringBuilder str = new StringBuilder();
            foreach (string line in script)
            {
                str.Append(line).AppendLine();
                // Counts only lines that are exactly "go" in any letter case, with no surrounding
                // spaces. For example, the lines a, GO, b, go give a count of 2, while " go" is
                // not counted.
                if ("go".Equals(line, StringComparison.OrdinalIgnoreCase))
                {
                    recordsCount++;
                }
            }

            byte[] compresedIds = ZipHelper.CompressString(str.ToString());

            Guid packageId;
            PackageSave(clientId, out packageId, "CUSTOM");

            int chunkSize = GetClientChunkSize(clientId);

            // A payload longer than the chunk size is handed to SplitAndSaveStream; otherwise it
            // is saved as a single part. With a chunk size of 1000, a 2500-byte payload is split
            // and a 900-byte one is saved whole. With a chunk size of 0, any non-empty payload
            // takes the split branch.
            if (compresedIds.Length > chunkSize)
            {
                ProcessGenerationDO.SplitAndSaveStream(compresedIds, chunkSize, packageId);
            }
            else
            {
                SaveClientSyncPackagePart(compresedIds, packageId);
            }

            PackageSave_Generated(packageId, recordsCount);
        }


        public static Guid GenerateRepairPackages(Guid pPackageId)
        {
            SqlParameter[] p = new SqlParameter[2];

            Guid repPackageId = Guid.Empty;
            int index = 0;
            p[index++] = SqlHelper.createSqlParameter("@ID_9505_PACKAGE", SqlDbType.UniqueIdentifier, pPackageId.Equals(Guid.Empty) ? null : pPackageId);
            p[index++] = SqlHelper.createSqlParameter("@ID_9505", ParameterDirection.Output, SqlDbType.UniqueIdentifier, repPackageId);

            int result = SqlHelper.ExecuteNonQuery("psync_CreateRepairPackage", p, CommandType.StoredProcedure, 0);

            // The output is unboxed straight to Guid, so a NULL left by the procedure throws
            // InvalidCastException.
            return (Guid)p[1].Value;
        }

        /// <summary>
        /// Uses the same parameter shape as the GenerateRepairPackages overload above, through a
        /// different procedure, and returns the new id from the output in the same way.
        /// </summary>
        public static Guid CreateRepairPackageForItemsInPackage(Guid pPackageId)
        {
            SqlParameter[] p = new SqlParameter[2];

            Guid repPackageId = Guid.Empty;
            int index = 0;
            p[index++] = SqlHelper.createSqlParameter("@ID_9505_PACKAGE", SqlDbType.UniqueIdentifier, pPackageId.Equals(Guid.Empty) ? null : pPackageId);
            p[index++] = SqlHelper.createSqlParameter("@ID_9505", ParameterDirection.Output, SqlDbType.UniqueIdentifier, repPackageId);

            int result = SqlHelper.ExecuteNonQuery("psync_CreateRepairPackageForItemsInPackage", p, CommandType.StoredProcedure, 0);

            return (Guid)p[1].Value;
        }

        public static DataSet GetErrorPackageAnalysisList(DateTime dateCreatedFrom)
        {
            SqlParameter[] p = new SqlParameter[1];

            int index = 0;
            p[index++] = SqlHelper.createSqlParameter("@DATE_CREATED_FROM", SqlDbType.DateTime, dateCreatedFrom);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9505_SYNCPACKAGE_list_ErrorPackageAnalysis", p, CommandType.StoredProcedure, 300);

            return ds;
        }


        /// <summary>
        /// Turns three optional lists into comma-separated strings for VarChar 8000 parameters. Geo
        /// and org ids are each wrapped in single quotes, while business-entity types are left
        /// bare. A null list is sent as an empty string.
        /// </summary>
        public static void InsertSyncpackItemsForGeoBeOrg(Guid pClientId, ArrayList pGeoUnitList, ArrayList pBeTypeList, ArrayList pOrgUnitList)
        {
            string geoUnitIdList = "";
            string beTypeList = "";
            string orgUnitList = "";

            if (pGeoUnitList != null)
            {
                foreach (object geoUnitId in pGeoUnitList)
                {
                    geoUnitIdList += string.Format("'{0}', ", geoUnitId);
                }
                // TrimEnd strips only trailing spaces and commas, so the closing quote stays. For
                // example, ids a and b give 'a', 'b', and types 3 and 7 give 3, 7.
                geoUnitIdList = geoUnitIdList.TrimEnd(new char[] { ' ', ',' });
            }

            if (pBeTypeList != null)
            {
                foreach (var beType in pBeTypeList)
                {
                    beTypeList += beType + ", ";
                }
                beTypeList = beTypeList.TrimEnd(new char[] { ' ', ',' });
            }

            if (pOrgUnitList != null)
            {
                foreach (object orgUnitId in pOrgUnitList)
                {
                    orgUnitList += string.Format("'{0}', ", orgUnitId);
                }
                orgUnitList = orgUnitList.TrimEnd(new char[] { ' ', ',' });
            }

            SqlParameter[] p = new SqlParameter[4];

            int index = 0;
            p[index++] = SqlHelper.createSqlParameter("@CLIENT_ID", SqlDbType.UniqueIdentifier, pClientId);
            p[index++] = SqlHelper.createSqlParameter("@GEOUNITID_LIST", SqlDbType.VarChar, 8000, geoUnitIdList);
            p[index++] = SqlHelper.createSqlParameter("@BETYPE_LIST", SqlDbType.VarChar, 8000, beTypeList);
            p[index++] = SqlHelper.createSqlParameter("@ORGUNIT_LIST", SqlDbType.VarChar, 8000, orgUnitList);

            int result = SqlHelper.ExecuteNonQuery("dbo.sproc_InsertSyncpackItemsForGeoBeOrg", p, CommandType.StoredProcedure, 0);
        }

        public static DataSet GetListOfSuperusersWithClients()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0090_list_Superusers_with_Packages", null, CommandType.StoredProcedure, 120);

            return ds;
        }

        /// <summary>
        /// Each row of the first table becomes a SyncProfileVO filled by populateVO. No tables or
        /// no rows gives an empty list.
        /// </summary>
        public static List<SyncProfileVO> ListSyncProfiles()
        {
            List<SyncProfileVO> result = new List<SyncProfileVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9508_SYNCPROFILE_list", null, CommandType.StoredProcedure, 120);
            if (ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    SyncProfileVO vo = new SyncProfileVO();
                    SyncServerDO.populateVO(dr, vo);
                    result.Add(vo);
                }
            }
            return result;
        }

        public static string GetSyncProfileScript(long pProfileId, bool pUseForSync)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            string retval = "";
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_9508_SYNCPROFILE", SqlDbType.BigInt, pProfileId));
            sqlParams.Add(SqlHelper.createSqlParameter("@USE_FOR_SYNC", SqlDbType.Bit, pUseForSync));
            sqlParams.Add(SqlHelper.createSqlParameter("@sql", ParameterDirection.InputOutput, SqlDbType.NVarChar, -1, retval));
            sqlParams.Add(SqlHelper.createSqlParameter("@check_checksum", SqlDbType.Bit, 1));

            int result = SqlHelper.ExecuteNonQuery("proc_T9508_SYNCPROFILE_GetSyncProfileScript", sqlParams, CommandType.StoredProcedure, 300);
            return sqlParams[2].Value.ToString();
        }

        /// <summary>
        /// Unboxes ID_9501 from every row of the first table. An empty result yields an empty list.
        /// </summary>
        public static List<Guid> GetClientsToDelete()
        {
            List<Guid> retval = new List<Guid>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9501_CLIENT_list_for_Delete", null, CommandType.StoredProcedure, 300);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    retval.Add((Guid)dr["ID_9501"]);
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns one BinaryFileInfoWithData, including its compressed bytes, for each row of the
        /// first table that has an id.
        /// </summary>
        public static List<BinaryFileInfoWithData> ListBinaryFiles(List<Guid> pFileIds)
        {
            List<BinaryFileInfoWithData> retval = new List<BinaryFileInfoWithData>();
            SqlParameter[] p = new SqlParameter[1];
            QueryHelper.AddIdArrayParam(p, "@ID_9140_LIST", pFileIds);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9140_BINARYDATA_list", p, CommandType.StoredProcedure, 300);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    BinaryFileInfoWithData info = new BinaryFileInfoWithData();
                    // Rows without an id are skipped. In the remaining rows every listed column
                    // except the external url is cast directly, so a NULL in any of them throws.
                    if (dr["ID_9140"] != DBNull.Value)
                    {
                        info.FileId = (Guid)dr["ID_9140"];
                        info.FileName = (string)dr["FILENAME_9140"];
                        info.AddDate = (DateTime)dr["ADDDATE_9140"];
                        info.ChangeDate = (DateTime)dr["CHANGEDATE_9140"];
                        info.Data = (byte[])dr["COMPRESSEDDATA_9140"];
                        info.ExternalUrl = dr["EXTERNALURL_9140"] as string;
                        retval.Add(info);
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// The version columns are converted with ToString, so a DBNull version becomes an empty
        /// string.
        /// </summary>
        public static List<SyncClientVersionVO> ListClientsVersion()
        {
            List<SyncClientVersionVO> retval = new List<SyncClientVersionVO>();
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9002_WSUSERINFO_list_client_version", sqlParams, CommandType.StoredProcedure, 300);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    SyncClientVersionVO v = new SyncClientVersionVO();
                    v.Id = (Guid)(dr["ID_0090_USER"] ?? Guid.Empty);
                    v.WinVer = dr["WINCLIENTVERSION_9002"].ToString();
                    v.DbVer = dr["DBVERSION_9002"].ToString();
                    retval.Add(v);
                }
            }
            return retval;
        }

        /// <summary>
        /// A null file name is saved as an empty string and null data as an empty byte array; the
        /// external url is passed as given, null included.
        /// </summary>
        public static void SaveBinaryFile(Guid pFileId, string pFileName, byte[] data, string externalUrl)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_9140", SqlDbType.UniqueIdentifier, pFileId));
            sqlParams.Add(SqlHelper.createSqlParameter("@FILENAME_9140", SqlDbType.NVarChar, 400, pFileName ?? ""));
            sqlParams.Add(SqlHelper.createSqlParameter("@COMPRESSEDDATA_9140", SqlDbType.VarBinary, -1, data ?? Array.Empty<byte>()));
            sqlParams.Add(SqlHelper.createSqlParameter("@EXTERNALURL_9140", SqlDbType.NVarChar, -1, externalUrl));

            SqlHelper.ExecuteNonQuery("proc_T9140_BINARYDATA_save", sqlParams.ToArray(), CommandType.StoredProcedure, 300);
        }

        public static void DeleteBinaryData(Guid pFileId)
        {
            SqlParameter pFileIdParameter = SqlHelper.createSqlParameter("@ID_9140", SqlDbType.UniqueIdentifier, pFileId);
            SqlHelper.ExecuteNonQuery("proc_T9140_BINARYDATA_delete", new SqlParameter[] { pFileIdParameter }, CommandType.StoredProcedure, 300);
        }

        /// <summary>
        /// Matches columns by name in upper case, so the column casing in the result set does not
        /// matter. DBNull values and unknown names are skipped, leaving those properties at their
        /// defaults. IsLoaded is set after the loop in every case, even when no column matched.
        /// </summary>
        private static void populateVO(DataRow dr, SyncProfileVO vo)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName.ToUpper())
                    {
                        case "ID_9508":
                            // Id is unboxed as Int64, and the base profile and checksum columns as
                            // Int64?, so those columns must hold bigint values or the unboxing
                            // throws.
                            vo.Id = (Int64)dr[col];
                            break;
                        case "NAME_9508":
                            vo.Name = dr[col].ToString();
                            break;
                        case "ALIAS_9508":
                            vo.Alias = dr[col].ToString();
                            break;
                        case "DESCR_9508":
                            vo.Description = dr[col].ToString();
                            break;
                        case "ID_9508_BASEPROFILE":
                            vo.BaseProfileId = (Int64?)dr[col];
                            break;
                        case "SYNCSQL_9508":
                            vo.ProfileSyncScript = dr[col].ToString();
                            break;
                        case "DBGENSQL_9508":
                            vo.ProfileDBGenScript = dr[col].ToString();
                            break;
                        case "SYNCCHECKSUM_9508":
                            vo.ProfileSyncScriptChecksum = (Int64?)dr[col];
                            break;
                        case "DBGENCHECKSUM_9508":
                            vo.ProfileDBGenScriptChecksum = (Int64?)dr[col];
                            break;
                    }
                }
            }
            vo.IsLoaded = true;
        }

        /// <summary>
        /// Fills a SqlScriptInfo by column name in the same way, but without an IsLoaded flag.
        /// </summary>
        private static void populateVO(DataRow dr, SqlScriptInfo vo)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    switch (col.ColumnName.ToUpper())
                    {
                        case "ID_8010":
                            vo.ScriptID = (Guid)dr[col];
                            break;
                        case "ZIPPEDTEXT_8010":
                            vo.ZippedText = (Byte[])dr[col];
                            break;
                        case "DESC_8010":
                            vo.Description = dr[col].ToString();
                            break;
                        case "USERNAME_0090":
                            vo.AddUser = dr[col].ToString();
                            break;
                        case "ADDDATE_8010":
                            vo.AddDate = (DateTime?)dr[col];
                            break;
                        case "ID_8012_SERVERTYPE":
                            // Live is true when the server type equals the byte value 2. The name
                            // columns below also set Live, so whichever matching column comes last
                            // in the table's column order decides the final value.
                            vo.Live = ((byte)2).Equals(dr[col]);
                            break;
                        case "NAME_8013":
                        case "NAME_8013_DATABASE":
                            // The name is lower-cased before the search, so LIVE and Live in a
                            // name also give true.
                            vo.Live = dr[col].ToString().ToLowerInvariant().Contains("live");
                            break;
                        case "GEMINIISSUE_8010":
                            vo.GeminiIssue = dr[col].ToString();
                            break;
                        case "REPORTEDBY_8010":
                            vo.ReportedBy = dr[col].ToString();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Joins each id's ToString value with commas and no spaces; for example, ids x, y and z
        /// give x,y,z. A null or empty sequence gives an empty string.
        /// </summary>
        private static String buildSplitIdListSQL(IEnumerable pIds)
        {
            if (pIds == null)
            {
                return "";
            }

            String pListStr = "";

            foreach (Object id in pIds)
            {
                pListStr += (String.Equals(pListStr, "") ? "" : ",") + id.ToString();
            }

            return pListStr;
        }


        /// <summary>
        /// Returns the client id and ID_0110 from the first row only. With no rows it returns the
        /// default pair, in which both values are Guid.Empty.
        /// </summary>
        public static KeyValuePair<Guid, Guid> GetFirstMissingGeoUnit()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9502_CLIENTDBGEO_list_first_missing_for_clients", null, CommandType.StoredProcedure, 300);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return new KeyValuePair<Guid, Guid>((Guid)ds.Tables[0].Rows[0]["ID_9501_CLIENT"], (Guid)ds.Tables[0].Rows[0]["ID_0110"]);
            }
            else
            {
                return new KeyValuePair<Guid, Guid>();
            }
        }

        public static void AddMissingData()
        {
            SqlHelper.ExecuteNonQuery("sproc_Add_Missing_Data", null, CommandType.StoredProcedure, 300);
        }

        public static void RepairSalesPackages()
        {
            SqlHelper.ExecuteNonQuery("sproc_RepairSalesPackages", null, CommandType.StoredProcedure, 300);
        }

        public static void RequestPackageGeneration(Guid pClientId, String pRequestHost)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>()
            {
                SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId),
                SqlHelper.createSqlParameter("@REQUESTEDHOST_9505", SqlDbType.NVarChar, -1, pRequestHost)
            };
            SqlHelper.ExecuteNonQuery("proc_T9505_SYNCPACKAGE_add_REQUESTED", sqlParams, CommandType.StoredProcedure, 300);
        }

        /// <summary>
        /// Sends the host parameter as null and fills each PackageBO through PackageDO.populateBO.
        /// A null DataSet, no tables or no rows gives an empty list.
        /// </summary>
        public static List<PackageBO> ListRequestedPackages()
        {
            List<PackageBO> retval = new List<PackageBO>();
            SqlParameter HostParameter = SqlHelper.createSqlParameter("@REQUESTEDHOST_9505", SqlDbType.NVarChar, -1, null);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T9505_SYNCPACKAGE_list_REQUESTED", new SqlParameter[] { HostParameter }, CommandType.StoredProcedure, 300);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    PackageBO packageBO = new PackageBO();
                    PackageDO.populateBO(packageBO, dr);
                    retval.Add(packageBO);
                }
            }
            return retval;
        }


        /// <summary>
        /// Create custom package with provided SQL (it has to handle errors since there are sql error in [release, qa, ...] configuration file)
        /// </summary>
        public static Guid CreateCustomDataPackage(string pGenerateSQL)
        {
            // The caller's SQL runs as plain text, and its first scalar is unboxed to Guid. Any
            // other type, or DBNull, throws InvalidCastException.
            object result = SqlHelper.ExecuteScalar(pGenerateSQL, null, CommandType.Text, 600, false);
            return (Guid)result;
        }
        /// <summary>
        /// In this case the package is created into a sales data tables
        /// </summary>
        public static Int32 CreateSalesDataPackage(string pGenerateSQL)
        {
            // Works like CreateCustomDataPackage, except that the scalar must be an Int32.
            object result = SqlHelper.ExecuteScalar(pGenerateSQL, null, CommandType.Text, 600, false);
            return (Int32)result;
        }

        /// <summary>
        /// The two enable flags are declared as Int while their values are Booleans. A profile id
        /// of 0 is sent as null. Errors are logged and rethrown.
        /// </summary>
        public static void SaveClient(Guid pClientId, String pLogin, Guid pUserId, Boolean pEnableSync, Boolean pEnableDownload, Int64 pSyncProfileId)
        {
            try
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>();
                sqlParams.Add(SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, pClientId));
                sqlParams.Add(SqlHelper.createSqlParameter("@LOGIN_0090", SqlDbType.NVarChar, 50, pLogin));
                sqlParams.Add(SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, pUserId));
                sqlParams.Add(SqlHelper.createSqlParameter("@ENABLESYNC_9501", SqlDbType.Int, pEnableSync));
                sqlParams.Add(SqlHelper.createSqlParameter("@ENABLEDOWNLOAD_9501", SqlDbType.Int, pEnableDownload));
                sqlParams.Add(SqlHelper.createSqlParameter("@ID_9508_SYNCPROFILE", SqlDbType.BigInt, pSyncProfileId == 0L ? null : pSyncProfileId));
                SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_save", sqlParams, CommandType.StoredProcedure, 300);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                throw;
            }
        }


        /// <summary>
        /// Uses the same procedure as ClientDelete, but failures are logged before being rethrown,
        /// and nothing is returned.
        /// </summary>
        public static void DropClient(Guid pClientId)
        {
            try
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>();
                sqlParams.Add(SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId));
                SqlHelper.ExecuteNonQuery("psync_Delete_Client_WITH_DATA", sqlParams, CommandType.StoredProcedure, 800);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                throw;
            }
        }

        public static void DeleteClientLogically(Guid pClientId, bool pDeleteData)
        {
            try
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>();
                sqlParams.Add(SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, pClientId));
                sqlParams.Add(SqlHelper.createSqlParameter("@DeleteData", SqlDbType.Bit, pDeleteData));
                SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_delete_logically", sqlParams, CommandType.StoredProcedure, 300);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Turns on sync and download through two separate procedure calls, sync first. If the
        /// second call throws, the first has already run before the exception is logged and
        /// rethrown.
        /// </summary>
        public static void EnableClient(Guid pClientId)
        {
            try
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>();
                sqlParams.Add(SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, pClientId));
                sqlParams.Add(SqlHelper.createSqlParameter("@ENABLESYNC_9501", SqlDbType.Bit, 1));
                SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_set_ENABLESYNC", sqlParams, CommandType.StoredProcedure, 300);

                List<SqlParameter> sqlParams2 = new List<SqlParameter>();
                sqlParams2.Add(SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, pClientId));
                sqlParams2.Add(SqlHelper.createSqlParameter("@ENABLEDOWNLOAD_9501", SqlDbType.Bit, 1));
                SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_set_ENABLEDOWNLOAD", sqlParams2, CommandType.StoredProcedure, 300);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Runs a single procedure, whereas EnableClient sets its two flags with two calls.
        /// </summary>
        public static void DisableClient(Guid pClientId)
        {
            try
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>();
                sqlParams.Add(SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, pClientId));
                SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_disable", sqlParams, CommandType.StoredProcedure, 300);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Makes three calls in order: sales-data download on, sales-data sync on, then the
        /// sync-from date. The date may be null and is passed as given. A failure in any call is
        /// logged and rethrown, and the calls before it have already run.
        /// </summary>
        public static void EnableClientSalesData(Guid pClientId, DateTime? pSince)
        {
            try
            {
                List<SqlParameter> sp = new List<SqlParameter>();
                sp.Add(SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, pClientId));
                sp.Add(SqlHelper.createSqlParameter("@SD_ENABLEDOWNLOAD_9501", SqlDbType.Bit, true));
                SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_set_SD_ENABLEDOWNLOAD", sp, CommandType.StoredProcedure, 800);

                List<SqlParameter> sqlParams = new List<SqlParameter>();
                sqlParams.Add(SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, pClientId));
                sqlParams.Add(SqlHelper.createSqlParameter("@SD_ENABLESYNC_9501", SqlDbType.Bit, true));
                SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_set_SD_ENABLESYNC", sqlParams, CommandType.StoredProcedure, 800);

                List<SqlParameter> sqlParams2 = new List<SqlParameter>();
                sqlParams2.Add(SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, pClientId));
                sqlParams2.Add(SqlHelper.createSqlParameter("@SD_SYNCFROM_9501", SqlDbType.DateTime, pSince));
                SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_set_SD_SYNCFROM", sqlParams2, CommandType.StoredProcedure, 800);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                throw;
            }
        }


        public static Guid? SetSyncDatesForClient(Guid? pClientId, Guid? pUserId, DateTime? pSyncAllowedFrom, DateTime? pSyncAllowedTo)
        {
            try
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>();
                sqlParams.Add(SqlHelper.createSqlParameter("@ID_9501", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pClientId));
                sqlParams.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, pUserId));
                sqlParams.Add(SqlHelper.createSqlParameter("@SYNCFROM_9501", SqlDbType.DateTime, pSyncAllowedFrom));
                sqlParams.Add(SqlHelper.createSqlParameter("@SYNCTO_9501", SqlDbType.DateTime, pSyncAllowedTo));
                SqlHelper.ExecuteNonQuery("proc_T9501_CLIENT_set_sync_dates", sqlParams, CommandType.StoredProcedure, 800);
                SqlGuid g = (SqlGuid)sqlParams[0].SqlValue;
                if (!g.IsNull)
                {
                    return new Guid?(g.Value);
                }
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                throw;
            }
        }

        public static void FillDistrictDataForClient(Guid pClientId)
        {
            try
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>();
                sqlParams.Add(SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, pClientId));
                SqlHelper.ExecuteNonQuery("proc_T9502_CLIENTDBGEO_generate_for_client", sqlParams, CommandType.StoredProcedure, 800);
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns an empty list when no DataSet or no table comes back. Otherwise every row of the
        /// first table becomes a SqlScriptInfo through populateVO. Errors are logged and rethrown.
        /// </summary>
        public static List<SqlScriptInfo> ListScripts(DateTime pDateFrom, DateTime pDateTo)
        {
            List<SqlScriptInfo> list = new List<SqlScriptInfo>();
            try
            {
                List<SqlParameter> sqlParams = new List<SqlParameter>();
                sqlParams.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, pDateFrom));
                sqlParams.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, pDateTo));
                DataSet ds = SqlHelper.ExecuteDataset("proc_T8010_SCRIPT_list_for_dates", sqlParams, CommandType.StoredProcedure, 300);
                if (ds == null || ds.Tables.Count == 0)
                {
                    return list;
                }
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    SqlScriptInfo vo = new SqlScriptInfo();
                    populateVO(dr, vo);
                    list.Add(vo);
                }
                return list;
            }
            catch (Exception e)
            {
                Log.Error(e, e.Message);
                throw;
            }
        }


        public static DataSet GetPackageInfo(Guid pPackageId)
        {
            SqlParameter[] p = new SqlParameter[1];
            p[0] = SqlHelper.createSqlParameter("@ID_9505_SYPA", SqlDbType.UniqueIdentifier, pPackageId);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9509_SYNCPACKAGEINFO_list_For_Package", p, CommandType.StoredProcedure, 600);

            return ds;
        }

        /// <summary>
        /// Reads run statistics from the first row of table I: S and E are the start and end times,
        /// C is the statement count and F is the failure count. A missing column gives null for
        /// that value, and a missing or empty table saves nothing.
        /// </summary>
        public static void SavePackageInfo(DataSet failedIDS, Guid pPackageId)
        {
            DataTable it = failedIDS.Tables["I"];
            if ((it != null) && (it.Rows.Count > 0))
            {
                // Times are parsed with the invariant culture and RoundtripKind, then passed
                // through ToLocalTime. A value marked UTC is converted to local time, and a value
                // with an offset is already local. A value with no zone marker is Unspecified and
                // is treated as UTC by ToLocalTime.
                DateTime? d1 = it.Columns.Contains("S") ? DateTime.Parse(it.Rows[0]["S"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToLocalTime() : null;
                DateTime? d2 = it.Columns.Contains("E") ? DateTime.Parse(it.Rows[0]["E"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToLocalTime() : null;
                // The counts are parsed from their string form, so a DBNull cell in a column that
                // is present becomes an empty string, and int.Parse throws FormatException.
                int? statementCount = it.Columns.Contains("C") ? int.Parse(it.Rows[0]["C"].ToString()) : null;
                var failedCount = it.Columns.Contains("F") ? int.Parse(it.Rows[0]["F"].ToString()) : (int?)null;

                SavePackageInfo(pPackageId, d1, d2, statementCount, failedCount);
            }
        }

        /// <summary>
        /// The nullable times and counts go to the procedure as they are.
        /// </summary>
        public static void SavePackageInfo(Guid packageId, DateTime? startTime, DateTime? endTime, int? statementCount, int? failureCount)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_9505_SYPA", SqlDbType.UniqueIdentifier, packageId));
            sqlParams.Add(SqlHelper.createSqlParameter("@STARTTIME_9509", SqlDbType.DateTime, startTime));
            sqlParams.Add(SqlHelper.createSqlParameter("@ENDTIME_9509", SqlDbType.DateTime, endTime));
            sqlParams.Add(SqlHelper.createSqlParameter("@STATEMENTSCOUNT_9509", SqlDbType.Int, statementCount));
            sqlParams.Add(SqlHelper.createSqlParameter("@FAILURESCOUNT_9509", SqlDbType.Int, failureCount));
            SqlHelper.ExecuteNonQuery("proc_T9509_SYNCPACKAGEINFO_save", sqlParams, CommandType.StoredProcedure, 300);
        }

        /// <summary>
        /// Unlike the other writers here that catch errors, a failure is logged and reported as
        /// false instead of being rethrown.
        /// </summary>
        public static bool CleanupConfirmedPackages()
        {
            try
            {
                SqlHelper.ExecuteNonQuery("proc_T9505_SYNCPACKAGE_cleanup_CONFIRMED", null, CommandType.StoredProcedure, 300);
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to cleanup confirmed packages");
                return false;
            }
        }
    }
}
