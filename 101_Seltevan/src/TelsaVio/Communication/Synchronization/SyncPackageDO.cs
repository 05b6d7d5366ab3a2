/*
 * Data access helpers for synchronization packages. ClientPackagesStatDO first runs a reset
 * procedure for the client's database version. It then loads that client's ready packages and
 * totals their packages, parts, records and size. PackagePartDO loads a part's binary data,
 * records a download with the requester's address, converts part status text to and from the enum,
 * and maps rows onto parts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using welvolor.dalnetix.Communication.Messages;
using welvolor.dalnetix.Communication.Messages.Package;
using Welvolor.Helper.Compression;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;
using welvolor.Common.Utils;
using dalnetix.Core.Objects;
using Seltevan.dalnetix.Communication.Synchronization;

namespace TelsaVio.Communication.Synchronization
{
    public static class ClientPackagesStatDO
    {
        public static void populateBO(ClientPackagesStatBO bo)
        {
            // The totals are zeroed first, so they reflect only this call's rows even when bo is
            // reused.
            bo.PackagesCount = 0;
            bo.PartsCount = 0;
            bo.RecordsCount = 0;
            bo.Size = 0;


            SqlParameter[] _params = new SqlParameter[] {
                 SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, bo.ClientId),
                 SqlHelper.createSqlParameter("@DB_VERSION", SqlDbType.Int, bo.ClientDbVersion)
             };
            // This runs before the ready-package query, so any packages it changes are already
            // reflected in the list that follows.
            SqlHelper.ExecuteNonQuery("psync_ForceResetOldVersionPackages", _params, CommandType.StoredProcedure);

            _params = new SqlParameter[] { 
                 SqlHelper.createSqlParameter("@ID_9501_CLIENT", SqlDbType.UniqueIdentifier, bo.ClientId) 
             };

            DataSet ds = SqlHelper.ExecuteDataset("proc_T9505_SYNCPACKAGE_get_READY_for_Client_list", _params, CommandType.StoredProcedure);

            List<PackageBO> packages = new List<PackageBO>();
            // Reads Tables[0] directly, so the procedure must return at least one result set.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                PackageBO package = new PackageBO();

                PackageDO.populateBO(package, ds.Tables[0].Rows[i]);

                bo.PackagesCount++;
                // These are running sums. For example, two packages with 3 and 2 parts leave
                // PartsCount at 5 and PackagesCount at 2.
                bo.PartsCount += package.Parts.Count;
                bo.RecordsCount += package.RecordsCount;
                bo.Size += package.Size;

                packages.Add(package);
            }

            bo.ClientReadyPackages = packages;
        }
    }

    public static class PackagePartDO
    {
        public static void PopulatePartData(PackagePartBO bo)
        {
            try
            {
                SqlParameter param = SqlHelper.createSqlParameter("@ID_9507", SqlDbType.UniqueIdentifier, bo.PackagePartID);
                // The scalar result is cast to byte[]. A cast failure and any database error both
                // end in the catch below.
                bo.PartData = (byte[])SqlHelper.ExecuteScalar("proc_T9507_SYNCPACKEGEDATAPARTS_find_script", new SqlParameter[] { param }, CommandType.StoredProcedure, 300, false);
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception, so the real cause stays
                // available to callers.
                throw new Exception("PopulatePartData has failded", ex);
            }
        }

        /// <summary>
        /// Ορισμός πακέτου ότι έχει κατέβει από τον client!!
        /// </summary>
        public static void SetDownloaded(Guid packagePartId, string request_ip_adress)
        {
            List<SqlParameter> _params = new List<SqlParameter>{
                 SqlHelper.createSqlParameter("@ID_9507", SqlDbType.UniqueIdentifier, packagePartId), 
                 SqlHelper.createSqlParameter("@IP_ADDRESS_9507", SqlDbType.VarChar,50, request_ip_adress)  
             };

            // Sends the part id and the requesting address, passed as varchar(50), to the save
            // procedure.
            SqlHelper.ExecuteNonQuery("proc_T9507_SYNCPACKEGEDATAPARTS_save_DOWNLOADED", _params, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Any text other than these two, including a different letter case, maps to Unknown.
        /// </summary>
        private static PackagePartBO.PartStatuses MapStatusKey(string strStatus)
        {
            switch (strStatus)
            {
                case "GENERATED":
                    return PackagePartBO.PartStatuses.Generated;
                case "DOWNLOADED":
                    return PackagePartBO.PartStatuses.Downloaded;
                default:
                    return PackagePartBO.PartStatuses.Unknown;
            }

        }

        /// <summary>
        /// Reverses MapStatusKey for Generated and Downloaded only. Unknown and any other value throw
        /// because no stored text maps back to them.
        /// </summary>
        public static string MapStatusEnum(PackagePartBO.PartStatuses pEnum)
        {
            switch (pEnum)
            {
                case PackagePartBO.PartStatuses.Generated:
                    return "GENERATED";
                case PackagePartBO.PartStatuses.Downloaded:
                    return "DOWNLOADED";
                default:
                    throw new ArgumentOutOfRangeException("pEnum", pEnum, null);
            }
        }

        /// <summary>
        /// Only ID, SORDER, STATUS, SIZE and CHECKSUM are handled. SORDER is compared after
        /// ToUpper, so any letter case matches, while the others must match exactly. SORDER is only
        /// checked for DBNull and never stored. ID, SIZE and CHECKSUM use direct casts, so DBNull
        /// or another type there throws InvalidCastException.
        /// </summary>
        public static void populateBO(PackagePartBO bo, DataRow dr)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dc.ColumnName.Equals("ID_9507"))
                    bo.PackagePartID = (Guid)dr[dc];
                else if (dc.ColumnName.ToUpper().Equals("SORDER_9507"))
                {
                    if (dr[dc].Equals(DBNull.Value))
                    {
                        throw new DataException("Value SORDER_9507 canot be DBNull!!");
                    }
                }
                else if (dc.ColumnName.Equals("STATUS_9507"))
                {
                    // A DBNull status leaves bo.Status unchanged instead of mapping to Unknown.
                    if (!dr[dc].Equals(DBNull.Value))
                        bo.Status = MapStatusKey(dr[dc].ToString());
                }
                else if (dc.ColumnName.Equals("SIZE_9507"))
                    bo.Size = (int)dr[dc];
                else if (dc.ColumnName.Equals("CHECKSUM_9507"))
                    bo.Checksum = (string)dr[dc];
            }

        }
    }
}
