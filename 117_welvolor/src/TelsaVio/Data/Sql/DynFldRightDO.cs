/*
 * Maps rows for DynFldRightVO objects to and from SQL Server stored procedures called through
 * SqlHelper. save, list, listWithGroupsAndOrgUnits and delete each build a SqlParameter array, run
 * one procedure and, for reads, turn every returned row into a value object through populateVO or
 * populateWithChildObjects. Both populate methods walk the row's columns by name, skip DBNull
 * values and ignore unknown columns, so the row's shape decides which properties get filled. One
 * shared instance is available through Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;

namespace TelsaVio.Data.Sql
{
	public class DynFldRightDO : BaseDO	
	{	
		/// <summary>
		/// Holds the shared instance and stays null until Instance is first read.
		/// </summary>
		private static DynFldRightDO _instance = null;

		public static DynFldRightDO Instance 
		{
			get
			{
				// The instance is created on first access and reused afterwards, but the public
				// constructor still lets callers make separate instances.
				if (_instance == null) 
				{
					_instance = new DynFldRightDO();
				}
				return _instance;
			}
		}
 
		public DynFldRightDO()
        {
        }

		public void populateVO(DynFldRightVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		/// <summary>
		/// Fills vo from one row. When populateBaseVO is true, the base fields are filled first and
		/// every non-null column also goes through populateBaseValueObject. The group is never read
		/// here, so callers set it themselves, as list does.
		/// </summary>
		public void populateVO(DynFldRightVO vo, DataRow dr, bool populateBaseVO)
		{
			if (populateBaseVO)
				this.populateBaseVO(vo, dr); 

			foreach(DataColumn column in dr.Table.Columns)
			{
				// Null columns are skipped, so the matching property keeps whatever value vo
				// already had.
				if (dr[column] != System.DBNull.Value)
				{
 					if (populateBaseVO)
						populateBaseValueObject(vo, column, dr); 

					switch(column.ColumnName)
		            {
						case "ID_0066"        : vo.Id = (Guid)dr[column];                                    break;
						case "ID_0001_BE"     : vo.OrgUnit = new OrgUnitVO((Guid)dr[column]);                break;
						case "RIGHT_0066"     : vo.Right = new RightVO((int)dr[column]);                     break;
		            }
				}
			}
			// IsLoaded becomes true only for full loads that include base fields, so objects built
			// by list stay marked as not loaded.
			vo.IsLoaded = populateBaseVO;
		}

		
		/// <summary>
		/// Reads the same three columns as populateVO, plus joined group and org unit columns that
		/// go into the child objects.
		/// </summary>
		public void populateWithChildObjects(DynFldRightVO vo, DataRow dr, bool populateBaseVO)
		{
			if (populateBaseVO)
				this.populateBaseVO(vo, dr); 

			foreach(DataColumn column in dr.Table.Columns)
			{
				if (dr[column] != System.DBNull.Value)
				{
 					if (populateBaseVO)
						populateBaseValueObject(vo, column, dr); 

					switch(column.ColumnName)
		            {
						case "ID_0066"                : vo.Id = (Guid)dr[column];                                       break;
						// This case creates vo.OrgUnit, which the NAME_0100 case later fills in.
						// ID_0001_BE must therefore come before NAME_0100 in the row's column
						// order.
						case "ID_0001_BE"             : vo.OrgUnit = new OrgUnitVO((Guid)dr[column]);                   break;
						case "RIGHT_0066"             : vo.Right = new RightVO((int)dr[column]);                        break;
						// For DYNFLDGROUP
						case "ID_0001_DFOBJECT"       : vo.Group = new DynFldGroupVO((Guid)dr[column]);                 break;
						// Writes into vo.Group, which only the ID_0001_DFOBJECT case creates here.
						// That column must come earlier in column order than NAME_0060 and
						// ID_0060_PARENT.
						case "NAME_0060"              : vo.Group.Caption = dr[column].ToString();                       break;
						case "ID_0060_PARENT"         : vo.Group.ParentGroup = new DynFldGroupVO((Guid)dr[column]);     break;

						// For ORGUNIT
						case "NAME_0100"              : vo.OrgUnit.OrgUnitName = dr[column].ToString();                 break;
		            }
				}
			}
			vo.IsLoaded = populateBaseVO;
		}
		
		
		public bool save(DynFldRightVO pVO, UserVO pChangeUser) 
		{      
			int i = 0;
			SqlParameter[] pParams = new SqlParameter[7];
			// The id goes in as null and comes back as the procedure's output, which is copied
			// into pVO.Id after the call.
			pParams[i++] = SqlHelper.createSqlParameter("@ID_0066",					    ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, null					);
			pParams[i++] = SqlHelper.createSqlParameter("@ID_0001_BE",					SqlDbType.UniqueIdentifier, pVO.OrgUnit.Id															);
			// ID_0002_BE and ID_0002_DFOBJECT are sent as fixed values on every save and are not
			// taken from pVO.
			pParams[i++] = SqlHelper.createSqlParameter("@ID_0002_BE",					SqlDbType.Int, 100                          );
			pParams[i++] = SqlHelper.createSqlParameter("@ID_0001_DFOBJECT",			SqlDbType.UniqueIdentifier, pVO.Group.Id															);
			pParams[i++] = SqlHelper.createSqlParameter("@ID_0002_DFOBJECT",			SqlDbType.Int, 60															);
			pParams[i++] = SqlHelper.createSqlParameter("@RIGHT_0066",					SqlDbType.Int, pVO.Right.Value													);
			// An empty login name is sent as SQL NULL rather than as an empty string.
			pParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",				SqlDbType.NVarChar, 50,	pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
			i = SqlHelper.ExecuteNonQuery("proc_T0066_DFRIGHT_save", pParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			pVO.Id = (Guid)pParams[0].Value;
			// Returns true on every path that reaches this point.
			return true;
		}

		
		/// <summary>
		/// Returns the rights for one group as an untyped ArrayList of DynFldRightVO, and an empty
		/// result gives an empty list.
		/// </summary>
		public ArrayList list(DynFldGroupVO pGroupVO)
		{
			ArrayList DynFldRightVOList = new ArrayList();
			SqlParameter[] pParams = new SqlParameter[1];
			pParams[0] = SqlHelper.createSqlParameter("@ID_0001_DFOBJECT",			SqlDbType.UniqueIdentifier, pGroupVO.Id);
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0066_DFRIGHT_list_for_DFOBJECT", pParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				DynFldRightVO vo = new DynFldRightVO();			
				// Set before populateVO because populateVO has no case for a group column. As a
				// result, every item shares the caller's pGroupVO instance.
				vo.Group = pGroupVO;
				populateVO(vo, dr);
				DynFldRightVOList.Add(vo);  
			}
			return (DynFldRightVOList);
		}

		/// <summary>
		/// Passes pBU through BaseDO.getParameterValue instead of reading its Id directly. Each
		/// item is built with populateWithChildObjects, so group and org unit names come from the
		/// joined columns, without base fields.
		/// </summary>
		public List<DynFldRightVO> listWithGroupsAndOrgUnits(OrgUnitVO pBU)
		{
			List<DynFldRightVO> DynFldRightVOList = new List<DynFldRightVO>();
			SqlParameter[] pParams = new SqlParameter[1];
			pParams[0] = SqlHelper.createSqlParameter("@ID_0100_BU", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pBU));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0066_DFRIGHT_list_with_group_and_orgUnit", pParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				DynFldRightVO vo = new DynFldRightVO();
				populateWithChildObjects(vo, dr, false);
				DynFldRightVOList.Add(vo);
			}
			return (DynFldRightVOList);
		}

		
		/// <summary>
		/// Deletes by pVO.Id only, so no other property of pVO is sent. Returns true whenever the
		/// call completes.
		/// </summary>
		public bool delete(DynFldRightVO pVO, UserVO pChangeUser) 
		{      
			int i = 0;
			SqlParameter[] pParams = new SqlParameter[2];
			pParams[i++] = SqlHelper.createSqlParameter("@ID_0066",					    SqlDbType.UniqueIdentifier, pVO.Id													);
			pParams[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",				SqlDbType.NVarChar, 50,	pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
			i = SqlHelper.ExecuteNonQuery("proc_T0066_DFRIGHT_delete", pParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			return true;
		}


	}

}
