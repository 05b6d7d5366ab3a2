/*
 * Maps organisational units and their assignments between stored procedures and value objects.
 * Each public query builds SqlHelper parameters, runs one procedure, reads only the first result
 * table and turns each row into a VO through a populate method. The populate methods read columns
 * by name and are shared across result shapes, so one row can fill an org unit, its assignment,
 * the linked person and user, and tree links at once. Type keys in rows are turned into
 * OrgUnitType values by a private mapper, and the reverse mapper builds the key for filtered
 * queries. A single shared instance is reached through Instance.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Data.Sql
{
	public class OrgUnitDO : BaseDO
	{
		#region Singleton implementation

		/// <summary>
		/// Created on first access to Instance and reused for every later call.
		/// </summary>
		private static OrgUnitDO _instance;

		public static OrgUnitDO Instance
		{
			get
			{
				if( _instance == null )
				{
					_instance = new OrgUnitDO();
				}

				return _instance;
			}
		}		
		/// <summary>
		/// Private so that Instance is the only way to obtain an object.
		/// </summary>
		private OrgUnitDO()
		{
		}

		#endregion
		
		///<summary>
		///Mapt einen Key un die Enum für Unit-Typ
		///</summary>
		///<param name="pTypeKey">der Key</param>
		///<returns>die Enum</returns>
		private OrgUnitVO.OrgUnitType mapOrgUnitTypeKey(string pTypeKey)
		{
			// Matching ignores case, so "line" and "Line" both give Line; any other key, including
			// an empty string, gives NotSpecified.
			switch (pTypeKey.ToUpper())
			{
				case "ORGANIZATION": return OrgUnitVO.OrgUnitType.Organization;
				case "ORGMAIN": return OrgUnitVO.OrgUnitType.MainTarget;
				case "LINE": return OrgUnitVO.OrgUnitType.Line;
				case "AREA": return OrgUnitVO.OrgUnitType.Area;
				default: return OrgUnitVO.OrgUnitType.NotSpecified;
			}
		}
		///<summary>
		///Mapt eine Enum für Unit-Typ einen Key
		///</summary>
		///<param name="pTypeEnum">die Enum</param>
		///<returns>der Key</returns>
		private string mapOrgUnitTypeEnum(OrgUnitVO.OrgUnitType pTypeEnum)
		{
			// Inverse of mapOrgUnitTypeKey for the four named types; every other value, including
			// All and NotSpecified, is sent as "OTHER".
			switch (pTypeEnum)
			{
				case OrgUnitVO.OrgUnitType.Organization: return "ORGANIZATION";
				case OrgUnitVO.OrgUnitType.MainTarget: return "ORGMAIN";
				case OrgUnitVO.OrgUnitType.Line: return "LINE";
				case OrgUnitVO.OrgUnitType.Area: return "AREA";
				default: return "OTHER";
			}
		}

		public void populateVO(OrgUnitVO vo, System.Data.DataRow dr) 
		{
			// Validity fields are read by the base class using the "0100" column suffix before the
			// per-column switch runs.
			populateValidity(vo, dr, "0100");

			// Only columns present in the row are assigned and the rest of the VO is left as it
			// was, which lets this method fill org units from procedures that return different
			// column sets. A DBNull name or IdNo column becomes an empty string through ToString.
			foreach (DataColumn column in dr.Table.Columns) 
			{
				switch (column.ColumnName) 
				{
					case "ID_0100":
						vo.Id = (Guid)dr[column];
						break;
					case "NAME_0100":
						vo.OrgUnitName = dr[column].ToString();
						break;
					case "IDNO1_0100":
						vo.IdNo1 = dr[column].ToString();
						break;
					case "IDNO2_0100":
						vo.IdNo2 = dr[column].ToString();
						break;
					case "IDNO3_0100":
						vo.IdNo3 = dr[column].ToString();
						break;
					case "KEY_0101":
					// Either column name carries the type key; if a row has both, the one later in
					// column order wins.
					case "KEY_0101_ORGUNITTYPE":
						vo.Type = this.mapOrgUnitTypeKey(dr[column].ToString());
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Liefert alle OrgUnits, optional nur die eines Typs.
		/// </summary>
		/// <returns>Alle OrgUnits</returns>
		/// 
		public List<OrgUnitVO> List(OrgUnitVO.OrgUnitType pOrgUnitType = OrgUnitVO.OrgUnitType.All)
		{
			List<OrgUnitVO> result = new List<OrgUnitVO>();

			DataSet ds;
			// All means no filter; any other value is turned into its key, so NotSpecified is sent
			// as "OTHER".
			if (pOrgUnitType != OrgUnitVO.OrgUnitType.All)
			{
				var param = SqlHelper.createSqlParameter("@KEY_0101", SqlDbType.NVarChar, 20, mapOrgUnitTypeEnum(pOrgUnitType));
				ds = SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_list_by_TYPE", new Microsoft.Data.SqlClient.SqlParameter[] { param });
			}
			else
			{
				ds = SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_list");
			}

			// Only the first result table is read, one new OrgUnitVO per row, in the order the
			// procedure returns them.
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				OrgUnitVO orgUnitVO = new OrgUnitVO();
				this.populateVO(orgUnitVO, dr);

				result.Add(orgUnitVO);
			}

			return result;
		}


		/// <summary>
		/// Same row mapping as List, but from the procedure variant that also returns deactivated
		/// units.
		/// </summary>
		public List<OrgUnitVO> ListWithDeactivated()
		{
			List<OrgUnitVO> result = new List<OrgUnitVO>();

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_list_with_Deactivated");

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				OrgUnitVO orgUnitVO = new OrgUnitVO();
				this.populateVO(orgUnitVO, dr);

				result.Add(orgUnitVO);
			}

			return result;
		}

		/// <summary>
		/// Each row carries the assignment, org unit, user, person and person type columns together
		/// and is mapped by populateBEOrgUnitUserVO.
		/// </summary>
		public List<BEOrgUnitUserVO> listUsersWithOrgUnits()
		{
			List<BEOrgUnitUserVO> result = new List<BEOrgUnitUserVO>();

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0103_BEORGUNIT_list_with_users");

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				BEOrgUnitUserVO beOrgUnitUserVO = new BEOrgUnitUserVO();
				this.populateBEOrgUnitUserVO(beOrgUnitUserVO, dr);

				result.Add(beOrgUnitUserVO);
			}

			return result;
		}

		/// <summary>
		/// Same mapping as listUsersWithOrgUnits, limited to the given user id.
		/// </summary>
		public List<BEOrgUnitUserVO> listOrgUnitsForUserWithHistory(Guid userId)
		{
			List<BEOrgUnitUserVO> result = new List<BEOrgUnitUserVO>();

			var param = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, userId);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0103_BEORGUNIT_list_for_user_with_history", new Microsoft.Data.SqlClient.SqlParameter[] { param });

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				BEOrgUnitUserVO beOrgUnitUserVO = new BEOrgUnitUserVO();
				this.populateBEOrgUnitUserVO(beOrgUnitUserVO, dr);

				result.Add(beOrgUnitUserVO);
			}

			return result;
		}

		/// <summary>
		/// Only the Id of pRelatedItemVO is used, both as the query key and for the Person set on
		/// every result.
		/// </summary>
		public List<BEOrgUnitVO> getListForRelatedItem(IValueObject pRelatedItemVO)
		{
			List<BEOrgUnitVO> result = new List<BEOrgUnitVO>();

			var param = SqlHelper.createSqlParameter("@ID_0001_BE", SqlDbType.UniqueIdentifier, pRelatedItemVO.Id);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0103_BEORGUNIT_list_by_BE", new Microsoft.Data.SqlClient.SqlParameter[] { param });

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				BEOrgUnitVO beOrgUnitVO = new BEOrgUnitVO();
				this.populateBEOrgUnitVO(beOrgUnitVO, dr);
				// Replaces any Person built from an ID_0001_BE column with one that carries only
				// the related item's id.
				beOrgUnitVO.Person = new PersonVO(pRelatedItemVO.Id);

				result.Add(beOrgUnitVO);
			}

			return result;
		}

		/// <summary>
		/// ID_0020_RELTYPE must hold a Guid or the cast fails; a null from getColumnValue for the
		/// hide flag gives false.
		/// </summary>
		public void populateBEOrgUnitVO(BEOrgUnitVO vo, System.Data.DataRow dr)
		{
			populateId(vo, dr, "ID_0103");
			populateValidity(vo, dr, "0103");
			vo.RelType = new RelTypeVO((Guid)getColumnValue(dr, "ID_0020_RELTYPE"));
			vo.HideInWinClientOrgStructure = (bool?)getColumnValue(dr, "HIDE_IN_WIN_ORGSTRUCT_0103") ?? false;
			// A fresh OrgUnitVO is always assigned first so populateVO below has a target even
			// when ID_0100_ORGUNIT is absent.
			vo.OrgUnit = new OrgUnitVO();
			if (dr.Table.Columns.Contains("ID_0100_ORGUNIT"))
			{
				vo.OrgUnit = new OrgUnitVO((Guid)getColumnValue(dr, "ID_0100_ORGUNIT"));
			}
			if (dr.Table.Columns.Contains("ID_0001_BE"))
			{
				vo.Person = new PersonVO((Guid)getColumnValue(dr, "ID_0001_BE"));
			}
			// Runs after the id from ID_0100_ORGUNIT is set, so an ID_0100 column in the same row
			// overwrites that id.
			populateVO(vo.OrgUnit, dr);
		}

		public void populateBEOrgUnitUserVO(BEOrgUnitUserVO vo, System.Data.DataRow dr)
		{
			// The row indexer requires ID_0103 and ID_0100 to exist as columns; the checks only
			// skip DBNull values, while the VALIDFROM and VALIDTO columns may also be missing.
			if (dr["ID_0103"] != null && dr["ID_0103"] != System.DBNull.Value) { populateId(vo, dr, "ID_0103"); }
			if (dr["ID_0100"] != null && dr["ID_0100"] != System.DBNull.Value) { vo.OrgUnit = new OrgUnitVO(); this.populateVO(vo.OrgUnit, dr); }
			// Dates go through a string round trip with DateTime.Parse, so parsing uses the
			// current culture.
			if (dr.Table.Columns.Contains("VALIDFROM_0001") && dr["VALIDFROM_0001"] != null && dr["VALIDFROM_0001"] != System.DBNull.Value) vo.ValidFrom = DateTime.Parse(dr["VALIDFROM_0001"].ToString());
			if (dr.Table.Columns.Contains("VALIDTO_0001") && dr["VALIDTO_0001"] != null && dr["VALIDTO_0001"] != System.DBNull.Value) vo.ValidTo = DateTime.Parse(dr["VALIDTO_0001"].ToString());
			// The order matters: the user is filled first, then its Person and the person's Type
			// are created only if the preceding populate call left them null, and each is filled
			// from the same row.
			vo.User = new UserVO();
			UserDO.Instance.populateVO(vo.User, dr, false);
			if (vo.User.Person == null) vo.User.Person = new PersonVO();
			PersonDO.Instance.populateVO(vo.User.Person, dr, false);
			if (vo.User.Person.Type == null) vo.User.Person.Type = new PersonTypeVO();
			TypeDO.Instance.populateVO(vo.User.Person.Type, dr);
		}

		/// <summary>
		/// Returns an untyped ArrayList holding OrgUnitVO items; pShowInactive is passed to the
		/// procedure as a bit.
		/// </summary>
		public ArrayList getChildOrgUnits(Guid pParentOrgUnitId, bool pShowInactive) 
		{
			ArrayList list = new ArrayList();

			var param1 = SqlHelper.createSqlParameter("@ID_0100_PARENT", SqlDbType.UniqueIdentifier, pParentOrgUnitId);
			var param2 = SqlHelper.createSqlParameter("@SHOW_INACTIVE", SqlDbType.Bit, pShowInactive);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_list_by_PARENT", new Microsoft.Data.SqlClient.SqlParameter[] { param1, param2 });

			foreach (DataRow dr in ds.Tables[0].Rows) 
			{
				OrgUnitVO vo = new OrgUnitVO();
				this.populateVO(vo, dr);
				list.Add(vo);
			}

			return list;
		}

		public ArrayList getRelatedItems(Guid pOrgUnitId, bool pShowInactive)
		{
			ArrayList list = new ArrayList();
		
			var param1 = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, pOrgUnitId);
			var param2 = SqlHelper.createSqlParameter("@SHOW_INACTIVE", SqlDbType.Bit, pShowInactive);
			
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0103_BEORGUNIT_list_by_ORGUNIT", new Microsoft.Data.SqlClient.SqlParameter[] { param1, param2 });

			
			foreach (DataRow dr in ds.Tables[0].Rows) 
			{
				// Rows whose KEY_0002 is not exactly "PERSON" are skipped; the comparison is
				// case-sensitive.
				if(dr["KEY_0002"].ToString().Equals("PERSON"))
				{
					PersonVO vo = new PersonVO((Guid)dr["ID_0001_BE"]);
					// Each person is reloaded by a separate query and added only when that lookup
					// returns true, so rows whose person is not found drop out.
					if(pShowInactive)
					{
						if(PersonDO.Instance.findDeactivated(vo))
							list.Add(vo);
					}
					else
					{
						if(PersonDO.Instance.find(vo))
							list.Add(vo);
					}
				}
			}
	
			return list;
		}

		public List<BEOrgUnitVO> getRelatedItemsList(Guid pOrgUnitId, bool pShowInactive)
		{
			List<BEOrgUnitVO> list = new List<BEOrgUnitVO>();
		
			var param1 = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, pOrgUnitId);
			var param2 = SqlHelper.createSqlParameter("@SHOW_INACTIVE", SqlDbType.Bit, pShowInactive);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0103_BEORGUNIT_list_by_ORGUNIT_withDetails", new Microsoft.Data.SqlClient.SqlParameter[] { param1, param2 });

			foreach (DataRow dr in ds.Tables[0].Rows) 
			{
				BEOrgUnitVO beOrgUnitVO = new BEOrgUnitVO();
				// populateBEOrgUnitVO already sets OrgUnit and Person, but both are replaced below
				// by fully populated instances built from the same row.
				this.populateBEOrgUnitVO(beOrgUnitVO, dr);

				var person = new PersonVO();
				PersonDO.Instance.populateVO(person, dr, true);
				var orgUnitVO = new OrgUnitVO();
				OrgUnitDO.Instance.populateVO(orgUnitVO, dr);

				beOrgUnitVO.OrgUnit = orgUnitVO;
				beOrgUnitVO.Person = person;
				
				list.Add(beOrgUnitVO);
			}
	
			return list;
		}

		/// <summary>
		/// Returns OrgUnitVO items in an ArrayList, one per row matched for the user id.
		/// </summary>
		public ArrayList getBUbyUser(Guid userId)
		{
			var list = new ArrayList();

			var param = SqlHelper.createSqlParameter("@ID_0090", System.Data.SqlDbType.UniqueIdentifier, userId);
			var ds = SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_findBU_by_user", new Microsoft.Data.SqlClient.SqlParameter[] { param });

			foreach (DataRow dr in ds.Tables[0].Rows) 
			{
				OrgUnitVO vo = new OrgUnitVO();
				this.populateVO(vo, dr);
				list.Add(vo);
			}

			return list;
		}


		/// <summary>
		/// Only the first row is used; with no rows the result is null.
		/// </summary>
		public OrgUnitVO findLineForUserAndDate(Guid userId, DateTime date)
		{
			var parameters = new Microsoft.Data.SqlClient.SqlParameter[2];
			parameters[0] = SqlHelper.createSqlParameter("@ID_0090", SqlDbType.UniqueIdentifier, userId);
			parameters[1] = SqlHelper.createSqlParameter("@date", SqlDbType.DateTime, date);
			var ds = SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_find_by_user_and_date", parameters);

			if (ds.Tables[0].Rows.Count == 0) return null;
			var orgUnitVO = new OrgUnitVO();
			this.populateVO(orgUnitVO, ds.Tables[0].Rows[0]);

			// A Line is returned as read and any type other than Line or Area is returned
			// unchanged.
			if (orgUnitVO.Type == OrgUnitVO.OrgUnitType.Line) return orgUnitVO;
			if (orgUnitVO.Type == OrgUnitVO.OrgUnitType.Area)
			{
				// For an Area the same VO is reused: its Id becomes the parent id and find reloads
				// it, so an Area with parent P comes back as P. The parent's type is not checked,
				// and if find returns false the VO keeps P's id with the Area's other fields. The
				// is Guid test also rejects DBNull.
				var parent = ds.Tables[0].Rows[0]["ID_0100_PARENT"];
				if (parent != null && parent is Guid)
				{
					orgUnitVO.Id = (Guid)parent;
					this.find(orgUnitVO);
				}
			}
			return orgUnitVO;
		}


		/// <summary>
		/// vo.Id is the lookup key and the same VO receives the row; when nothing is found the
		/// method returns false and vo is left unchanged.
		/// </summary>
		public bool find(OrgUnitVO vo) 
		{
			var parameter = SqlHelper.createSqlParameter("@ID_0100", System.Data.SqlDbType.UniqueIdentifier, vo.Id);
			var ds = SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_find", new Microsoft.Data.SqlClient.SqlParameter[] { parameter });

			if (ds.Tables[0].Rows.Count == 0) return false;

			this.populateVO(vo, ds.Tables[0].Rows[0]);
			
			return true;
		}

		/// <summary>
		/// Same contract as find, using the procedure variant that also matches deactivated units.
		/// </summary>
		public bool findIncludingDeactivated(OrgUnitVO vo)
		{
			var parameter = SqlHelper.createSqlParameter("@ID_0100", System.Data.SqlDbType.UniqueIdentifier, vo.Id);
			var ds = SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_find_including_deactivated", new Microsoft.Data.SqlClient.SqlParameter[] { parameter });

			if (ds.Tables[0].Rows.Count == 0) return false;

			this.populateVO(vo, ds.Tables[0].Rows[0]);

			return true;
		}

		public ArrayList getLastBUbyUser(Guid userId)
		{
			var list = new ArrayList();

			var param = SqlHelper.createSqlParameter("@ID_0090", System.Data.SqlDbType.UniqueIdentifier, userId);
			var ds = SqlHelper.ExecuteDataset("proc_T0103_BEORGUNIT_last_by_BE", new Microsoft.Data.SqlClient.SqlParameter[] { param });
		
			foreach (DataRow dr in ds.Tables[0].Rows) 
			{
				OrgUnitVO vo = new OrgUnitVO();
				this.populateVO(vo, dr);
				list.Add(vo);
			}

			return list;
		}

		/// <summary>
		/// Returns the raw DataSet without mapping, leaving row handling to the caller.
		/// </summary>
		public DataSet getOrgUnitTreeWithDeactivated()
		{
			var ds = SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_list_with_Parent_with_Deactivated");
			return ds;
		}

		/// <summary>
		/// Each row yields one parent-child link mapped by populateOrgUnitTreeVO.
		/// </summary>
		public List<OrgUnitTreeVO> GetOrgUnitTreeList()
		{
			List<OrgUnitTreeVO> result = new List<OrgUnitTreeVO>();

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_list_with_Parent");

			foreach (DataRow dr in ds.Tables[0].Rows) 
			{
				OrgUnitTreeVO orgUnitTreeVO = new OrgUnitTreeVO();
				this.populateOrgUnitTreeVO(orgUnitTreeVO, dr);
				result.Add(orgUnitTreeVO);
			}

			return result;
		}

		/// <summary>
		/// Returns null when no link row exists; otherwise only the first row is mapped.
		/// </summary>
		public OrgUnitTreeVO GetOrgUnitTree(Guid pOrgUnitId)
		{
			var param = SqlHelper.createSqlParameter("@ID_0100", SqlDbType.UniqueIdentifier, pOrgUnitId);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0100_ORGUNIT_get_with_Parent", new Microsoft.Data.SqlClient.SqlParameter[] { param });

			if (ds.Tables[0].Rows.Count == 0) return null;

			OrgUnitTreeVO orgUnitTreeVO = new OrgUnitTreeVO();
			this.populateOrgUnitTreeVO(orgUnitTreeVO, ds.Tables[0].Rows[0]);

			return orgUnitTreeVO;
		}

		public void populateOrgUnitTreeVO(OrgUnitTreeVO vo, System.Data.DataRow dr)
		{
			// The child org unit and the link's validity (suffix "0102") come from the same row
			// before the link columns are read.
			vo.Child = new OrgUnitVO();
			populateValidity(vo, dr, "0102");
			this.populateVO(vo.Child, dr);

			foreach (DataColumn column in dr.Table.Columns) 
			{
				// DBNull columns are skipped, so a unit without a parent or root keeps Parent or
				// Root unset.
				if (dr[column] != System.DBNull.Value) 
				{
					switch (column.ColumnName) 
					{
						case "ID_0102":
							vo.Id = (Guid)dr[column];
							break;
						case "ID_0100_PARENT":
							// Parent and Root receive only their Id; call find on them to load the
							// other fields.
							vo.Parent = new OrgUnitVO();
							vo.Parent.Id = (Guid)dr[column];
							break;
						case "ID_0100_ROOT":
							vo.Root = new OrgUnitVO();
							vo.Root.Id = (Guid)dr[column];
							break;
						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// Populates a TargetGroupAssignmentVO with the datarows content
		/// </summary>
		/// <param name="vo">the TargetGroupAssignmentVO</param>
		/// <param name="dr">the DataRow with the information</param>
		private void populateTargetGroupAssignment (TargetGroupAssignmentVO vo, System.Data.DataRow dr)
		{
			// Both nested VOs are created before filling because their populate methods write into
			// existing objects; ID_3804 must hold a Guid.
			vo.OrgUnit = new OrgUnitVO();
			vo.TargetGroup = new DynFldItemVO();
			this.populateVO(vo.OrgUnit, dr);
			DynFldItemDO.Instance.populateVO(vo.TargetGroup, dr);
			vo.Id = (Guid)dr["ID_3804"];
			vo.EditableFrom = getDateTimeValue(dr["EDITABLEFROM_3804"]); 
			vo.EditableTo = getDateTimeValue(dr["EDITABLETO_3804"]);
		}

		/// <summary>
		/// Passes true so base value object fields are filled as well as the type fields.
		/// </summary>
		public List<OrgUnitTypeVO> getOrgUnitTypesList()
		{
			List<OrgUnitTypeVO> result = new List<OrgUnitTypeVO>();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0101_ORGUNITTYPE_list");

			foreach (DataRow dr in ds.Tables[0].Rows) 
			{
				OrgUnitTypeVO orgUnitTypeVO = new OrgUnitTypeVO();
				this.populateOrgUnitTypesVO(orgUnitTypeVO, dr, true);
				result.Add(orgUnitTypeVO);
			}

			return result;
		}

		public void populateOrgUnitTypesVO(OrgUnitTypeVO vo, System.Data.DataRow dr, bool populateBaseVO) 
		{
			foreach (DataColumn column in dr.Table.Columns) 
			{
				// A DBNull column is skipped entirely, including the base value object population
				// for that column.
				if (dr[column] != System.DBNull.Value) 
				{
					if( populateBaseVO ) 
					{
						// Called once per non-null column, letting the base class pick the columns
						// it handles.
						populateBaseValueObject(vo, column, dr);
					}

					switch (column.ColumnName) 
					{
						case "ID_0101":
							vo.Id = (Guid)dr[column];
							break;
						case "NAME_0101":
							vo.OrgUnitTypeName = dr[column].ToString();
							break;
						case "KEY_0101":
							// Both the raw key and its mapped enum are stored, so an unknown key
							// is kept even though OrgUnitType becomes NotSpecified.
							vo.OrgUnitTypeKey = dr[column].ToString();
							vo.OrgUnitType = this.mapOrgUnitTypeKey(dr[column].ToString());
							break;
						default:
							break;
					}
				}
			}

			// Set even when no column matched, so it reflects that populating ran, not that data
			// was found.
			vo.IsLoaded = true;
		}

		public void deleteTargetGroupAssignment (TargetGroupAssignmentVO tgAssignment, UserVO pChangeUser)
		{
			var parameters = new Microsoft.Data.SqlClient.SqlParameter[2];
			parameters[0] = SqlHelper.createSqlParameter("@ID_3804", SqlDbType.UniqueIdentifier, getParameterValue(tgAssignment.Id));
			// An empty login name is sent as null.
			parameters[1] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
			SqlHelper.ExecuteNonQuery("proc_T3804_TARGETGROUPORGUNITREL_delete", parameters);
		}

		public List<TargetGroupAssignmentVO> listTargetGroupAssignments(OrgUnitVO orgUnit)
		{
			var returnList = new List<TargetGroupAssignmentVO>();
			var param = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", System.Data.SqlDbType.UniqueIdentifier, orgUnit.Id);
			var result = SqlHelper.ExecuteDataset("proc_T3804_TARGETGROUPORGUNITREL_list_for_ORGUNIT", new Microsoft.Data.SqlClient.SqlParameter[] { param });

			// With no result table an empty list is returned instead of indexing Tables[0].
			if (result.Tables.Count < 1) return returnList;

			foreach (DataRow dr in result.Tables[0].Rows)
			{
				var tgnAssignemnt = new TargetGroupAssignmentVO();
				this.populateTargetGroupAssignment(tgnAssignemnt, dr);
				returnList.Add(tgnAssignemnt);
			}
			return returnList;
		}

		public List<TargetGroupAssignmentVO> listTargetGroupAssignments()
		{
			var returnList = new List<TargetGroupAssignmentVO>();

			// Loads every assignment together with its org unit and target group columns, mapped
			// the same way as the per-unit overload.
			var result = SqlHelper.ExecuteDataset("proc_T3804_TARGETGROUPORGUNITREL_list_with_ORGUNITS_and_DFITEMS");
			if (result.Tables.Count < 1) return returnList;

			foreach (DataRow dr in result.Tables[0].Rows)
			{
				var tgnAssignemnt = new TargetGroupAssignmentVO();
				this.populateTargetGroupAssignment(tgnAssignemnt, dr);
				returnList.Add(tgnAssignemnt);
			}
			return returnList;
		}

		public Guid saveTargetGroupAssignment(TargetGroupAssignmentVO targetGroupAssignment, UserVO pChangeUser)
		{
			var parameters = new List<Microsoft.Data.SqlClient.SqlParameter>();
			// @ID_3804 is InputOutput: the current Id is sent and the value the procedure leaves
			// in it is read back below.
			parameters.Add(SqlHelper.createSqlParameter("@ID_3804", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(targetGroupAssignment.Id)));
			parameters.Add(SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, getParameterValue(targetGroupAssignment.OrgUnit.Id)));
			parameters.Add(SqlHelper.createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, getParameterValue(targetGroupAssignment.TargetGroup.Id)));
			parameters.Add(SqlHelper.createSqlParameter("@EDITABLEFROM_3804", SqlDbType.DateTime, getParameterValue(targetGroupAssignment.EditableFrom)));
			parameters.Add(SqlHelper.createSqlParameter("@EDITABLETO_3804", SqlDbType.DateTime, getParameterValue(targetGroupAssignment.EditableTo)));
			parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50,  pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

			SqlHelper.ExecuteNonQuery("proc_T3804_TARGETGROUPORGUNITREL_save", parameters.ToArray());
			// The output value is cast to Guid and written onto the VO, so the caller sees the
			// stored id both here and in the return value.
			targetGroupAssignment.Id = (Guid)parameters[0].Value;

			return targetGroupAssignment.Id;
		}


		/// <summary>
		/// Liefert alle BEOrgUnits
		/// </summary>
		/// <returns>Alle BEOrgUnits</returns>
		public System.Collections.Generic.List<BEOrgUnitVO> ListAssignments()
		{
			var result = new System.Collections.Generic.List<BEOrgUnitVO>();

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0103_BEORGUNIT_list");

			// A null dataset, a missing table or zero rows all give an empty list.
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return result;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				var vo = new BEOrgUnitVO();
				this.populateBEOrgUnitVO(vo, dr);
				result.Add(vo);
			}

			return result;
		}
	}
}
