/*
 * Reads and writes notification job records through stored procedures and turns each result row
 * into a NotificationJobVO. Every public method follows the same path. It gets a command from the
 * base class, opens its connection and runs it, maps any rows with populateVO, wraps any failure
 * in DataAccessException, and disposes the connection in finally. Save also writes the identity
 * the procedure returns back into the caller's object, and one shared instance is reached through
 * Instance.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;


namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class NotificationJobDO : DataAccessBase
    {
        #region singleton

        /// <summary>
        /// Holds the single object handed out by Instance; it stays null until the first access
        /// creates it.
        /// </summary>
        private static NotificationJobDO instance;

        public static NotificationJobDO Instance
        {
            get
            {
                // The object is created on first access, and every later call returns the same
                // one.
                if (instance == null)
                    instance = new NotificationJobDO();

                return instance;
            }
        }

        #endregion

        /// <summary>
        /// Returns every row of the list procedure mapped by populateVO, in the order the procedure
        /// yields them; when there are no rows the result is an empty list, not null.
        /// </summary>
        public List<NotificationJobVO> List()
        {
            var result = new List<NotificationJobVO>();
            System.Data.Common.DbCommand dbCommand = null;

            try
            {
                dbCommand = GetCommand("proc_T4100_NOTIFICATIONJOB_List");

                dbCommand.Connection.Open();

                // The reader is read row by row before the finally block disposes the connection
                // it depends on.
                var reader = dbCommand.ExecuteReader();

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        var notification = populateVO(reader);
                        result.Add(notification);
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                // Any failure, including one from opening the connection or mapping a row,
                // surfaces as DataAccessException with the original message and with the original
                // exception kept as inner.
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                // The null checks cover the case where GetCommand itself threw and dbCommand was
                // never assigned. This disposal runs on success, on return and on exceptions
                // alike.
                if (dbCommand != null && dbCommand.Connection != null)
                    dbCommand.Connection.Dispose();
            }
        }

        /// <summary>
        /// Maps only the first row the procedure yields with populateVO, or returns null when it
        /// yields none; further rows are not read.
        /// </summary>
        public NotificationJobVO ListNextScheduled()
        {
            System.Data.Common.DbCommand dbCommand = null;

            try
            {
                dbCommand = GetCommand("proc_T4100_NOTIFICATIONJOB_Get_Next_Scheduled_Job");
                dbCommand.Connection.Open();

                var reader = dbCommand.ExecuteReader();

                if (reader.HasRows && reader.Read())
                {
                    return populateVO(reader);
                }

                return null;
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                    dbCommand.Connection.Dispose();
            }
        }

        /// <summary>
        /// Saves the specified notification (and updates the id as an output param)
        /// </summary>
        /// <param name="pVO">The p VO.</param>
        public void Save(NotificationJobVO pVO)
        {
            System.Data.Common.DbCommand dbCommand = null;

            try
            {
                dbCommand = GetCommand("proc_T4100_NOTIFICATIONJOB_Save");

                // @ID_4100 is both sent and read back: it carries the existing id in and holds the
                // procedure's id after execution.
                dbCommand.Parameters.Add(new SqlParameter("@ID_4100", SqlDbType.Int) { Direction = ParameterDirection.InputOutput });
                dbCommand.Parameters.Add(new SqlParameter("@SUBJECT_4100", SqlDbType.NVarChar));
                dbCommand.Parameters.Add(new SqlParameter("@BODY_4100", SqlDbType.NVarChar));
                dbCommand.Parameters.Add(new SqlParameter("@TO_4100", SqlDbType.NVarChar, 255));
                dbCommand.Parameters.Add(new SqlParameter("@STATUS_4100", SqlDbType.NVarChar, 255));
                dbCommand.Parameters.Add(new SqlParameter("@SCHEDULEDATE_4100", SqlDbType.DateTime));
                dbCommand.Parameters.Add(new SqlParameter("@SENTDATE_4100", SqlDbType.DateTime));
                dbCommand.Parameters.Add(new SqlParameter("@ADDDATE_4100", SqlDbType.DateTime));
                dbCommand.Parameters.Add(new SqlParameter("@ADDUSER_4100", SqlDbType.NVarChar, 255));

                // When Identity is null the parameter value stays unset, so the id comes only from
                // what the procedure writes to the output.
                if (pVO.Identity != null)
                {
                    dbCommand.Parameters["@ID_4100"].Value = pVO.Identity;
                }

                dbCommand.Parameters["@SUBJECT_4100"].Value = pVO.Subject;
                dbCommand.Parameters["@BODY_4100"].Value = pVO.Body;
                dbCommand.Parameters["@TO_4100"].Value = pVO.To;
                dbCommand.Parameters["@STATUS_4100"].Value = pVO.Status;
                dbCommand.Parameters["@SCHEDULEDATE_4100"].Value = pVO.ScheduleDate;
                dbCommand.Parameters["@SENTDATE_4100"].Value = pVO.SentDate;
                // The add date is the local clock at save time; the VO's own AddDate is not sent.
                dbCommand.Parameters["@ADDDATE_4100"].Value = DateTime.Now;
                dbCommand.Parameters["@ADDUSER_4100"].Value = pVO.AddUser;

                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();

                // Reading the output after ExecuteNonQuery updates the caller's object; for
                // example, a job saved with Identity null comes back carrying the id the procedure
                // set.
                pVO.Identity = (int?)dbCommand.Parameters["@ID_4100"].Value;
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                    dbCommand.Connection.Dispose();
            }
        }

        /// <summary>
        /// Deletes the job whose id is pId; exception wrapping and connection disposal match the
        /// other methods.
        /// </summary>
        public void Delete(int pId)
        {
            System.Data.Common.DbCommand dbCommand = null;

            try
            {
                dbCommand = GetCommand("proc_T4100_NOTIFICATIONJOB_Delete");

                dbCommand.Parameters.Add(new SqlParameter("@ID_4100", SqlDbType.Int));
                dbCommand.Parameters["@ID_4100"].Value = pId;

                dbCommand.Connection.Open();
                dbCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new DataAccessException(e.Message, e);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                    dbCommand.Connection.Dispose();
            }
        }

        /// <summary>
        /// Builds a NotificationJobVO from the reader's current row by walking the result's schema,
        /// so it maps only the columns the procedure returns and ignores any it does not know.
        /// </summary>
        public NotificationJobVO populateVO(System.Data.Common.DbDataReader pReader)
        {
            var tmpIds = new NotificationJobVO();

            foreach (System.Data.DataRow columnData in pReader.GetSchemaTable().Rows)
            {
                // The first schema-table column holds the column name, which serves both as the
                // switch key and to read the value.
                var columnName = columnData[0].ToString();
                // NULL columns are skipped, leaving that property at its default on the new VO.
                if (pReader[columnName] != DBNull.Value)
                {
                    switch (columnName)
                    {
                        case "ID_4100":
                            tmpIds.Identity = (int)pReader[columnName];
                            break;

                        case "SUBJECT_4100":
                            tmpIds.Subject = pReader[columnName].ToString();
                            break;

                        case "BODY_4100":
                            tmpIds.Body = pReader[columnName].ToString();
                            break;

                        case "TO_4100":
                            tmpIds.To = pReader[columnName].ToString();
                            break;

                        case "STATUS_4100":
                            // The (string) cast needs a text column, and Enum.Parse needs that
                            // text to name a NotificationStatus member exactly (the call is
                            // case-sensitive). Otherwise it throws ArgumentException, which the
                            // calling method wraps as DataAccessException.
                            tmpIds.Status = (NotificationStatus)Enum.Parse(typeof(NotificationStatus), (string)pReader[columnName]);
                            break;

                        case "SCHEDULEDATE_4100":
                            tmpIds.ScheduleDate = (DateTime)pReader[columnName];
                            break;

                        case "SENTDATE_4100":
                            tmpIds.SentDate = (DateTime)pReader[columnName];
                            break;

                        case "ADDDATE_4100":
                            tmpIds.AddDate = (DateTime)pReader[columnName];
                            break;

                        case "ADDUSER_4100":
                            tmpIds.AddUser = pReader[columnName].ToString();
                            break;
                    }
                }
            }

            return tmpIds;
        }
    }
}
