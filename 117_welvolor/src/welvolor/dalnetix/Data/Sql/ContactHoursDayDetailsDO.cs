/*
 * Maps contact-hours day rows between stored procedures and ContactHoursDayDetailsVO objects
 * through one shared instance. Reads go through find or findAllByOwner, which run a procedure and
 * pass each returned row to populateVO. Writes go through save, delete and SyncSave, which build
 * parameter arrays from a value object. In the database, 1900-01-01 stands for DateTime.MinValue
 * in the object's time fields, and populateVO, save and SyncSave convert between the two.
 * SyncSave(DataRow) joins both directions: it turns a row into a value object and stores it with
 * the audit fields that row carries.
 */
using System;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Collections;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using Serilog;

namespace welvolor.dalnetix.Data.Sql
{
    public class ContactHoursDayDetailsDO : BaseDO
    {
        static ContactHoursDayDetailsDO _instance = null;
        public static ContactHoursDayDetailsDO Instance
        {
            // Creates the instance lazily on first access, and the private constructor below makes
            // this property the only way to get one.
            get { if (_instance == null) { _instance = new ContactHoursDayDetailsDO(); } return _instance; }
        }

        ContactHoursDayDetailsDO()
        {
        }

        public void populateVO(ContactHoursDayDetailsVO vo, DataRow dr)
        {
            // Skips the base fields, so the object also ends with IsLoaded set to false.
            populateVO(vo, dr, false);
        }

        public void populateVO(ContactHoursDayDetailsVO vo, DataRow dr, bool populateBaseVO)
        {
	        // Walks only the columns the row actually has, so a row with fewer columns sets only
	        // the matching properties, and any column name not listed below is ignored.
	        foreach (DataColumn col in dr.Table.Columns) 
            {
                // Skips null columns entirely, which leaves the property at whatever value the
                // object already held.
                if (dr[col] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        // Runs once per non-null column, before the switch, so the base fields and
                        // the typed fields below can both come from the same row.
                        base.populateBaseValueObject(vo, col, dr);
                    }

                    switch (col.ColumnName)
                    {
                        case "ID_0018":
                            vo.Id = (Guid)dr[col];
                            break;
                        case "ID_0001_OWNER":
                            vo.Owner = new UnknownVO((Guid)dr[col]);
                            break;
                        case "DAY_0018":
                            // Integer and boolean columns are read through their string form, so a
                            // value that does not parse throws and leaves the object only partly
                            // filled.
                            vo.DayNo = int.Parse(dr[col].ToString());
                            break;
                        case "FROM_0018":
                            // A stored 1900-01-01 comes back as DateTime.MinValue, the inverse of
                            // the mapping in save and SyncSave, and any other value is rebuilt by
                            // parsing its string form.
                            vo.TimeFrom = dr[col].Equals(new DateTime(1900, 1, 1)) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                            break;
                        case "TO_0018":
                            vo.TimeTo = dr[col].Equals(new DateTime(1900, 1, 1)) ? DateTime.MinValue : DateTime.Parse(dr[col].ToString());
                            break;
                        case "PRIMARY_0018":
                            vo.IsPrimary = bool.Parse(dr[col].ToString());
                            break;
                        case "SEQ_0018":
                            vo.Seq = int.Parse(dr[col].ToString());
                            break;
                    }
                }
            }

            // Marks the object as loaded only when the population included the base fields.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills the given object in place, keyed on its Id, and uses the first row when several
        /// come back. It returns false and leaves the object unchanged when no row matches.
        /// </summary>
        public Boolean find(ContactHoursDayDetailsVO vo)
        {
            SqlParameter[] sqlParameters = new SqlParameter[1];
            sqlParameters[0] = SqlHelper.createSqlParameter("@ID_0018", SqlDbType.UniqueIdentifier, vo.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0018_CONTACTHOURS_findById", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            populateVO(vo, ds.Tables[0].Rows[0], true);
            return true;
        }

        /// <summary>
        /// Returns one ContactHoursDayDetailsVO per returned row, or an empty list when the owner
        /// has none.
        /// </summary>
        public ArrayList findAllByOwner(Guid pOwnerId)
        {
            ArrayList resultSet = new ArrayList();
            SqlParameter[] sqlParameters = new SqlParameter[1];
            sqlParameters[0] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwnerId);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0018_CONTACTHOURS_findByOwner", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ContactHoursDayDetailsVO vo = new ContactHoursDayDetailsVO();
                populateVO(vo, dr, true);
                resultSet.Add(vo);
            }
            return resultSet;
        }

        public bool save(ContactHoursDayDetailsVO pVO, UserVO pChangeUser, Boolean pChangeLog)
        {
	        int param = 0;
  	        SqlParameter[]	inParams	=	new SqlParameter[9];
	        // InputOutput, so the procedure can hand back the Id it used, which is read from this
	        // parameter after the call.
	        inParams[param++] = SqlHelper.createSqlParameter("@ID_0018", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
	        inParams[param++] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id);
	        inParams[param++] = SqlHelper.createSqlParameter("@DAY_0018", SqlDbType.Int, pVO.DayNo);
	        // Sends DateTime.MinValue as 1900-01-01, so an unset TimeFrom is stored as 1900-01-01
	        // and populateVO turns it back into MinValue.
	        inParams[param++] = SqlHelper.createSqlParameter("@FROM_0018", SqlDbType.DateTime, (pVO.TimeFrom == DateTime.MinValue ? new DateTime(1900, 1, 1) : pVO.TimeFrom));
	        inParams[param++] = SqlHelper.createSqlParameter("@TO_0018", SqlDbType.DateTime, (pVO.TimeTo == DateTime.MinValue ? new DateTime(1900, 1, 1) : pVO.TimeTo));
	        inParams[param++] = SqlHelper.createSqlParameter("@PRIMARY_0018", SqlDbType.Bit, pVO.IsPrimary);
	        inParams[param++] = SqlHelper.createSqlParameter("@SEQ_0018", SqlDbType.Int, pVO.Seq);
	        // Passes an empty login name as a database null rather than an empty string.
	        inParams[param++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ?  null :  pChangeUser.LoginName));
	        inParams[param++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);

	        param = SqlHelper.ExecuteNonQuery("proc_T0018_CONTACTHOURS_save", inParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Takes the Id from the output parameter, so a new record gets the identifier the
            // procedure assigned.
            updateAfterSave(pVO, (Guid)inParams[0].Value, pChangeUser);

            // Returns true whenever the procedure call does not throw.
            return true;
        }

        public bool delete(ContactHoursDayDetailsVO pVO, UserVO pChangeUser, Boolean pChangeLog)
        {
	        int param = 0;
  	        SqlParameter[]	inParams	=	new SqlParameter[3];
	        inParams[param++] = SqlHelper.createSqlParameter("@ID_0018", SqlDbType.UniqueIdentifier, pVO.Id);
	        inParams[param++] = SqlHelper.createSqlParameter("@CHANGEUSER_0018", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ?  null :  pChangeUser.LoginName));
	        inParams[param++] = SqlHelper.createSqlParameter("@CHANGELOG", SqlDbType.Bit, pChangeLog);

	        param = SqlHelper.ExecuteNonQuery("proc_T0018_CONTACTHOURS_delete", inParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
	        pVO.Id	=	((Guid)(inParams[0].Value));
            return true;
        }

        /// <summary>
        /// Unlike save, this takes the audit dates, users, flag and origin from the object itself
        /// rather than from a change user, so a copied record keeps its own audit values.
        /// </summary>
        public bool SyncSave(ContactHoursDayDetailsVO pVO)
        {
	        int param = 0;
  	        SqlParameter[]	inParams	=	new SqlParameter[13];
	        inParams[param++] = SqlHelper.createSqlParameter("@ID_0018", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
	        inParams[param++] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id);
	        inParams[param++] = SqlHelper.createSqlParameter("@DAY_0018", SqlDbType.Int, pVO.DayNo);
	        inParams[param++] = SqlHelper.createSqlParameter("@FROM_0018", SqlDbType.DateTime, (pVO.TimeFrom == DateTime.MinValue ? new DateTime(1900, 1, 1) : pVO.TimeFrom));
	        inParams[param++] = SqlHelper.createSqlParameter("@TO_0018", SqlDbType.DateTime, (pVO.TimeTo == DateTime.MinValue ? new DateTime(1900, 1, 1) : pVO.TimeTo));
	        inParams[param++] = SqlHelper.createSqlParameter("@PRIMARY_0018", SqlDbType.Bit, pVO.IsPrimary);
	        inParams[param++] = SqlHelper.createSqlParameter("@SEQ_0018", SqlDbType.Int, pVO.Seq);
	        inParams[param++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
	        inParams[param++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
	        inParams[param++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
	        inParams[param++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
	        inParams[param++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            // Reduces Origin to a single character through the object's own conversion, to fit the
            // one-character parameter.
            inParams[param++] = SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));

	        param = SqlHelper.ExecuteNonQuery("proc_T0018_CONTACTHOURS_save_sync", inParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pVO.Id = (Guid)inParams[0].Value;    
            return true;
        }

        public bool SyncSave(DataRow pData)
        {
            try
            {
                ContactHoursDayDetailsVO vo = new ContactHoursDayDetailsVO();
                // Passing true makes the base fields come from the row too, including the audit
                // values that SyncSave sends.
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                // Attaches the source row to the exception under the key Params, and the bare
                // throw that follows keeps the original stack trace.
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        public int GetMaxSeq(Guid pOwner, int pDay)
        {
            int param = 0;
            SqlParameter[] inParams = new SqlParameter[2];
            inParams[param++] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pOwner);
            inParams[param++] = SqlHelper.createSqlParameter("@DAY_0018", SqlDbType.Int, pDay);
            // Casts the scalar result straight to int, so the procedure has to return an integer
            // value. This call uses a fixed timeout value of 300 rather than COMMAND_TIMEOUT.
            return (int)SqlHelper.ExecuteScalar("proc_T0018_CONTACTHOURS_getMaxSeq", inParams, CommandType.StoredProcedure, 300, false);
        }
    }
}
