/*
 * Reads, writes, deletes and lists pharmacy chain rows through stored procedures, converting
 * between DataRow results and PharmacyChainVO. All reads go through populateVO, and find and
 * listAll ask it to include base fields. save and SyncSave send the Id as an input-output
 * parameter and copy the returned value back into the VO. SyncSave takes its audit fields from the
 * VO rather than from a change user.
 */
using System;
using System.Collections;
using System.Data;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Data.Sql;





namespace TelsaVio.Data.Sql
{
	public class PharmacyChainDO : BaseDO
	{
		private static PharmacyChainDO _instance;
		/// <summary>
		/// Created on first access and reused afterwards; the constructor is public, so callers can
		/// still make separate instances.
		/// </summary>
		public static PharmacyChainDO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PharmacyChainDO();
				}

				return _instance;
			}

		}






		public PharmacyChainDO()
        {
        }

		#region User Defined Methods

		public void populateVO(PharmacyChainVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		/// <summary>
		/// Walks every column of the row's table, so extra columns are harmless: unknown names fall
		/// through the switch, and DBNull columns are skipped entirely, leaving the VO's existing
		/// property values unchanged.
		/// </summary>
		public void populateVO(PharmacyChainVO vo, DataRow dr, bool populateBaseVO)
		{
			foreach (DataColumn drCol in dr.Table.Columns)
			{
				if (dr[drCol] != System.DBNull.Value)
				{
					if (populateBaseVO) populateBaseValueObject(vo, drCol, dr);

					switch (drCol.ColumnName)
					{
						case "ID_0605":
							vo.Id = (Guid)dr[drCol];
							break;
						case "NAME_0605":
							vo.ChainName = dr[drCol].ToString();
							break;
						case "CODE_0605":
							vo.Code = Convert.ToInt32(dr[drCol]);
							break;
					};
				}
			}

			// IsLoaded mirrors the flag, not whether any column matched, so the two-argument
			// overload always leaves it false.
			vo.IsLoaded = populateBaseVO;
		}

		public bool find(PharmacyChainVO vo)
		{
			SqlParameter[] parameters = new SqlParameter[]{
    		        	SqlHelper.createSqlParameter("@ID_0605", SqlDbType.UniqueIdentifier, vo.Id)};

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0605_PHARMCHAIN_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			// An empty result returns false and leaves the VO untouched; if several rows come
			// back, only the first is used.
			if (ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}

			populateVO(vo, ds.Tables[0].Rows[0], true);
			
			return true;
		}

		public bool save(PharmacyChainVO pVO, UserVO pChangeUser)
		{



            int i = 0;
            SqlParameter[] parameters = new SqlParameter[						
				   4						
				];

				// InputOutput lets the procedure return an Id value, which is read back from
				// parameters[0] after execution.
				parameters[i++] = SqlHelper.createSqlParameter("@ID_0605",ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
								parameters[i++] = SqlHelper.createSqlParameter("@NAME_0605",SqlDbType.NVarChar, 100, pVO.ChainName);
								parameters[i++] = SqlHelper.createSqlParameter("@CODE_0605",SqlDbType.Int,  pVO.Code);
								// An empty login name is sent as SQL null rather than an empty
								// string.
								parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,((pChangeUser.LoginName.Equals(""))? null : pChangeUser.LoginName));
            // The row count returned into i is not checked, so the method returns true whenever no
            // exception is thrown.
            i = SqlHelper.ExecuteNonQuery("proc_T0605_PHARMCHAIN_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			pVO.Id = (Guid)parameters[0].Value;

   

			return true;
		}

		public bool SyncSave(PharmacyChainVO pVO)
		{
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[						
				   9						
				];
				parameters[i++] = SqlHelper.createSqlParameter("@ID_0605",ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
								parameters[i++] = SqlHelper.createSqlParameter("@NAME_0605",SqlDbType.NVarChar, 100, pVO.ChainName);
								parameters[i++] = SqlHelper.createSqlParameter("@CODE_0605",SqlDbType.Int,  pVO.Code);
				// Audit dates, users, flag and origin come from the VO itself, so a synced record
				// keeps the values it arrived with.
				parameters[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
				parameters[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar,	50, pVO.CreatedUser);
				parameters[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
				parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar,	50, pVO.ChangedUser);
				parameters[i++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
				parameters[i++] = SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));
            i = SqlHelper.ExecuteNonQuery("proc_T0605_PHARMCHAIN_save_sync", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			pVO.Id = (Guid)parameters[0].Value;

   

			return true;
		}

		public bool SyncSave(DataRow pData)
		{
    		try
    		{

    			PharmacyChainVO vo = new PharmacyChainVO();
                populateVO(vo, pData, true);

                return SyncSave(vo);
    		}
    		catch (Exception dalEX)
    		{
    			// The failing row is attached under the "Params" key of the exception's Data, and
    			// the bare throw rethrows it with its original stack trace.
    			dalEX.Data.Add("Params", new DataRow[]{pData});
    			throw;
    		}
		}

		public bool delete(PharmacyChainVO pVO, UserVO pChangeUser)
		{
           int i = 0;
            SqlParameter[] parameters = new SqlParameter[						
				   2						
				];
				parameters[i++] = SqlHelper.createSqlParameter("@ID_0605", SqlDbType.UniqueIdentifier, pVO.Id);
				parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,((pChangeUser.LoginName.Equals(""))? null : pChangeUser.LoginName));
            i = SqlHelper.ExecuteNonQuery("proc_T0605_PHARMCHAIN_delete", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			

			return true;
		}



		public ArrayList listAll()
		{
			ArrayList resultList = new ArrayList();
			foreach(DataRow dr in SqlHelper.ExecuteDataset("proc_T0605_PHARMCHAIN_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT).Tables[0].Rows)
			{
				PharmacyChainVO vo = new PharmacyChainVO();
				populateVO(vo, dr, true);
				resultList.Add(vo);
			}
			return resultList;
		}


		#endregion
	}
}
