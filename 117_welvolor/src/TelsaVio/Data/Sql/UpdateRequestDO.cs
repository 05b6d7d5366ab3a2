/*
 * Moves update-request records between SQL Server stored procedures and UpdateRequestVO objects.
 * Every read method runs a procedure through SqlHelper and hands each returned DataRow to
 * populateVO, which fills a value object by switching on column names. The write methods build
 * positional SqlParameter arrays and run a save, sync-save, delete or status-update procedure. In
 * save, delete and saveStatus the record ID goes first as an InputOutput parameter and is read
 * back after the call. One shared instance is reached through Instance, and it keeps no per-call
 * state.
 */
using System;
using System.Collections;
using System.Data;

using TelsaVio.Core.Values;
using TelsaVio.Core.Values.SearchObjects;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;


namespace TelsaVio.Data.Sql
{
	/// <summary>
	/// Data-access object for update requests; the SQL work goes through SqlHelper, and the helpers
	/// it inherits from BaseDO convert values.
	/// </summary>
	public class UpdateRequestDO : BaseDO
	{
		/// <summary>
		/// Holds the single shared instance; it is created on the first read of Instance and reused
		/// by every later call.
		/// </summary>
		private static UpdateRequestDO _instance;
		public static UpdateRequestDO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new UpdateRequestDO();
				}
				return _instance;
			}
		}
		/// <summary>
		/// Private so that Instance is the only way to obtain an object.
		/// </summary>
		private UpdateRequestDO():base()
		{
		}

		/// <summary>
		/// Fills only the update-request columns and skips the inherited base fields, so IsLoaded
		/// ends up false.
		/// </summary>
		public void populateVO(UpdateRequestVO vo, DataRow dr) 
		{
			populateVO(vo,dr,false);
		}

		/// <summary>
		/// Walks every column of the row's table. A DBNull column is skipped entirely, so the
		/// matching property keeps whatever value the VO already had. When populateBaseVO is true,
		/// each non-null column is also offered to populateBaseValueObject. Column names that match
		/// no case are ignored, which lets wider result sets from other procedures reuse this
		/// method.
		/// </summary>
		public void populateVO(UpdateRequestVO vo, DataRow dr, bool populateBaseVO)
		{
			foreach(DataColumn c in dr.Table.Columns)
			{			
				if (dr[c]!=DBNull.Value)
				{
					if(populateBaseVO)
						populateBaseValueObject(vo,c,dr);					
					switch(c.ColumnName)
					{
						case "ID_0500" : vo.Id = (Guid)dr[c];break;
						// Only the owner's ID is known here, so the UserVO is built from that GUID
						// alone; the list methods below replace it with the caller's full object.
						case "ID_0090_OWNER" : vo.Owner = new UserVO((Guid)dr[c]);break;
						case "ID_0023_UPDREQTYPE" : vo.Type = new TelsaVio.Core.Values.UpdateRequestTypeVO((Guid)dr[c]);break;
						// If the result set also has the matching ID_0002 type column,
						// getValueObject builds an object of that type from the int type ID and
						// the GUID. Otherwise the GUID is wrapped in an UnknownVO, so the
						// reference is never lost even when its type is not returned. The two
						// related-object cases below follow the same rule.
						case "ID_0001_REFBE" :vo.ReferencedObject = dr.Table.Columns.Contains("ID_0002_REFBE") ? getValueObject((int)dr["ID_0002_REFBE"], (Guid)dr[c]) : new UnknownVO((Guid)dr[c]);break;
						case "ID_0001_RELBE1" :vo.ReferencedRelatedObject1 = dr.Table.Columns.Contains("ID_0002_RELBE1") ? getValueObject((int)dr["ID_0002_RELBE1"], (Guid)dr[c]) : new UnknownVO((Guid)dr[c]); break;
						case "ID_0001_RELBE2" :vo.ReferencedRelatedObject2 = dr.Table.Columns.Contains("ID_0002_RELBE2") ? getValueObject((int)dr["ID_0002_RELBE2"], (Guid)dr[c]) : new UnknownVO((Guid)dr[c]); break;
						case "DATA_0500" : vo.Data = dr[c].ToString();break;
						case "NOTE_0500" : vo.Note = dr[c].ToString();break;
						// The value goes through its string form and DateTime.Parse, so the
						// conversion depends on the current culture's date format.
						case "DATECREATED_0500" : vo.DateCreated = dr[c].Equals(DBNull.Value)?DateTime.MinValue:DateTime.Parse(dr[c].ToString());break;
						case "DATECLOSED_0500" : vo.DateClosed = dr[c].Equals(DBNull.Value)?DateTime.MinValue:DateTime.Parse(dr[c].ToString());break;
						// Any non-zero int counts as closed, and the cast requires the column to
						// arrive as an int.
						case "CLOSED_0500" : vo.Closed = (int)dr[c]==0?false:true;break;
						// Turns the stored status string into the enum; save and the search
						// methods use the reverse, MapStatusEnum.
						case "STATUS_0500" : vo.Status = UpdateRequestVO.MapStatusKey(dr[c].ToString());break;
						case "REQACTIONKEY_0500" : vo.Action = UpdateRequestVO.MapReqActionKey(dr[c].ToString());break;
						case "OPNOTE_0500" : vo.OpNote = dr[c].ToString();break;
						case "SERVERTIME_0500" : vo.ServerTime = dr[c].Equals(DBNull.Value)?DateTime.MinValue:DateTime.Parse(dr[c].ToString());break;
						default : break;
					}
				}
			}
            // IsLoaded follows the flag and does not depend on how many columns were actually
            // present.
            vo.IsLoaded = populateBaseVO;
		}

		/// <summary>
		/// Looks the record up by vo.Id and fills that same instance. If no row comes back, it
		/// returns false and leaves the VO unchanged. Only the first row of the first table is
		/// used.
		/// </summary>
		public bool find(UpdateRequestVO vo)
		{

			SqlParameter[] parameters = new SqlParameter[]
			{	
				SqlHelper.createSqlParameter("@ID_0500",SqlDbType.UniqueIdentifier,vo.Id),
			};
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0500_UPDATEREQUEST_find",parameters, CommandType.StoredProcedure,COMMAND_TIMEOUT);
			if(ds.Tables[0].Rows.Count == 0) 
			{
				return false;
			}
			else
			{
				populateVO(vo,ds.Tables[0].Rows[0],true);
			}
			return true;
		}

		/// <summary>
		/// Writes a full record. A null reference or type, or one whose Id is Guid.Empty, is sent
		/// as a database null; its type ID comes from getBeTypeId. Owner, Data, Note and
		/// pChangeUser.LoginName are dereferenced directly, so they must not be null, while empty
		/// strings are sent as nulls. The array holds exactly the 20 parameters filled below;
		/// adding one means raising the size.
		/// </summary>
		public bool save(UpdateRequestVO pVO,UserVO pChangeUser, bool pChangeLog)
		{
			int i=0;
			SqlParameter[] parameters = new SqlParameter[20];
			// InputOutput lets the procedure write an ID back, and that value is later read from
			// index 0, so this parameter must stay first.
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0500",ParameterDirection.InputOutput,SqlDbType.UniqueIdentifier,pVO.Id);
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0001_REFBE",SqlDbType.UniqueIdentifier,pVO.ReferencedObject==null || pVO.ReferencedObject.Id==System.Guid.Empty?null:pVO.ReferencedObject.Id);
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0002_REFBE",SqlDbType.Int,getBeTypeId(pVO.ReferencedObject));
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0001_RELBE1",SqlDbType.UniqueIdentifier,pVO.ReferencedRelatedObject1==null || pVO.ReferencedRelatedObject1.Id==System.Guid.Empty?null:pVO.ReferencedRelatedObject1.Id);
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0002_RELBE1",SqlDbType.Int,getBeTypeId(pVO.ReferencedRelatedObject1));
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0001_RELBE2",SqlDbType.UniqueIdentifier,pVO.ReferencedRelatedObject2==null || pVO.ReferencedRelatedObject2.Id==System.Guid.Empty?null:pVO.ReferencedRelatedObject2.Id);
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0002_RELBE2",SqlDbType.Int,getBeTypeId(pVO.ReferencedRelatedObject2));
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0090_OWNER",SqlDbType.UniqueIdentifier,pVO.Owner.Id);
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0023_UPDREQTYPE",SqlDbType.UniqueIdentifier,pVO.Type==null || pVO.Type.Id==System.Guid.Empty?null:pVO.Type.Id);
			parameters[i++] = SqlHelper.createSqlParameter("@DATECREATED_0500",SqlDbType.DateTime,pVO.DateCreated);
			parameters[i++] = SqlHelper.createSqlParameter("@REQACTIONKEY_0500",SqlDbType.VarChar,20,UpdateRequestVO.MapReqActionEnum(pVO.Action));
			// DateTime.MinValue is the VO's marker for "not closed yet" and is stored as null.
			// This matches populateVO, which leaves DateClosed untouched when the column is null.
			parameters[i++] = SqlHelper.createSqlParameter("@DATECLOSED_0500",SqlDbType.DateTime,pVO.DateClosed==DateTime.MinValue?null:pVO.DateClosed);
			parameters[i++] = SqlHelper.createSqlParameter("@CLOSED_0500",SqlDbType.Int,pVO.Closed?1:0);
			parameters[i++] = SqlHelper.createSqlParameter("@STATUS_0500",SqlDbType.VarChar,20,UpdateRequestVO.MapStatusEnum(pVO.Status));
			parameters[i++] = SqlHelper.createSqlParameter("@DATA_0500",SqlDbType.NText,pVO.Data.Equals("")?null:pVO.Data);
			parameters[i++] = SqlHelper.createSqlParameter("@NOTE_0500",SqlDbType.NText ,pVO.Note.Equals("")?null:pVO.Note);
			parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",SqlDbType.NVarChar,50 , pChangeUser.LoginName.Equals("")?null:pChangeUser.LoginName);		
			parameters[i++] = SqlHelper.createSqlParameter("@OPNOTE_0500",SqlDbType.NVarChar,4000, getParameterValue(pVO.OpNote));
			parameters[i++] = SqlHelper.createSqlParameter("@SERVERTIME_0500",SqlDbType.DateTime, getParameterValue(pVO.ServerTime));			
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGELOG",SqlDbType.Bit, pChangeLog);
            SqlHelper.ExecuteNonQuery("proc_T0500_UPDATEREQUEST_save",parameters, CommandType.StoredProcedure,COMMAND_TIMEOUT);
			// Hands the ID returned by the procedure and the change user to updateAfterSave, which
			// runs only if the procedure call did not throw.
			updateAfterSave(pVO, (Guid)parameters[0].Value, pChangeUser);
			return true;
		}
		/// <summary>
		/// Writes a record received through synchronisation. Unlike save, the audit fields (add and
		/// change date and user, flag, origin) come from the VO itself rather than from a change
		/// user, and no change-log flag is sent. The ID is declared InputOutput but not read back.
		/// The array holds exactly the 24 parameters filled below.
		/// </summary>
		public bool SyncSave(UpdateRequestVO pVO)
		{
            int i = 0;
            SqlParameter[] parameters = new SqlParameter[24];
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0500", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, pVO.ReferencedObject == null || pVO.ReferencedObject.Id == System.Guid.Empty ? null : pVO.ReferencedObject.Id);
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0002_REFBE", SqlDbType.Int, getBeTypeId(pVO.ReferencedObject));
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0001_RELBE1", SqlDbType.UniqueIdentifier, pVO.ReferencedRelatedObject1 == null || pVO.ReferencedRelatedObject1.Id == System.Guid.Empty ? null : pVO.ReferencedRelatedObject1.Id);
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0002_RELBE1", SqlDbType.Int, getBeTypeId(pVO.ReferencedRelatedObject1));
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0001_RELBE2", SqlDbType.UniqueIdentifier, pVO.ReferencedRelatedObject2 == null || pVO.ReferencedRelatedObject2.Id == System.Guid.Empty ? null : pVO.ReferencedRelatedObject2.Id);
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0002_RELBE2", SqlDbType.Int, getBeTypeId(pVO.ReferencedRelatedObject2));
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, pVO.Owner.Id);
            parameters[i++] = SqlHelper.createSqlParameter("@ID_0023_UPDREQTYPE", SqlDbType.UniqueIdentifier, pVO.Type == null || pVO.Type.Id == System.Guid.Empty ? null : pVO.Type.Id);
            parameters[i++] = SqlHelper.createSqlParameter("@DATECREATED_0500", SqlDbType.DateTime, pVO.DateCreated);
            parameters[i++] = SqlHelper.createSqlParameter("@REQACTIONKEY_0500", SqlDbType.VarChar, 20, UpdateRequestVO.MapReqActionEnum(pVO.Action));
            parameters[i++] = SqlHelper.createSqlParameter("@DATECLOSED_0500", SqlDbType.DateTime, pVO.DateClosed == DateTime.MinValue ? null : pVO.DateClosed);
            parameters[i++] = SqlHelper.createSqlParameter("@CLOSED_0500", SqlDbType.Int, pVO.Closed ? 1 : 0);
            parameters[i++] = SqlHelper.createSqlParameter("@STATUS_0500", SqlDbType.VarChar, 20, UpdateRequestVO.MapStatusEnum(pVO.Status));
            parameters[i++] = SqlHelper.createSqlParameter("@DATA_0500", SqlDbType.NText, pVO.Data.Equals("") ? null : pVO.Data);
            parameters[i++] = SqlHelper.createSqlParameter("@NOTE_0500", SqlDbType.NText, pVO.Note.Equals("") ? null : pVO.Note);
            parameters[i++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pVO.CreatedDate);
            parameters[i++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pVO.CreatedUser);
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pVO.ChangedDate);
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pVO.ChangedUser);
            parameters[i++] = SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pVO.Flag);
            // Origin is converted to a single character by the VO so that it fits the Char(1)
            // column.
            parameters[i++] = SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pVO.convertOriginToChar(pVO.Origin));
            parameters[i++] = SqlHelper.createSqlParameter("@OPNOTE_0500", SqlDbType.NVarChar, 4000, getParameterValue(pVO.OpNote));
            parameters[i++] = SqlHelper.createSqlParameter("@SERVERTIME_0500", SqlDbType.DateTime, getParameterValue(pVO.ServerTime));
            SqlHelper.ExecuteNonQuery("proc_T0500_UPDATEREQUEST_save_sync", parameters, CommandType.StoredProcedure,COMMAND_TIMEOUT);            
            return true;
		}

        /// <summary>
        /// Builds a fresh VO from a synced row, including the base fields, and saves it through the
        /// VO overload.
        /// </summary>
        public bool SyncSave(System.Data.DataRow pData)
        {
            try
            {
                UpdateRequestVO vo = new UpdateRequestVO();
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch(Exception ex)
            {
                // Attaches the failing row to the exception under "Params" before rethrowing. The
                // bare throw keeps the original stack trace.
                ex.Data.Add("Params", new System.Data.DataRow[]{pData});
                throw;
            }
        }

		/// <summary>
		/// Only the ID, the change user and the change-log flag reach the procedure. As in save,
		/// the user's LoginName must be non-null, and an empty name is sent as null.
		/// </summary>
		public bool delete(UpdateRequestVO pVO,UserVO pChangeUser, bool pChangeLog)
		{
			int i=0;
			SqlParameter[] parameters = new SqlParameter[3];
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0500",SqlDbType.UniqueIdentifier,pVO.Id);
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            parameters[i++] = SqlHelper.createSqlParameter("@CHANGELOG",SqlDbType.Bit, pChangeLog);
            SqlHelper.ExecuteNonQuery("proc_T0500_UPDATEREQUEST_delete",parameters,CommandType.StoredProcedure,COMMAND_TIMEOUT);
			// Copies the parameter's value back into the VO, which fits the "return the ID"
			// pattern of the other writes even though this parameter is declared input-only.
			pVO.Id = (Guid)parameters[0].Value;
			return true;
		}

		/// <summary>
		/// Updates only status and closed state. Here pChangeUser may be null, because the
		/// null-conditional sends a null login name. Closed is passed as a Bit, whereas save sends
		/// it as an Int 1 or 0.
		/// </summary>
		public bool saveStatus(UpdateRequestVO pVO,UserVO pChangeUser, bool pChangeLog)
		{
			int i=0;
			SqlParameter[] parameters = new SqlParameter[5];
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0500",SqlDbType.UniqueIdentifier,pVO.Id);
			parameters[i++] = SqlHelper.createSqlParameter("@STATUS_0500",SqlDbType.VarChar, 20, UpdateRequestVO.MapStatusEnum(pVO.Status));
			parameters[i++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001",SqlDbType.NVarChar,50 , pChangeUser?.LoginName);
			parameters[i++] = SqlHelper.createSqlParameter("@CLOSED_0500",SqlDbType.Bit,1, pVO.Closed);
			parameters[i++] = SqlHelper.createSqlParameter("@CHANGELOG",SqlDbType.Bit, pChangeLog);
            SqlHelper.ExecuteNonQuery("proc_T0500_UPDATEREQUEST_update_Status",parameters, CommandType.StoredProcedure,COMMAND_TIMEOUT);
			pVO.Id = (Guid)parameters[0].Value;
			return true;
		}

		
		/// <summary>
		/// Returns an untyped ArrayList of UpdateRequestVO, which is empty when the owner has no
		/// rows.
		/// </summary>
		public ArrayList findForUser(UserVO pOwner)
		{
			ArrayList al = new ArrayList();
			SqlParameter[] parameters = new SqlParameter[]
			{	
				SqlHelper.createSqlParameter("@ID_0090_OWNER",SqlDbType.UniqueIdentifier,pOwner.Id)
			};
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0500_UPDATEREQUEST_find_by_Owner",parameters, CommandType.StoredProcedure,COMMAND_TIMEOUT);			
			foreach(System.Data.DataRow dr in ds.Tables[0].Rows)
			{
				UpdateRequestVO vo = new UpdateRequestVO();
				populateVO(vo,dr,true);
				// Replaces the ID-only owner built by populateVO with the caller's object, so
				// every result shares that same UserVO instance.
				vo.Owner = pOwner;
				al.Add(vo);
			}
			return al;
		}

		/// <summary>
		/// Same as findForUser but with a creation-date parameter, which passes through
		/// getParameterValue before it is sent.
		/// </summary>
		public ArrayList findForOwnerDate(UserVO pOwner, DateTime pDate)
		{
			ArrayList al = new ArrayList();
			int i=0;
			SqlParameter[] parameters = new SqlParameter[2];
			parameters[i++]=SqlHelper.createSqlParameter("@ID_0090_OWNER",SqlDbType.UniqueIdentifier,pOwner.Id);
			parameters[i++]=SqlHelper.createSqlParameter("@DATECREATED_0500",SqlDbType.DateTime, getParameterValue(pDate));

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0500_UPDATEREQUEST_find_by_Owner_Date",parameters, CommandType.StoredProcedure,COMMAND_TIMEOUT);			
			foreach(System.Data.DataRow dr in ds.Tables[0].Rows)
			{
				UpdateRequestVO vo = new UpdateRequestVO();
				populateVO(vo,dr,true);
				vo.Owner = pOwner;
				al.Add(vo);
			}
			return al;
		}

		/// <summary>
		/// Runs a filtered search. Its eight parameters are taken from the search object, and each
		/// row is fully populated, including the base fields.
		/// </summary>
		public List<UpdateRequestVO> findForDateAndStatus(UpdateRequestSearchVO pSVO)
		{
			int i = 0;
			SqlParameter[] parameters = new SqlParameter[8];
			parameters[i++] = SqlHelper.createSqlParameter("@DATEFROM", SqlDbType.DateTime, getParameterValue(pSVO.DateFrom));
			parameters[i++] = SqlHelper.createSqlParameter("@DATETO", SqlDbType.DateTime, getParameterValue(pSVO.DateTo));
			// The Unknown status is sent as a database null instead of a mapped key; the Unknown
			// action below is handled the same way.
			parameters[i++] = SqlHelper.createSqlParameter("@STATUS_0500", SqlDbType.VarChar, 20, (pSVO.Status == UpdateRequestVO.UpdateRequestStatus.Unknown ? null : UpdateRequestVO.MapStatusEnum(pSVO.Status)));
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(pSVO.OwnerId));
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0023_UPDREQTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pSVO.TypeId));
			parameters[i++] = SqlHelper.createSqlParameter("@REQACTIONKEY_0500", SqlDbType.VarChar, 20, (pSVO.Action == UpdateRequestVO.UpdateRequestAction.Unknown ? null : UpdateRequestVO.MapReqActionEnum(pSVO.Action)));
			parameters[i++] = SqlHelper.createSqlParameter("@PERS_INST_DATA_ONLY", SqlDbType.Bit, pSVO.PersonOrInstitutionDataOnly);
			parameters[i++] = SqlHelper.createSqlParameter("@USE_SERVER_DATE", SqlDbType.Bit, pSVO.UseServerDate);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0500_UPDATEREQUEST_find_by_Date_Status", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			List<UpdateRequestVO> list = new List<UpdateRequestVO>();
			foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
			{
				UpdateRequestVO vo = new UpdateRequestVO();
				populateVO(vo, dr, true);
				list.Add(vo);
			}
			return list;
		}
		/// <summary>
		/// Lists records in a date range. An empty status or user list is sent as null, and a
		/// non-empty one is turned into a single string by buildIdList.
		/// </summary>
		public List<UpdateRequestVO> list(DateTime pDateFrom, DateTime pDateTo, List<string> pStatusList, List<Guid> pUserList)
		{
			int i = 0;
			SqlParameter[] parameters = new SqlParameter[5];
			parameters[i++] = SqlHelper.createSqlParameter("@DATEFROM", SqlDbType.DateTime, getParameterValue(pDateFrom));
			parameters[i++] = SqlHelper.createSqlParameter("@DATETO", SqlDbType.DateTime, getParameterValue(pDateTo));
			parameters[i++] = SqlHelper.createSqlParameter("@STATUS_0500_LIST", SqlDbType.NVarChar, (pStatusList.Count == 0 ? null : buildIdList(pStatusList, null)));
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0090_OWNER_LIST", SqlDbType.NVarChar, (pUserList.Count == 0 ? null : buildIdList(pUserList, null)));
			// Fixed to false here, unlike findForDateAndStatus, which takes the value from the
			// search object.
			parameters[i++] = SqlHelper.createSqlParameter("@USE_SERVER_DATE", SqlDbType.Bit, false);

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0500_UPDATEREQUEST_list_by_date_status_owner_AT", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			List<UpdateRequestVO> list = new List<UpdateRequestVO>();
			foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
			{
				UpdateRequestVO vo = new UpdateRequestVO();
				populateVO(vo, dr, true);
				list.Add(vo);
			}
			return list;
		}

		/// <summary>
		/// Lists records for one user between two dates. The user object is converted by
		/// getParameterValue rather than passing its Id directly.
		/// </summary>
		public List<UpdateRequestVO> ListActivityURSByOwnerDates(UserVO pUser, DateTime pDateFrom, DateTime pDateTo)
		{
			int i = 0;
			SqlParameter[] parameters = new SqlParameter[3];
			parameters[i++] = SqlHelper.createSqlParameter("@DATEFROM", SqlDbType.DateTime, getParameterValue(pDateFrom));
			parameters[i++] = SqlHelper.createSqlParameter("@DATETO", SqlDbType.DateTime, getParameterValue(pDateTo));
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pUser));
						
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0500_UPDATEREQUEST_list_activityURS_by_owner_date", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			List<UpdateRequestVO> list = new List<UpdateRequestVO>();
			foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
			{
				UpdateRequestVO vo = new UpdateRequestVO();
				populateVO(vo, dr, true);
				list.Add(vo);
			}
			return list;
		}

		/// <summary>
		/// Searches by start date, several statuses, a user, a targeting flag and a set of request
		/// types. Statuses and types are each packed into one NVarChar string.
		/// </summary>
		public List<UpdateRequestVO> findAllForDateStatusesAndUser(List<UpdateRequestVO.UpdateRequestStatus> pStatuses, DateTime pDateFrom, UserVO pUser, bool pOnlyTargetted, List<UpdateRequestTypeVO> pTypes)
		{
			int i = 0;
            // Maps each status to its key and wraps each key in single quotes. For example, two
            // statuses whose keys are X and Y give 'X','Y', and an empty list gives just two
            // quotes.
            string sqlBuilder = $"'{string.Join("','", pStatuses.Select(UpdateRequestVO.MapStatusEnum))}'";

			SqlParameter[] parameters = new SqlParameter[5];
			parameters[i++] = SqlHelper.createSqlParameter("@DATEFROM", SqlDbType.DateTime, getParameterValue(pDateFrom));
			parameters[i++] = SqlHelper.createSqlParameter("@STATUS_LIST", SqlDbType.NVarChar, sqlBuilder);
			parameters[i++] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pUser));
			parameters[i++] = SqlHelper.createSqlParameter("@ONLY_AS_TARGETTED", SqlDbType.Bit, getParameterValue(pOnlyTargetted));
			// The request types are packed into a single string by buildIdListSQL.
			parameters[i++] = SqlHelper.createSqlParameter("@UR_TYPE_LIST", SqlDbType.NVarChar, buildIdListSQL(pTypes));

			DataSet ds = SqlHelper.ExecuteDataset("proc_T0500_UPDATEREQUEST_find_by_Date_Statuses_User", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);	
			var list = new List<UpdateRequestVO>();
			foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
			{
				UpdateRequestVO vo = new UpdateRequestVO();
				populateVO(vo, dr, true);
				list.Add(vo);
			}
			return list;
		}
	}
}
