/*
 * Reads and writes ExtraDataVO records, each holding an owner id, a key, an IdNo1 value and a data
 * string, through stored procedures called via SqlHelper. find and findByOwnerAndKey fill the
 * caller's object from the first returned row, while findAllByOwnerAndKey builds a new object for
 * every row, and all three pass through populateVO with base fields on. save and delete send the
 * acting user and a change-log flag. SyncSave instead sends the audit dates, users, flag and
 * origin already held on the object, so a row read elsewhere is written back with its own audit
 * values. The private constructor leaves Instance as the only access point.
 */
using System;
using System.Collections;
using System.Data;
using Microsoft.Data.SqlClient;

using TelsaVio.Core.Values;

namespace TelsaVio.Data.Sql
{

	public class ExtraDataDO : BaseDO	
	{	
		/// <summary>
		/// Stays null until Instance is first read.
		/// </summary>
		private static ExtraDataDO _instance = null;

		public static ExtraDataDO Instance 
		{
			get
			{
				// Lazily creates the single instance. Because the constructor is private, this is
				// the only way to obtain one.
				if (_instance == null) 
				{
					_instance = new ExtraDataDO();
				}
				return _instance;
			}
		}
 
		private ExtraDataDO()
        {
        }

		public void populateVO(ExtraDataVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		/// <summary>
		/// Unlike DynFldRightDO.populateVO, this never calls populateBaseVO on the whole row. With
		/// populateBaseVO true, only the per-column populateBaseValueObject runs. Null columns are
		/// skipped and leave the matching property unchanged.
		/// </summary>
		public void populateVO(ExtraDataVO vo, DataRow dr, bool populateBaseVO)
		{
			foreach(DataColumn column in dr.Table.Columns)
			{
				if (dr[column] != System.DBNull.Value)
				{
					if (populateBaseVO)
						populateBaseValueObject(vo, column, dr); 

					switch(column.ColumnName)
		            {
						case "ID_0004"				             : vo.Id	                 = (Guid)dr[column];								    break;
						// The owner is known here only by its id, so it is wrapped in an
						// UnknownVO.
						case "ID_0001_OWNER"			         : vo.Owner			     = new UnknownVO((Guid)dr[column]);	   				    break;

						case "KEY_0004"				             : vo.Key				 = dr[column].ToString();							break;
						case "DATA_0004"				         : vo.Data				 = dr[column].ToString();							break;
						case "IDNO1_0004"				         : vo.IdNo1				 = dr[column].ToString();							break;
					}
				}
			}
			// IsLoaded mirrors populateBaseVO, and every read method in this class passes true, so
			// their objects are marked as loaded.
			vo.IsLoaded = populateBaseVO;
		}

		
		/// <summary>
		/// Looks up by vo.Id and fills vo in place from the first row. Returns false and leaves vo
		/// untouched when no row comes back.
		/// </summary>
		public bool find(ExtraDataVO vo)
		{
			SqlParameter[] pParams = new SqlParameter[1];
			pParams[0] = SqlHelper.createSqlParameter("@ID_0004", SqlDbType.UniqueIdentifier, vo.Id);
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0004_EXTRADATA_find", pParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			if (ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			else
			{
				populateVO(vo, ds.Tables[0].Rows[0], true);
				return true;
			}
		}

		
		/// <summary>
		/// Searches on pVO.Owner.Id and pVO.Key. If several rows match, only the first one fills
		/// pVO.
		/// </summary>
		public bool findByOwnerAndKey(ExtraDataVO pVO)
		{
			SqlParameter[] pParams = new SqlParameter[2];
			pParams[0] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id);
			pParams[1] = SqlHelper.createSqlParameter("@KEY_0004", SqlDbType.VarChar, 50, pVO.Key);
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0004_EXTRADATA_find_for_Owner_by_Key", pParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			if (ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			else
			{
				populateVO(pVO, ds.Tables[0].Rows[0], true);
				return true;

			}
		}

		/// <summary>
		/// Runs the same procedure as findByOwnerAndKey but returns every matching row as a new,
		/// loaded ExtraDataVO. No match gives an empty ArrayList.
		/// </summary>
		public ArrayList findAllByOwnerAndKey(Guid _ownerId, string _key)
		{
			ArrayList result = new ArrayList();
			SqlParameter[] pParams = new SqlParameter[2];
			pParams[0] = SqlHelper.createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, _ownerId);
			// Key is declared here as 50 characters, matching save.
			pParams[1] = SqlHelper.createSqlParameter("@KEY_0004", SqlDbType.VarChar, 50, _key);
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0004_EXTRADATA_find_for_Owner_by_Key", pParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				ExtraDataVO vo = new ExtraDataVO();
				populateVO(vo, dr, true);
				result.Add(vo);
			}
			return result;
		}

		
		/// <summary>
		/// Sends the current pVO.Id as input/output and passes the id the procedure returns to
		/// updateAfterSave, together with the change user. Empty IdNo1 and Data strings are sent as
		/// SQL NULL.
		/// </summary>
		public bool save(ExtraDataVO pVO, UserVO pChangeUser, bool pChangeLog) 
		{      
			int i = 0;
			SqlParameter[] pParams = new SqlParameter[7];
			pParams[i++] = SqlHelper.createSqlParameter("@ID_0004",					    ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id											);
			pParams[i++] = SqlHelper.createSqlParameter("@ID_0001_OWNER",				SqlDbType.UniqueIdentifier, pVO.Owner.Id													);
			pParams[i++] = SqlHelper.createSqlParameter("@KEY_0004",					SqlDbType.VarChar, 50,pVO.Key												);
			pParams[i++] = SqlHelper.createSqlParameter("@IDNO1_0004",					SqlDbType.NVarChar, 20,	pVO.IdNo1.Equals("") ? null : pVO.IdNo1				);
			// A size of -1 declares the parameter as NVARCHAR(MAX), so Data has no length limit
			// here. By contrast, IdNo1 is declared with 20 characters and Key with 50.
			pParams[i++] = SqlHelper.createSqlParameter("@DATA_0004",					SqlDbType.NVarChar, -1,	pVO.Data.Equals("") ? null : pVO.Data				);  
			pParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",				SqlDbType.NVarChar, 50,	pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
			// pChangeLog is passed straight to the procedure as a bit.
			pParams[i++] = SqlHelper.createSqlParameter("@CHANGELOG",				    SqlDbType.Bit, pChangeLog													);
			i = SqlHelper.ExecuteNonQuery("proc_T0004_EXTRADATA_save", pParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			updateAfterSave(pVO, (Guid)pParams[0].Value, pChangeUser);
			return true;
		}
		
		
		/// <summary>
		/// Deletes by pVO.Id and sends the acting user and the change-log flag. The id parameter's
		/// value is read back into pVO.Id after the call.
		/// </summary>
		public bool delete(ExtraDataVO pVO, UserVO pChangeUser, bool pChangeLog) 
		{      
			int i = 0;
			SqlParameter[] pParams = new SqlParameter[3];
			pParams[i++] = SqlHelper.createSqlParameter("@ID_0004",					SqlDbType.UniqueIdentifier, pVO.Id);
			pParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",			SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
			pParams[i++] = SqlHelper.createSqlParameter("@CHANGELOG",				SqlDbType.Bit, pChangeLog													);
			SqlHelper.ExecuteNonQuery("proc_T0004_EXTRADATA_delete", pParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			pVO.Id = (Guid)pParams[0].Value;
			return true;
		}
		
		/// <summary>
		/// Writes a record with its stored audit values instead of the current user. The created
		/// and changed dates and users, the flag and the origin all come from pVO.
		/// </summary>
		public bool SyncSave(ExtraDataVO pVO) 
		{      
			int i = 0; 
			SqlParameter[] pParams = new SqlParameter[11];
			pParams[i++]	= SqlHelper.createSqlParameter("@ID_0004",			ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id											);
			pParams[i++]	= SqlHelper.createSqlParameter("@ID_0001_OWNER",    SqlDbType.UniqueIdentifier, pVO.Owner.Id													);
			// Key is limited to 50 characters here, as in save.
			pParams[i++]	= SqlHelper.createSqlParameter("@KEY_0004",			SqlDbType.VarChar, 50, pVO.Key																);
			pParams[i++]	= SqlHelper.createSqlParameter("@IDNO1_0004",		SqlDbType.NVarChar, 20,	pVO.IdNo1.Equals("") ? null : pVO.IdNo1								);
			pParams[i++]	= SqlHelper.createSqlParameter("@DATA_0004",		SqlDbType.NVarChar, -1,	pVO.Data.Equals("") ? null : pVO.Data								);  
			pParams[i++]	= SqlHelper.createSqlParameter("@ADDDATE_0001",     SqlDbType.DateTime, pVO.CreatedDate															);
			pParams[i++]	= SqlHelper.createSqlParameter("@ADDUSER_0001",     SqlDbType.NVarChar, 50, pVO.CreatedUser														);
			pParams[i++]	= SqlHelper.createSqlParameter("@CHANGEDATE_0001",  SqlDbType.DateTime, pVO.ChangedDate															);
			pParams[i++]	= SqlHelper.createSqlParameter("@CHANGEUSER_0001",	SqlDbType.NVarChar, 50, pVO.ChangedUser														);
			pParams[i++]	= SqlHelper.createSqlParameter("@FLAG_0001",        SqlDbType.Char, 1, pVO.Flag																	);
			// The object converts its origin to a single character to fit the one-character
			// parameter.
			pParams[i++]	= SqlHelper.createSqlParameter("@ORIGIN_0001",      SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin)										);
			i = SqlHelper.ExecuteNonQuery("proc_T0004_EXTRADATA_save_sync", pParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			// The procedure's output id replaces pVO.Id. Unlike save, this method does not call
			// updateAfterSave.
			pVO.Id = (Guid) pParams[0].Value;
			return true;
		}

		/// <summary>
		/// Builds a loaded ExtraDataVO from pData, including its base columns, then saves it
		/// through the object overload.
		/// </summary>
		public bool SyncSave(DataRow pData)
		{
			try 
			{
				ExtraDataVO vo = new ExtraDataVO();
				populateVO(vo, pData, true);
				return SyncSave(vo);
			} 
			catch (Exception ex) 
			{
				// Attaches the source row to the exception under the Params key. The bare throw
				// then rethrows the same exception and keeps its stack trace.
				ex.Data.Add("Params", new DataRow[] { pData });
				throw;
			}
		}

	}


}
