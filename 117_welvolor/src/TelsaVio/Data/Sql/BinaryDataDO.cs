/*
 * Maps rows of the binary-data table to BinaryDataVO objects and writes them back through stored
 * procedures, using one lazily created shared instance. find and getListByKey run queries and pass
 * each returned row through populateVO, which copies non-null columns onto the object by column
 * name. save sends the object's fields as parameters and reads the row's ID back from the first,
 * input-output parameter. deleteBinnaryData removes a row through a stored procedure that also
 * receives the change user, while HardDelete deletes the row directly by ID.
 */
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;

namespace TelsaVio.Data.Sql
{
    public class BinaryDataDO : BaseDO
    {
        #region Singleton

        /// <summary>
        /// Shared instance, created on first access to Instance; the private constructor leaves
        /// Instance as the only way to obtain one.
        /// </summary>
        static BinaryDataDO _instance;

        private BinaryDataDO()
        { }

        public static BinaryDataDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BinaryDataDO();
                }
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Columns are matched by name, unknown columns are ignored, and DBNull columns leave the
        /// property unchanged. populateValidity runs first with the table code. When populateBaseVO
        /// is true, each non-null column also goes to populateBaseValueObject, and IsLoaded ends up
        /// equal to this flag, so a row read without base data is marked not loaded.
        /// </summary>
        public void populateVO(
            BinaryDataVO vo,
            DataRow dr,
            bool populateBaseVO = false)
        {
            populateValidity(vo, dr, "0006");

            foreach (DataColumn col in dr.Table.Columns)
            {
                if (dr[col] != DBNull.Value)
                {
                    //Populate revision data
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, col, dr);
                    }

                    switch (col.ColumnName)
                    {
                        case "ID_0006":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "BINARYDATA_0006":
                            vo.Data = (Byte[])dr[col];
                            break;
                        case "ID_0023_FILETYPE":
                            // Only the file type's ID is known here, so the type object is built
                            // from the GUID alone.
                            vo.Type = new BinaryDataTypeVO((Guid)dr[col]);
                            break;
                        case "NAME_0006":
                            vo.Name = dr[col].ToString();
                            break;
                        case "EXTENSION_0006":
                            vo.Extension = dr[col].ToString();
                            break;
                        case "DESCRIPTION_0006":
                            vo.Description = dr[col].ToString();
                            break;
                    }
                }
            }

            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Looks up the row by vo.Id and fills the same object in place from the first returned
        /// row. If no row comes back it returns false and leaves vo untouched.
        /// </summary>
        public bool find(
            BinaryDataVO vo)
        {
            SqlParameter[] param = new SqlParameter[1];

            param[0] = SqlHelper.createSqlParameter("@ID_0006", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet ds = SqlHelper.ExecuteDataset("dbo.proc_T0006_BINARYDATA_find", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            // Passing true also fills the base fields and sets IsLoaded to true.
            populateVO(vo, ds.Tables[0].Rows[0], true);

            return true;
        }

        /// <summary>
        /// Returns true whenever the procedure call completes; exceptions from the call propagate.
        /// Empty extension, description and login name, and a ChangedDate of DateTime.MinValue, are
        /// sent as null.
        /// </summary>
        public bool save(
            BinaryDataVO pVO,
            UserVO pChangeUser,
            bool saveSync = false)
        {
            var param = new List<SqlParameter>();
            // The ID must stay at index 0 because it is input-output and is read back from
            // param[0] after the call.
            param.Add(SqlHelper.createSqlParameter("@ID_0006", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id));
            param.Add(SqlHelper.createSqlParameter("@BINARYDATA_0006", SqlDbType.Image, pVO.Data));
            // A missing Type sends a null file type ID.
            param.Add(SqlHelper.createSqlParameter("@ID_0023_FILETYPE", SqlDbType.UniqueIdentifier, pVO.Type?.Id));
            param.Add(SqlHelper.createSqlParameter("@NAME_0006", SqlDbType.NVarChar, 255, pVO.Name));
            param.Add(SqlHelper.createSqlParameter("@EXTENSION_0006", SqlDbType.VarChar, 10, (pVO.Extension.Equals("") ? null : pVO.Extension)));
            param.Add(SqlHelper.createSqlParameter("@DESCRIPTION_0006", SqlDbType.NVarChar, 500, (pVO.Description.Equals("") ? null : pVO.Description)));
            param.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)));
            param.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, 50, (pVO.ChangedDate == DateTime.MinValue ? null : pVO.ChangedDate)));

            // Synchronize
            if (!String.IsNullOrEmpty(pVO.Flag))
            {
                param.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag));
            }

            // With saveSync true the procedure name becomes "proc_T0006_BINARYDATA_save_sync".
            SqlHelper.ExecuteNonQuery("proc_T0006_BINARYDATA_save" + (saveSync ? "_sync" : ""), param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)param[0].Value;

            return true;
        }

        /// <summary>
        /// Iterator method: the query does not run until enumeration starts, and it runs again each
        /// time the result is enumerated. Each row becomes a new VO filled with base data. loadData
        /// and includeInactive are passed to the procedure as bits, and a null name is sent as a
        /// null parameter.
        /// </summary>
        public IEnumerable<BinaryDataVO> getListByKey(string key, string name = null, bool includeInactive = false, bool loadData = true)
        {
            var paramList = new List<SqlParameter>(4);
            paramList.Add(SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.NVarChar, key));
            paramList.Add(SqlHelper.createSqlParameter("@LoadData", SqlDbType.Bit, loadData));
            paramList.Add(SqlHelper.createSqlParameter("@NAME_0006", SqlDbType.NVarChar, name));
            paramList.Add(SqlHelper.createSqlParameter("@IncludeInactive", SqlDbType.Bit, includeInactive));

            DataSet dt = SqlHelper.ExecuteDataset("dbo.proc_T0006_BINARYDATA_findByKey", paramList, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow row in dt.Tables[0].Rows)
            {
                var binaryData = new BinaryDataVO();
                populateVO(binaryData, row, true);
                yield return binaryData;
            }
        }

        public virtual bool deleteBinnaryData(BinaryDataVO pVO, UserVO pChangeUser)
        {
            // A null object or an empty ID returns false without a database call.
            if (pVO == null || pVO.Id == Guid.Empty)
                return false;

            int i = 0;
            SqlParameter[] param = new SqlParameter[2];
            param[i++] = SqlHelper.createSqlParameter("@ID_0006", SqlDbType.UniqueIdentifier, pVO.Id);
            param[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

            SqlHelper.ExecuteNonQuery("proc_T0006_BINARYDATA_delete", param, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            return true;
        }

        /// <summary>
        /// Deletes with a parameterized text command instead of the delete procedure, so no change
        /// user is passed; "new" hides the inherited member of the same name.
        /// </summary>
        public static new void HardDelete(Guid id)
        {
            SqlParameter id_0006 = SqlHelper.createSqlParameter("@id", SqlDbType.UniqueIdentifier, id);

            SqlHelper.ExecuteNonQuery("delete T0006_BINARYDATA where ID_0006 = @id",
                new SqlParameter[] { id_0006 }, CommandType.Text, COMMAND_TIMEOUT);
        }
    }
}
