/*
 * Reads and updates synchronization package records through stored procedures called with
 * SqlHelper. Find looks a package up by id. When a row comes back, populateBO copies the
 * recognised columns into the PackageBO and then calls populateParts. populateParts loads the
 * package's parts and flattens their ids, checksums and statuses into three semicolon-joined
 * strings. MapStatusKey and MapStatusEnumToKey convert between the status keys used by the
 * procedures and the Statuses enum, and PackageSaveStatus picks one procedure per status. Reads
 * pass sqlTimeOut to SqlHelper and status writes pass the larger maxSqlTimeOut.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Linq;
using Seltevan.dalnetix.Communication.Synchronization;
using TelsaVio.Communication.Synchronization;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Communication.Messages.Package;


namespace Seltevan.dalnetix.Communication.Synchronization {
    public static class PackageDO {

        /// <summary>
        /// Timeout value handed to SqlHelper for every read in this class.
        /// </summary>
        private const int sqlTimeOut = 300;
        /// <summary>
        /// Larger timeout value, used only by PackageSaveStatus.
        /// </summary>
        private const int maxSqlTimeOut = 1800;

        /// <summary>
        /// pPackage.Id must be set before the call because it is the only search key. On a miss
        /// pPackage is left untouched and false is returned; on a hit it is overwritten from the
        /// row, including Id, and its parts are loaded too.
        /// </summary>
        public static bool Find(PackageBO pPackage) {
            SqlParameter[] param = {
                            SqlHelper.createSqlParameter("@ID_9505", SqlDbType.UniqueIdentifier, pPackage.Id)
                          };

            System.Data.DataSet rdsView = SqlHelper.ExecuteDataset("proc_T9505_SYNCPACKAGE_find", param, CommandType.StoredProcedure, sqlTimeOut);

            // Only the first row of the first table is used and any further rows are ignored; an
            // empty result gives false rather than an exception.
            if (rdsView.Tables[0].Rows.Count != 0) {
                populateBO(pPackage, rdsView.Tables[0].Rows[0]);
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Matching ignores case. Any unknown key, including an empty one, maps to Unknown; a null key
        /// throws.
        /// </summary>
        public static PackageBO.Statuses MapStatusKey(string pKey) {
            switch (pKey.ToUpper()) {
                case "CREATED":
                    return PackageBO.Statuses.Created;
                case "GENERATED":
                    return PackageBO.Statuses.Generated;
                case "DOWNLOADED":
                    return PackageBO.Statuses.Downloaded;
                case "CONFIRMED":
                    return PackageBO.Statuses.Confirmed;
                // The underscore form matches the key written by MapStatusEnumToKey, so
                // ConfirmedWithError round-trips through both mappings.
                case "CONFIRMED_ERROR":
                    return PackageBO.Statuses.ConfirmedWithError;
                default:
                    return PackageBO.Statuses.Unknown;
            }
        }

        /// <summary>
        /// Inverse of MapStatusKey. Unknown and any other value have no key and throw, so ChangeStatus
        /// cannot send Unknown.
        /// </summary>
        public static string MapStatusEnumToKey(PackageBO.Statuses status) {
            switch (status) {
                case PackageBO.Statuses.Created:
                    return "CREATED";
                case PackageBO.Statuses.Generated:
                    return "GENERATED";
                case PackageBO.Statuses.Downloaded:
                    return "DOWNLOADED";
                case PackageBO.Statuses.Confirmed:
                    return "CONFIRMED";
                case PackageBO.Statuses.ConfirmedWithError:
                    return "CONFIRMED_ERROR";
                default:
                    throw new ArgumentOutOfRangeException(nameof(status));
            }
        }

        /// <summary>
        /// Only Generated, Downloaded, Confirmed and ConfirmedWithError have a procedure. Any other
        /// status leaves proc null, and the call fails and is rethrown with the status and package
        /// id.
        /// </summary>
        public static bool PackageSaveStatus(Guid packageId, PackageBO.Statuses stat) {
            // The method never returns false: it either returns true or throws. Every failure,
            // including the null procedure case, is wrapped in one Exception whose message names
            // the status and package id and whose inner exception is the original error.
            try {
                SqlParameter[] param = {
                            SqlHelper.createSqlParameter("@ID_9505", SqlDbType.UniqueIdentifier, packageId)
                          };
                
                string proc = null;

                // Each procedure name ends with the same key MapStatusEnumToKey gives for that
                // status; for example, Confirmed selects proc_T9505_SYNCPACKAGE_save_CONFIRMED.
                switch (stat) {
                    case PackageBO.Statuses.Generated:
                        proc = "proc_T9505_SYNCPACKAGE_save_GENERATED";
                        break;
                    case PackageBO.Statuses.Downloaded:
                        proc = "proc_T9505_SYNCPACKAGE_save_DOWNLOADED";
                        break;
                    case PackageBO.Statuses.Confirmed:
                        proc = "proc_T9505_SYNCPACKAGE_save_CONFIRMED";
                        break;
                    case PackageBO.Statuses.ConfirmedWithError:
                        proc = "proc_T9505_SYNCPACKAGE_save_CONFIRMED_ERROR";
                        break;

                    default:
                        break;
                }

                SqlHelper.ExecuteNonQuery(proc, param, CommandType.StoredProcedure, maxSqlTimeOut);

                return true;

            } catch (Exception e) {
                throw new Exception("PackageSaveStatus failed on change status:" + stat.ToString() + " !! Package id: " + packageId.ToString(), e);
            }
        }

        /// <summary>
        /// Uses bo.Id as the lookup key, so it only works after populateBO has set Id from ID_9505.
        /// It replaces bo.Parts with a new list built row by row by PackagePartDO.populateBO, and
        /// it either returns true or throws.
        /// </summary>
        private static bool populateParts(PackageBO bo) {
            try {
                SqlParameter[] param = {
                            SqlHelper.createSqlParameter("@ID_9505_SYPA", SqlDbType.UniqueIdentifier, bo.Id)
                          };

                System.Data.DataSet rdsView = SqlHelper.ExecuteDataset("proc_T9507_SYNCPACKEGEDATAPARTS_find_PACKAGE", param, CommandType.StoredProcedure, sqlTimeOut);

                int count = rdsView.Tables[0].Rows.Count;
                // Capacity is taken from the row count, so the list never has to grow while it is
                // filled.
                List<PackagePartBO> lstBo = new List<PackagePartBO>(count);

                for (int i = 0; i < count; i++) {
                    PackagePartBO parBo = new PackagePartBO();

                    PackagePartDO.populateBO(parBo, rdsView.Tables[0].Rows[i]);
                    lstBo.Add(parBo);
                }

                bo.Parts = lstBo;

                string[] statuses = new string[lstBo.Count];
                string[] ids = new string[lstBo.Count];
                string[] checksums = new string[lstBo.Count];

                // The three arrays share one index, so position i in each joined string describes
                // the same part. With parts A and B the ids become "A;B". With no parts all three
                // strings are empty. A null checksum joins as an empty field, so [null, "ab"]
                // becomes ";ab".
                for (int i=0;i<lstBo.Count;i++) {
                    ids[i] = lstBo[i].PackagePartID.ToString();
                    statuses[i] = PackagePartDO.MapStatusEnum(lstBo[i].Status);
                    checksums[i] = lstBo[i].Checksum;
                }
                bo.PackagePartsIDs = string.Join(";", ids);
                bo.PackagePartsChecksums = string.Join(";", checksums);
                bo.PackagePartsStatuses = string.Join(";", statuses);
                return true;

            } catch (Exception e) {
                // The original error is kept as the inner exception, and the package id is added
                // to the message.
                throw new Exception("Populate parts failded!!! Package id:" + bo.Id.ToString(), e);
            }

        }

        /// <summary>
        /// Walks the row's own columns instead of reading fixed names, so a column absent from the
        /// result set leaves its property unchanged and unknown columns are ignored. Columns
        /// checked against DBNull are simply skipped when null. The unguarded casts for ID, SEQNO,
        /// RECORDSCNT, SIZE and client id throw when they meet DBNull. DbVersion and LoginName
        /// become empty strings when the value is null.
        /// </summary>
        public static void populateBO(PackageBO bo, DataRow dr) {

            foreach (System.Data.DataColumn c in dr.Table.Columns) {
                if (c.ColumnName.Equals("ID_9505")) {
                    bo.Id = (Guid)dr[c];
                } else if (c.ColumnName.Equals("SEQNO_9505")) {
                    bo.SeqNo = (int)dr[c];
                } else if (c.ColumnName.Equals("STATUS_9505") && !dr[c].Equals(DBNull.Value)) {
                    bo.Status = MapStatusKey(dr[c].ToString());
                } else if (c.ColumnName.Equals("RECORDSCNT_9505")) {
                    bo.RecordsCount = (int)dr[c];
                } else if (c.ColumnName.Equals("SIZE_9505")) {
                    bo.Size = (int)dr[c];
                } else if (c.ColumnName.Equals("DBVERSION_9505")) {
                    bo.DbVersion = dr[c].ToString();
                } else if (c.ColumnName.Equals("DATECREATED_9505") && !dr[c].Equals(DBNull.Value)) {
                    // The date columns are turned into text and parsed back, whereas
                    // MaxLastChangeProcessed below is converted directly from the stored value.
                    bo.DateCreated = DateTime.Parse(dr[c].ToString());
                } else if (c.ColumnName.Equals("DATEGENERATED_9505") && !dr[c].Equals(DBNull.Value)) {
                    bo.DateGenerated = DateTime.Parse(dr[c].ToString());
                } else if (c.ColumnName.Equals("DATEDOWNLOADED_9505") && !dr[c].Equals(DBNull.Value)) {
                    bo.DateDownloaded = DateTime.Parse(dr[c].ToString());
                } else if (c.ColumnName.Equals("DATECONFIRMED_9505") && !dr[c].Equals(DBNull.Value)) {
                    bo.DateConfirmed = DateTime.Parse(dr[c].ToString());
                } else if (c.ColumnName.Equals("DATE_REQUESTED_9505") && !dr[c].Equals(DBNull.Value)) {
                    bo.DateRequested = DateTime.Parse(dr[c].ToString());
                } else if (c.ColumnName.Equals("DATE_REQUESTED_9505_UTC") && !dr[c].Equals(DBNull.Value)) {
                    bo.DateRequestedUTC = DateTime.Parse(dr[c].ToString());
                } else if (c.ColumnName.Equals("MAX_LASTCHANGE_PROCESSED_9505") && !dr[c].Equals(DBNull.Value)) {
                    bo.MaxLastChangeProcessed = Convert.ToDateTime(dr[c]);
                } else if (c.ColumnName.Equals("REQUESTEDHOST_9505") && !dr[c].Equals(DBNull.Value)) {
                    bo.RequestHost = dr[c].ToString();
                } else if (c.ColumnName.Equals("TYPE_9505") && !dr[c].Equals(DBNull.Value)) {
                    bo.Type = dr[c].ToString();
                }
                else if (c.ColumnName.Equals("MAX_ID_9003_PROCESSED") && !dr[c].Equals(DBNull.Value)) {
                    // Parsing the text form accepts any integer column type, as long as the value
                    // fits in a long.
                    bo.MaxIdProcessed = long.Parse(dr[c].ToString());
                }
                else if (c.ColumnName.Equals("ID_9501_CLIENT")) {
                    bo.ClientId = (Guid)dr[c];
                }
                else if (c.ColumnName.Equals("LOGIN_0090")) {
                    bo.LoginName = dr[c].ToString();
                }
            }
            // Runs after the loop so that bo.Id already holds the row's ID_9505. It costs one
            // extra query for each package populated, and any failure surfaces as the wrapped
            // exception from populateParts.
            populateParts(bo);
        }

    }
}
