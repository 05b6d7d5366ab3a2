/*
 * Builds data for synchronization packages in two ways. One method maps a DataRow of super-user
 * and sync-client columns into a SuperUserWithSyncInfoVO. The other builds SQL text that returns
 * the given Guids as rows of a single ID_0001 column. The row mapper walks every column of the
 * row's table and matches each by name, so column order does not matter and unknown columns are
 * ignored.
 */
using Welvolor.Dalnetix.AdminTool.VO.SyncPackages;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public static class SyncPackagesFactory
    {

        #region Methods

        public static SuperUserWithSyncInfoVO CreateSuperUserWithSyncInfoVO(DataRow row)
        {
            if (row == null)
            {
                return null;
            }
            SuperUserWithSyncInfoVO superUserWithSyncInfo = new SuperUserWithSyncInfoVO();

            foreach (DataColumn rColumn in row.Table.Columns)
            {
                // DBNull columns are skipped, so the matching property keeps its default; e.g. a
                // null LASTSYNCEXEC_9501 leaves ClientLastSynchronization unset.
                if (row[rColumn] == DBNull.Value)
                {
                    continue;
                }

                switch (rColumn.ColumnName)
                {
                    case "LOGIN_0090":
                        {
                            superUserWithSyncInfo.UserLogin = row[rColumn].ToString();
                            break;
                        }
                    case "NAME_0090":
                        {
                            superUserWithSyncInfo.UserName = row[rColumn].ToString();
                            break;
                        }
                    case "ID_9501":
                        {
                            // This is a direct cast, so the column must hold a Guid or an
                            // InvalidCastException is thrown.
                            superUserWithSyncInfo.ClientId = (Guid)row[rColumn];
                            break;
                        }
                    case "ADDDATE_9501":
                        {
                            // Dates go through ToString and then DateTime.Parse, which both use
                            // the current culture; text that does not parse throws
                            // FormatException.
                            superUserWithSyncInfo.ClientAddDate = DateTime.Parse(row[rColumn].ToString());
                            break;
                        }
                    case "LASTSYNCEXEC_9501":
                        {
                            superUserWithSyncInfo.ClientLastSynchronization = DateTime.Parse(row[rColumn].ToString());
                            break;
                        }
                    case "LASTSYPAGENERATED_9501":
                        {
                            superUserWithSyncInfo.ClientLastPackageGenerated = DateTime.Parse(row[rColumn].ToString());
                            break;
                        }
                    case "WAITINGSYPACNT_9501":
                        {
                            // The count is parsed from text, so a non-integer or out-of-range
                            // value throws.
                            superUserWithSyncInfo.ClientWaitingPackages = int.Parse(row[rColumn].ToString());
                            break;
                        }
                    default:
                        {
                            continue;
                        }
                }
            }
            return superUserWithSyncInfo;
        }

        /// <summary>
        /// Joins one SELECT per Guid with UNION; e.g. ids a and b give "Select 'a' As ID_0001 Union
        /// Select 'b' As ID_0001". UNION drops duplicate rows, so a repeated id appears once. An
        /// empty list gives an empty string.
        /// </summary>
        public static string BuildQueryForCustomPackage(List<Guid> requestItemIds)
        {
            StringBuilder idsStr = new StringBuilder();

            foreach (Guid requestItemId in requestItemIds)
            {
                // The separator is placed before every item except the first, so the text has no
                // leading or trailing Union.
                if (idsStr.Length > 0)
                {
                    idsStr.Append(" Union ");
                }
                idsStr.Append(string.Format("Select '{0}' As ID_0001", requestItemId.ToString()));
            }

            return idsStr.ToString();
        }

        #endregion
    }
}
