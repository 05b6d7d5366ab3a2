/*
 * Maps rows of the DATACHECK_RUN_ITEM table to and from DataCheckRunItemVO objects and wraps the
 * stored procedures that move a run item through its client run, server run, client check and
 * fix-script stages. PopulateColumn fills a VO one column at a time and PrepareSaveParameters
 * builds the matching parameter list for saving. Find and ListDtosForRun read sets of items, with
 * Find also filling the linked run and data check from the same row. The action methods send only
 * the item id, plus the changing user's login for the client steps, and read nothing back except
 * the three fix scripts.
 */
using Dalnetix.WinClient.DataCheck.Value;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalnetix.WinClient.DataCheck.Data
{
    public class DataCheckRunItemDO : welvolor.dalnetix.Data.Sql.BaseDOgeneric<DataCheckRunItemDO, DataCheckRunItemVO>
    {
        protected override int TableNo { get { return 188; } }
        protected override string TableName { get { return "DATACHECK_RUN_ITEM"; } }

        /// <summary>
        /// Sets the VO property matching one column; column names not listed are ignored because
        /// the switch has no default. The run and data check references are created here as objects
        /// carrying only their Id, and Find relies on these instances existing before it fills them
        /// from the same row.
        /// </summary>
        public override void PopulateColumn(DataCheckRunItemVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0188": vo.Id = (Guid)value; break;
                case "ID_0189_DATACHECK_RUN": vo.Run = new DataCheckRunVO { Id = (Guid)value }; break;
                case "ID_0190_DATACHECK":
                    vo.DataCheck = new DataCheckVO
                    {
                        Id = (Guid)value
                    };
                    break;
                // Status is stored as text and turned back into the enum through
                // String2DataCheckStatus, so the stored text must match a member name exactly.
                case "STATUS_0188": vo.Status = String2DataCheckStatus((string)value); break;
                case "CLIENTCHECKDATE_0188": vo.ClientCheckDate = this.getDateTimeValue(value); break;
                case "SERVERCHECKDATE_0188": vo.ServerCheckDate = this.getDateTimeValue(value); break;
                case "CLIENTFIXDATE_0188": vo.ClientFixDate = this.getDateTimeValue(value); break;
                case "ID_9505_CUSTOMFIX": vo.CustomFixPackageId = (Guid?)value; break;
                case "ID_9505_SCRIPTFIX": vo.ScriptFixPackageId = (Guid?)value; break;
                case "ID_5020_SDFIX": vo.SalesDataFixPackageId = (int?)value; break;
                case "CLIENT_DATA_COUNT_0188": vo.ClientDataCount = (int?)value; break;
                case "SERVER_DIFFS_COUNT_0188": vo.ServerDiffsCount = (int?)value; break;
                case "CLIENT_ITEMCOUNT_0188": vo.ClientItemCount = (int?)value; break;
                case "SERVER_ITEMCOUNT_0188": vo.ServerItemCount = (int?)value; break;
                case "CLIENTCHECK_DATA_COUNT_0188": vo.ClientCheckDataCount = (int?)value; break;
                case "CLIENTCHECK_ITEMCOUNT_0188": vo.ClientCheckItemCount = (int?)value; break;
            }

        }

        /// <summary>
        /// Id and Status are passed as they are, while every reference, date and count goes through
        /// getParameterValue first.
        /// </summary>
        protected override List<Microsoft.Data.SqlClient.SqlParameter> PrepareSaveParameters(DataCheckRunItemVO values)
        {
            return new List<Microsoft.Data.SqlClient.SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0188", SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0189_DATACHECK_RUN", SqlDbType.UniqueIdentifier, getParameterValue(values.Run)),
                SqlHelper.createSqlParameter("@ID_0190_DATACHECK", SqlDbType.UniqueIdentifier, getParameterValue(values.DataCheck)),
                SqlHelper.createSqlParameter("@CLIENTCHECKDATE_0188", SqlDbType.DateTime, getParameterValue(values.ClientCheckDate)),
                SqlHelper.createSqlParameter("@SERVERCHECKDATE_0188", SqlDbType.DateTime, getParameterValue(values.ServerCheckDate)),
                SqlHelper.createSqlParameter("@CLIENTFIXDATE_0188", SqlDbType.DateTime, getParameterValue(values.ClientFixDate)),
                SqlHelper.createSqlParameter("@ID_9505_CUSTOMFIX", SqlDbType.UniqueIdentifier, getParameterValue(values.CustomFixPackageId)),
                SqlHelper.createSqlParameter("@ID_9505_SCRIPTFIX", SqlDbType.UniqueIdentifier, getParameterValue(values.ScriptFixPackageId)),
                SqlHelper.createSqlParameter("@ID_5020_SDFIX", SqlDbType.Int, getParameterValue(values.SalesDataFixPackageId)),
                SqlHelper.createSqlParameter("@STATUS_0188", SqlDbType.VarChar, 50, values.Status),
                SqlHelper.createSqlParameter("@CLIENT_DATA_COUNT_0188", SqlDbType.Int, getParameterValue(values.ClientDataCount)),
                SqlHelper.createSqlParameter("@SERVER_DIFFS_COUNT_0188", SqlDbType.Int, getParameterValue(values.ServerDiffsCount)),
                SqlHelper.createSqlParameter("@CLIENT_ITEMCOUNT_0188", SqlDbType.Int, getParameterValue(values.ClientItemCount)),
                SqlHelper.createSqlParameter("@SERVER_ITEMCOUNT_0188", SqlDbType.Int, getParameterValue(values.ServerItemCount)),
                SqlHelper.createSqlParameter("@CLIENTCHECK_DATA_COUNT_0188", SqlDbType.Int, getParameterValue(values.ClientCheckDataCount)),
                SqlHelper.createSqlParameter("@CLIENTCHECK_ITEMCOUNT_0188", SqlDbType.Int, getParameterValue(values.ClientCheckItemCount))
            };
        }

        /// <summary>
        /// A null user or an Unknown status leaves that parameter out of the call entirely, so
        /// neither is sent as a null filter value.
        /// </summary>
        public List<DataCheckRunItemVO> Find(UserVO user, DataCheckStatus status)
        {
            List<Microsoft.Data.SqlClient.SqlParameter> l = new List<Microsoft.Data.SqlClient.SqlParameter>();
            if (user != null)
            {
                l.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, user.Id));
            }
            if (status != DataCheckStatus.Unknown)
            {
                l.Add(SqlHelper.createSqlParameter("@STATUS_0188", SqlDbType.VarChar, 50, status));
            }
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0188_DATACHECK_RUN_ITEM_find_for_User_and_State", l, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // No dataset or no tables yields an empty list, never null.
            if (ds == null || ds.Tables.Count == 0)
            {
                return new List<DataCheckRunItemVO>();
            }
            else
            {
                // Each row is expected to carry the run and data check columns as well as the
                // item's own, because the same row populates all three objects.
                return ds.Tables[0].Rows.Cast<DataRow>().Select(delegate (DataRow row)
                {
                    DataCheckRunItemVO vo = PopulateVO(row, false);
                    // vo.Run and vo.DataCheck are the Id-only objects PopulateColumn created, so
                    // the run and check details are filled into those instances in place.
                    DataCheckRunDO.Instance.PopulateVO(vo.Run, row, false);
                    DataCheckDO.Instance.PopulateVO(vo.DataCheck, row, false);
                    return vo;
                }).ToList();
            }
        }

        /// <summary>
        /// Only the item id and user login are sent. An empty login name is sent as null, and
        /// changeUser and its LoginName must be non-null or the Equals call throws.
        /// </summary>
        public void RunClient(DataCheckRunItemVO dataCheck, UserVO changeUser)
        {
            List<Microsoft.Data.SqlClient.SqlParameter> plist = new List<Microsoft.Data.SqlClient.SqlParameter>();
            plist.Add(SqlHelper.createSqlParameter("@ID_0188", SqlDbType.UniqueIdentifier, dataCheck.Id));
            plist.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, changeUser.LoginName.Equals("") ? null : changeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0188_DATACHECK_RUN_ITEM_runClient", plist.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }
        /// <summary>
        /// Unlike the client steps, the server run sends no user, only the item id.
        /// </summary>
        public void RunServer(DataCheckRunItemVO dataCheck)
        {
            Microsoft.Data.SqlClient.SqlParameter p = SqlHelper.createSqlParameter("@ID_0188", SqlDbType.UniqueIdentifier, dataCheck.Id);

            SqlHelper.ExecuteNonQuery("proc_T0188_DATACHECK_RUN_ITEM_runServer", new Microsoft.Data.SqlClient.SqlParameter[] { p }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Takes the same two parameters and follows the same empty-login-to-null rule as
        /// RunClient, but calls the check procedure.
        /// </summary>
        public void CheckClient(DataCheckRunItemVO dataCheck, UserVO changeUser)
        {
            List<Microsoft.Data.SqlClient.SqlParameter> plist = new List<Microsoft.Data.SqlClient.SqlParameter>();
            plist.Add(SqlHelper.createSqlParameter("@ID_0188", SqlDbType.UniqueIdentifier, dataCheck.Id));
            plist.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, changeUser.LoginName.Equals("") ? null : changeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0188_DATACHECK_RUN_ITEM_checkClient", plist.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Requires runItem.Run to be set, since its SyncClientId is sent. Uses its own 600 timeout
        /// instead of COMMAND_TIMEOUT.
        /// </summary>
        public void PrepareFixScript(DataCheckRunItemVO runItem, out string customScript, out string sqlScript, out string salesDataScript)
        {
            List<Microsoft.Data.SqlClient.SqlParameter> l = new List<Microsoft.Data.SqlClient.SqlParameter>();
            l.Add(SqlHelper.createSqlParameter("@ID_0188", SqlDbType.UniqueIdentifier, getParameterValue(runItem.Id)));
            l.Add(SqlHelper.createSqlParameter("@ID_9501", SqlDbType.UniqueIdentifier, 20, getParameterValue(runItem.Run.SyncClientId)));
            // The three output parameters are read back below by their position in l (2, 3 and 4),
            // so adding or reordering entries above them would hand back the wrong scripts.
            l.Add(SqlHelper.createSqlParameter("@CUSTOMDATACREATESQL", ParameterDirection.Output, SqlDbType.NVarChar, -1, null));
            l.Add(SqlHelper.createSqlParameter("@SQL", ParameterDirection.Output, SqlDbType.NVarChar, -1, null));
            l.Add(SqlHelper.createSqlParameter("@SALESPACKAGECREATESQL", ParameterDirection.Output, SqlDbType.NVarChar, -1, null));
            SqlHelper.ExecuteNonQuery("proc_T0188_DATACHECK_RUN_ITEM_PrepareFixScript", l, CommandType.StoredProcedure, 600);
            customScript = l[2].Value.ToString();
            sqlScript = l[3].Value.ToString();
            salesDataScript = l[4].Value.ToString();
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here, so a name differing only in case throws
        /// ArgumentException. A numeric string such as "2" is accepted as that underlying value
        /// even if no member has it.
        /// </summary>
        public static DataCheckStatus String2DataCheckStatus(string status)
        {
            return (DataCheckStatus)Enum.Parse(typeof(DataCheckStatus), status);
        }

        /// <summary>
        /// Sends only the item id and reads nothing back.
        /// </summary>
        public void AddServerDatacheckDataToSyncPackage(DataCheckRunItemVO item)
        {
            Microsoft.Data.SqlClient.SqlParameter p = SqlHelper.createSqlParameter("@ID_0188", SqlDbType.UniqueIdentifier, item.Id);
            SqlHelper.ExecuteNonQuery("proc_9505_SYNCPACKAGE_create_DataCheckServerData_Package", new Microsoft.Data.SqlClient.SqlParameter[] { p }, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        /// <summary>
        /// Returns one flattened DTO per row for the given run, including the item's check name and
        /// the stored client, server and check-client XML data.
        /// </summary>
        public List<DataCheckRunItemDto> ListDtosForRun(Guid DataCheckRunId)
        {
            List<Microsoft.Data.SqlClient.SqlParameter> l = new List<Microsoft.Data.SqlClient.SqlParameter>();
            l.Add(SqlHelper.createSqlParameter("@ID_0189_DATACHECK_RUN", SqlDbType.UniqueIdentifier, DataCheckRunId));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0188_DATACHECK_RUN_ITEM_ListDtosForRun", l, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return ds.Tables[0].Rows.Cast<DataRow>().Select(row => new DataCheckRunItemDto
            {
                Id = (Guid)getColumnValue(row, "ID_0188"),
                DataCheckRunId = (Guid)getColumnValue(row, "ID_0189_DATACHECK_RUN"),
                DataCheckName = (string)row["NAME_0190"],
                Status = (string)row["STATUS_0188"],
                ClientCheckDate = (DateTime?)getColumnValue(row, "CLIENTCHECKDATE_0188"),
                ServerCheckDate = (DateTime?)getColumnValue(row, "SERVERCHECKDATE_0188"),
                ClientFixDate = (DateTime?)getColumnValue(row, "CLIENTFIXDATE_0188"),
                CustomFixPackageId = (Guid?)getColumnValue(row, "ID_9505_CUSTOMFIX"),
                ScriptFixPackageId = (Guid?)getColumnValue(row, "ID_9505_SCRIPTFIX"),
                SDFixPackageId = (int?)getColumnValue(row, "ID_5020_SDFIX"),
                ClientDataCount = (int?)getColumnValue(row, "CLIENT_DATA_COUNT_0188"),
                ClientItemCount = (int?)getColumnValue(row, "CLIENT_ITEMCOUNT_0188"),
                ServerDiffsCount = (int?)getColumnValue(row, "SERVER_DIFFS_COUNT_0188"),
                ServerItemCount = (int?)getColumnValue(row, "SERVER_ITEMCOUNT_0188"),
                ClientCheckDataCount = (int?)getColumnValue(row, "CLIENTCHECK_DATA_COUNT_0188"),
                ClientCheckDataItemCount = (int?)getColumnValue(row, "CLIENTCHECK_ITEMCOUNT_0188"),              
                ClientXmlData = DataCheckRunItemDto.CreateXmlData((string)getColumnValue(row, "DATACHECK_RUN_DATA_CLIENT")),
                ServerXmlData = DataCheckRunItemDto.CreateXmlData((string)getColumnValue(row, "DATACHECK_RUN_DATA_SERVER")),
                CheckClientXmlData = DataCheckRunItemDto.CreateXmlData((string)getColumnValue(row, "DATACHECK_RUN_DATA_CHECKCLIENT"))
            }).ToList();
        }
    }
}
