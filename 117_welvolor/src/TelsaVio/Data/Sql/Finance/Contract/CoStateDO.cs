/*
 * Maps contract state records between the database and CoStateVO objects through stored
 * procedures. Reads run a procedure and hand each returned row to populateVO, which copies only
 * recognized non-null columns and marks the object loaded when base fields were copied too. Writes
 * build parameter arrays in a fixed order, run a save procedure, and read the identifier back from
 * the first parameter, which is declared input-output. The DataRow overload of SyncSave fills a
 * fresh object from the row, then delegates to the object overload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Data.Sql.Finance.Contract
{
	public class CoStateDO : BaseDO
	{
		/// <summary>
		/// Created on first access by Instance; the public constructor still allows separate
		/// instances.
		/// </summary>
		private static CoStateDO _instance = null;

		public static CoStateDO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CoStateDO();
				}

				return _instance;
			}
		}

		#region Constructors

		public CoStateDO()
		{
		}		        
		#endregion

		#region populateVO methods

		public void populateVO(CoStateVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}
		/// <summary>
		/// Walks every column of the row's table rather than a fixed list, so a missing or DBNull
		/// column leaves that property at whatever value the object already had.
		/// </summary>
		public void populateVO(CoStateVO vo, DataRow dr, bool populateBaseVO)
		{
			DataColumnCollection colls = dr.Table.Columns;
			foreach (DataColumn dc in colls)
			{
				if (dr[dc] != DBNull.Value)
				{
					if (populateBaseVO)
					{
						// Every non-null column is offered to the base mapping before the switch,
						// so columns the switch ignores can still be picked up there.
						populateBaseValueObject(vo, dc, dr);
					}
					switch (dc.ColumnName)
					{
						case "ID_3106":	
							vo.Id = (Guid)dr[dc];
							break;
						case "DATE_3106":	
							vo.Date = dr[dc].Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
							break;
						case "ID_3100_CONTRACT":	
							// Referenced contract and state type are built from their keys alone.
							vo.Contract = new ContractVO((Guid)dr[dc]);
							break;
						case "ID_0023_COSTATETYPE":	
							vo.State = new CoStateTypeVO((Guid)dr[dc]);
							break;
					}
				}
			}
			// IsLoaded follows the flag, not whether any column matched; an all-null row still
			// counts as loaded when populateBaseVO is true.
			vo.IsLoaded = populateBaseVO;
		}

		#endregion

		public List<CoStateVO> listAllContractHistory(ContractVO pContract)
		{
			var ret = new List<CoStateVO>();

			SqlParameter []	parameters = new SqlParameter[1];
			parameters[0] = SqlHelper.createSqlParameter("@ID_3100_CONTRACT",	SqlDbType.UniqueIdentifier,	pContract.Id);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T3106_COSTATE_Contract_History", parameters,	CommandType.StoredProcedure);
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				var vo = new CoStateVO();
				populateVO(vo, dr, true);
				ret.Add(vo);
			}

			// Besides returning the list, replaces the contract's States with it, so callers
			// holding pContract see the history as well.
			pContract.States = ret;
			return ret;
		}

		public bool find(CoStateVO vo)
		{
			SqlParameter []	parameters = new SqlParameter[1];
			parameters[0] = SqlHelper.createSqlParameter("@ID_3106",	SqlDbType.UniqueIdentifier, vo.Id);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T3106_COSTATE_find", parameters,	CommandType.StoredProcedure);
			// When no row is found, vo is left untouched and false is returned.
			if (ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			populateVO(vo, ds.Tables[0].Rows[0], true);
			return true;
		}
		
		public bool save(CoStateVO pVO, UserVO pChangeUser, bool pChangeLog)
		{
		    // Skips the database when the date is unset (DateTime.MinValue) or nothing changed,
		    // and still returns true.
		    if (pVO.Date.Equals(DateTime.MinValue.Date) || !pVO.IsUpdated) {
                return true;        
            }

            // i advances once per parameter, so either Date branch fills slot 3 and the six slots
            // are filled exactly.
            int i = 0;
			SqlParameter [] parameters = new SqlParameter[6];
			parameters[i++] = SqlHelper.createSqlParameter("@ID_3106", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
			parameters[i++] = SqlHelper.createSqlParameter("@ID_3100_CONTRACT",	SqlDbType.UniqueIdentifier,	(pVO.Contract == null ? null : pVO.Contract.Id));
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0023_COSTATETYPE",	SqlDbType.UniqueIdentifier,	(pVO.State == null ? null : pVO.State.Id));
			if (pVO.Date != DateTime.MinValue)
			{
				parameters[i++] = SqlHelper.createSqlParameter("@DATE_3106",	SqlDbType.DateTime,	pVO.Date);
			}
			else
			{
				parameters[i++] = SqlHelper.createSqlParameter("@DATE_3106",	SqlDbType.DateTime,	null);
			}
			// An empty login name is sent as null instead of an empty string.
			parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",	SqlDbType.NVarChar,50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)	);
			parameters[i++] = SqlHelper.createSqlParameter("@CHANGELOG",	SqlDbType.Bit,	pChangeLog );
			Int32 ret = SqlHelper.ExecuteNonQuery("proc_T3106_COSTATE_save", parameters, CommandType.StoredProcedure);
			// Copies back whatever identifier the procedure left in the input-output parameter, so
			// the caller's object carries the stored key.
			pVO.Id = (Guid)parameters[0].Value;
			return true;
		}
		/// <summary>
		/// Unlike save, writes unconditionally and sends the object's own audit dates, users and
		/// flag rather than a caller-supplied change user.
		/// </summary>
		public bool SyncSave(CoStateVO pVO)
		{
			int i = 0;
			SqlParameter [] parameters = new SqlParameter[9];
			parameters[i++] = SqlHelper.createSqlParameter("@ID_3106", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
			parameters[i++] = SqlHelper.createSqlParameter("@ID_3100_CONTRACT",	SqlDbType.UniqueIdentifier,	(pVO.Contract == null ? null : pVO.Contract.Id));
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0023_COSTATETYPE",	SqlDbType.UniqueIdentifier,	(pVO.State == null ? null : pVO.State.Id));
			if (pVO.Date != DateTime.MinValue)
			{
				parameters[i++] = SqlHelper.createSqlParameter("@DATE_3106",	SqlDbType.DateTime,	pVO.Date);
			}
			else
			{
				parameters[i++] = SqlHelper.createSqlParameter("@DATE_3106",	SqlDbType.DateTime,	null);
			}
			parameters[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001",	SqlDbType.DateTime,	pVO.CreatedDate);
			parameters[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001",	SqlDbType.NVarChar,50, pVO.CreatedUser );
			parameters[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001",	SqlDbType.DateTime,	pVO.ChangedDate);
			parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",	SqlDbType.NVarChar,50, pVO.ChangedUser);
			parameters[i++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
			SqlHelper.ExecuteNonQuery("proc_T3106_COSTATE_save_sync", parameters, CommandType.StoredProcedure);
			pVO.Id = (Guid)parameters[0].Value;
			return true;
		}

		public bool SyncSave(DataRow pData)
		{
			try
			{
				var vo = new CoStateVO();
				populateVO(vo, pData, true);
				return SyncSave(vo);
			}
			catch (Exception e)
			{
				// Attaches the source row to the exception under Params, then rethrows with the
				// original stack trace so handlers can see which row failed.
				e.Data.Add("Params", new []{ pData });
				throw;
			}
		}
	}
}
