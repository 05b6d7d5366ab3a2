using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Data.Sql
{
	/// <summary>
	/// Data access for HPlayoutVO records, built on the proc_T0910_HPLAYOUT stored procedures: it
	/// reads result rows into value objects and sends value objects back as stored procedure
	/// parameters.
	/// </summary>
	public class HPlayoutDO : BaseDO
	{
		/// <summary>
		/// The constructor is private, so instances are obtained only through Instance.
		/// </summary>
		private HPlayoutDO()
		{
		}

		private static HPlayoutDO _instance = null;

		/// <summary>
		/// The single instance is created on the first read of this property and the same object is
		/// returned afterwards.
		/// </summary>
		public static HPlayoutDO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new HPlayoutDO();
				}
				
				return _instance;
			}
		}

		/// <summary>
		/// Skips base fields, so the object ends with IsLoaded false; listAll uses this overload.
		/// </summary>
		public void populateVO(HPlayoutVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		/// <summary>
		/// Walks every column of the row's table and sets the property matching the column name.
		/// Columns holding DBNull leave the property as it was, and unknown column names are
		/// ignored. When populateBaseVO is true, each non-null column is also handed to
		/// populateBaseValueObject before the switch.
		/// </summary>
		public void populateVO(HPlayoutVO vo, DataRow dr, bool populateBaseVO)
		{
			foreach (DataColumn dc in dr.Table.Columns)
			{
				if (!dr[dc].Equals(DBNull.Value))
				{
					if (populateBaseVO)
					{
						populateBaseValueObject(vo, dc, dr);
					}
					switch (dc.ColumnName)
					{
						case "ID_0910":
							// An unboxing cast, so the column must hold a Guid or an
							// InvalidCastException is thrown; the same holds for the bool cast
							// below.
							vo.Id = (Guid)dr[dc];
							break;
						case "NAME_0910":
							vo.Name = dr[dc].ToString();
							break;
						case "DEFINITION_0910":
							vo.LayoutXML = dr[dc].ToString();
							break;
						case "AUTHOR_0910":
							vo.Author = dr[dc].ToString();
							break;
						case "SUBMITTER_0910":
							vo.Submitter = dr[dc].ToString();
							break;
						case "PUBLISHED_0910":
							vo.Published = (bool)dr[dc];
							break;
						case "VALIDFROM_0910":
							// The value is turned into a string and parsed back with
							// DateTime.Parse under the current culture.
							vo.ValidFrom = (dr[dc].Equals(DBNull.Value)) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
							break;
						case "VALIDTO_0910":
							vo.ValidTo = (dr[dc].Equals(DBNull.Value)) ? DateTime.MinValue : DateTime.Parse(dr[dc].ToString());
							break;
						default:
							break;
					}
				}
			}
			// The flag is assigned even when false, so a row read without base fields is marked as
			// not loaded.
			vo.IsLoaded = populateBaseVO;
		}

		/// <summary>
		/// Expects the procedure to return three result sets in a fixed order: user relations, org
		/// unit relations, then person type relations. Returns false only when all three are empty,
		/// and in that case pVO is left untouched.
		/// </summary>
		public bool loadDetail(HPlayoutVO pVO)
		{
			SqlParameter[] lParams = new SqlParameter[1];
            lParams[0] = SqlHelper.createSqlParameter("@ID_0910", SqlDbType.UniqueIdentifier, pVO.Id);
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0910_HPLAYOUT_find_with_detail", lParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			
			if (ds.Tables[0].Rows.Count == 0 && ds.Tables[1].Rows.Count == 0 && ds.Tables[2].Rows.Count == 0)
			{
				return false;
			}

			List<HPUserRelationVO> users = new List<HPUserRelationVO>();
			List<HPOrgUnitRelationVO> orgUnits = new List<HPOrgUnitRelationVO>();
			List<HPPersonTypeRelationVO> userTypes = new List<HPPersonTypeRelationVO>();
			HPUserRelationVO vou;
			HPOrgUnitRelationVO voo;
			HPPersonTypeRelationVO voi;
			
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				vou = new HPUserRelationVO();
				// Each Guid is rebuilt from the column's string form, so the column may hold a
				// uniqueidentifier or a Guid-formatted string.
				vou.Id = new Guid(dr["ID_0912"].ToString());
				// The owner id comes from pVO rather than from the row.
				vou.HPObjectId = pVO.Id;
				vou.UserId = new Guid(dr["ID_0090_USER"].ToString());
				users.Add(vou);
			}

			foreach (DataRow dr in ds.Tables[1].Rows)
			{
				voo = new HPOrgUnitRelationVO();
				voo.Id = new Guid(dr["ID_0913"].ToString());
				voo.HPObjectId = pVO.Id;
				voo.OrgUnitId = new Guid(dr["ID_0100_ORGUNIT"].ToString());
				orgUnits.Add(voo);
			}
			
			foreach (DataRow dr in ds.Tables[2].Rows)
			{
				voi = new HPPersonTypeRelationVO();
				voi.Id = new Guid(dr["ID_0911"].ToString());
				voi.HPObjectId = pVO.Id;
				voi.PersonTypeId = new Guid(dr["ID_0023_BEITYPE"].ToString());
				userTypes.Add(voi);
			}
				
			// The three lists replace any lists already on pVO; nothing is merged.
			pVO.Users = users;
			pVO.OrgUnits = orgUnits;
			pVO.UserTypes = userTypes;

			return true;
		}

		/// <summary>
		/// Rows are read with base fields, so each returned object has IsLoaded true. When there
		/// are no rows the list is empty.
		/// </summary>
		public List<HPlayoutVO> findForUser(UserVO voU)
		{
			List<HPlayoutVO> retVal = new List<HPlayoutVO>();
			SqlParameter[] lParams = new SqlParameter[1];
			lParams[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, voU.Id);
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0910_HPLAYOUT_find_for_user", lParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			
			HPlayoutVO vo;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				vo = new HPlayoutVO();
				populateVO(vo, dr, true);
				retVal.Add(vo);
			}

			return retVal;
		}

		/// <summary>
		/// The id is sent as InputOutput so the procedure can return the stored record's id, which
		/// is read back after execution. The method returns true whenever ExecuteNonQuery returns.
		/// </summary>
		public bool save(HPlayoutVO pVO, UserVO pChangeUser)
		{
			int index = 0;
			SqlParameter[] lParams = new SqlParameter[9];
            lParams[index++] = SqlHelper.createSqlParameter("@ID_0910", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            lParams[index++] = SqlHelper.createSqlParameter("@NAME_0910",SqlDbType.NVarChar, 250, pVO.Name);
			lParams[index++] = SqlHelper.createSqlParameter("@DEFINITION_0910", SqlDbType.Xml, pVO.LayoutXML);
            lParams[index++] = SqlHelper.createSqlParameter("@PUBLISHED_0910", SqlDbType.Bit, pVO.Published);
            lParams[index++] = SqlHelper.createSqlParameter("@AUTHOR_0910", SqlDbType.NVarChar, 150, pVO.Author);
            lParams[index++] = SqlHelper.createSqlParameter("@SUBMITTER_0910", SqlDbType.NVarChar, 150, pVO.Submitter);
            lParams[index++] = SqlHelper.createSqlParameter("@VALIDFROM_0910", SqlDbType.DateTime, getParameterValue(pVO.ValidFrom));
            lParams[index++] = SqlHelper.createSqlParameter("@VALIDTO_0910", SqlDbType.DateTime, getParameterValue(pVO.ValidTo));
            // An empty login name is sent as null instead of an empty string.
            lParams[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("")) ? null : pChangeUser.LoginName);
			index = SqlHelper.ExecuteNonQuery("proc_T0910_HPLAYOUT_save", lParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			// The id is taken from the output parameter, so updateAfterSave sees the id the
			// procedure returned rather than the one originally sent.
			updateAfterSave(pVO, (Guid)lParams[0].Value, pChangeUser);
            return true;
		}

		/// <summary>
		/// Uses the two-argument populateVO, so base fields are not read and each object keeps
		/// IsLoaded false.
		/// </summary>
		public List<HPlayoutVO> listAll()
		{
			List<HPlayoutVO> retVal = new List<HPlayoutVO>();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0910_HPLAYOUT_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			HPlayoutVO vo;
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				vo = new HPlayoutVO();
				populateVO(vo, dr);
				retVal.Add(vo);
			}
			return retVal;
		}

		/// <summary>
		/// Only the first returned row is used. With no rows the method returns false and pVO is
		/// unchanged.
		/// </summary>
		public bool find(HPlayoutVO pVO)
		{
			SqlParameter[] lParams = new SqlParameter[1];
            lParams[0] = SqlHelper.createSqlParameter("@ID_0910", SqlDbType.UniqueIdentifier, pVO.Id);
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0910_HPLAYOUT_find", lParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			
			if (ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}
				
				populateVO(pVO, ds.Tables[0].Rows[0], true);
			return true;
		}

		/// <summary>
		/// Unlike save, the audit fields (add and change date and user, flag and origin) are taken
		/// from pVO and sent as they are, with origin converted to a single character.
		/// </summary>
		public bool SyncSave(HPlayoutVO pVO)
		{
			int index = 0;
			SqlParameter[] lParams = new SqlParameter[14];

            lParams[index++] = SqlHelper.createSqlParameter("@ID_0910", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            lParams[index++] = SqlHelper.createSqlParameter("@NAME_0910",SqlDbType.NVarChar, 250, pVO.Name);
			lParams[index++] = SqlHelper.createSqlParameter("@DEFINITION_0910", SqlDbType.Xml,  pVO.LayoutXML);
            lParams[index++] = SqlHelper.createSqlParameter("@AUTHOR_0910", SqlDbType.NVarChar, 150, pVO.Author);
            lParams[index++] = SqlHelper.createSqlParameter("@SUBMITTER_0910", SqlDbType.NVarChar, 150, pVO.Submitter);
            lParams[index++] = SqlHelper.createSqlParameter("@PUBLISHED_0910", SqlDbType.Bit, pVO.Published);
            lParams[index++] = SqlHelper.createSqlParameter("@VALIDFROM_0910", SqlDbType.DateTime, getParameterValue(pVO.ValidFrom));
            lParams[index++] = SqlHelper.createSqlParameter("@VALIDTO_0910", SqlDbType.DateTime, getParameterValue(pVO.ValidTo));
            lParams[index++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            lParams[index++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            lParams[index++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            lParams[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            lParams[index++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            lParams[index++] = SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));

			SqlHelper.ExecuteNonQuery("proc_T0910_HPLAYOUT_save_sync", lParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			// The returned id is written straight into pVO; updateAfterSave is not called here.
			pVO.Id = (Guid)lParams[0].Value;
			return true;
		}
	}
}
