/*
 * Maps periods, period types and period-to-org-unit assignments between stored procedures and
 * value objects. Each list method runs one procedure through SqlHelper and builds one value object
 * per row of the first result table. The populate methods copy only the non-null columns whose
 * names they recognise, so one joined row can feed several of them. Save methods send the id as an
 * input-output parameter and copy back the value the procedure leaves there. Period types are read
 * once into a cache when a cache service can be located, and populatePeriodVO resolves each row's
 * type against that list, so reading periods can trigger a type query.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
	public class PeriodDO : BaseDO
	{
	    /// <summary>
	    /// Created on the first read of Instance and reused after that. The constructor is public,
	    /// so other instances can also exist, each with its own cache-service field.
	    /// </summary>
	    private static PeriodDO _instance;
	    /// <summary>
	    /// Filled by the CacheService getter on first successful lookup and kept from then on; it
	    /// stays null while the lookup fails.
	    /// </summary>
	    private Dalnetix.Cache.Service.Contract.ICacheService _cacheService;

	    public static PeriodDO Instance
	    {
	        get
	        {
	            // populatePeriodAssignmentVO goes through this shared instance rather than through
	            // the object it was called on.
	            if (_instance == null)
	            {
	                _instance = new PeriodDO();
	            }
	            return _instance;
	        }
	    }

        public PeriodDO()
		{
		}

		/// <summary>
		/// Returns a list of PeriodVO populated with extra information
		/// about the number of times each one is 'in use' in the database.
		/// You can get the extra info through the 'AssignmentsCount' property of PeriodVO
		/// </summary>
		public List<PeriodVO> listPeriodsWithCount()
		{
			List<PeriodVO> periodsWithCount = new List<PeriodVO>();
			// The procedure takes no parameters. Rows are expected to carry ASSIGNMENTSCOUNT,
			// which populatePeriodVO unboxes as an int.
			DataSet ds = SqlHelper.ExecuteDataset("proc_T3800_PERIOD_list_with_ASSIGNMENTSCOUNT", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			// A DataSet with no tables yields an empty list, so callers get an empty list rather
			// than null.
			if (ds.Tables.Count < 1)
			{
				return periodsWithCount;
			}

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				PeriodVO period = new PeriodVO();
				// Passing true also copies base audit fields through populateBaseValueObject for
				// every non-null column of the row.
				populatePeriodVO(period, row, true);
				periodsWithCount.Add(period);
			}

			return periodsWithCount;
		}
        
        /// <summary>
		/// returns a list of Period that contain information about the PeriodType as well
		/// </summary>
        public List<PeriodVO> listPeriods()
        {
            List<PeriodVO> periodsWithCount = new List<PeriodVO>();
			// Mapped exactly like listPeriodsWithCount. The type is filled only from an
			// ID_0023_PERIODTYPE column; without one, populatePeriodVO leaves an empty
			// PeriodTypeVO.
			DataSet ds = SqlHelper.ExecuteDataset("proc_T3800_PERIOD_list_with_TYPE", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			if (ds.Tables.Count < 1)
			{
				return periodsWithCount;
			}

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				PeriodVO period = new PeriodVO();
				populatePeriodVO(period, row, true);
                periodsWithCount.Add(period);
			}

			return periodsWithCount;
        }

		/// <summary>
		/// Returns periods whose date range intersects with the provided date range
		/// </summary>
		public List<PeriodVO> listPeriodsForDateRange(DateTime pDateFrom, DateTime pDateTo)
		{
			List<PeriodVO> periodsWithCount = new List<PeriodVO>();

			List<SqlParameter> parameters = new List<SqlParameter>();
			// Both bounds go through getParameterValue as DateTime. Their order is not checked
			// here.
			parameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, getParameterValue(pDateFrom)));
			parameters.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, getParameterValue(pDateTo)));

			DataSet ds = SqlHelper.ExecuteDataset("proc_T3800_PERIOD_list_for_date_range", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);


			if (ds.Tables.Count < 1)
			{
				return periodsWithCount;
			}

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				PeriodVO period = new PeriodVO();
				populatePeriodVO(period, row, true);
				periodsWithCount.Add(period);
			}

			return periodsWithCount;
		}
		/// <summary>
		/// Returns a list of PeriodTypeVOs populated with extra information about the
		/// number of periods that belong to each period type, held in the
		/// PeriodsOfTypeCount property.
		/// </summary>
		public List<PeriodTypeVO> listPeriodTypesWithCount()
		{
			List<PeriodTypeVO> periodTypesWithCount = new List<PeriodTypeVO>();
			// Rows are mapped by populatePeriodTypeVO, which reads PERIODSOFTYPE_COUNT as an int.
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list_PERIODTYPES_with_count", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			if (ds.Tables.Count < 1)
			{
				return periodTypesWithCount;
			}

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				PeriodTypeVO periodType = new PeriodTypeVO();
				populatePeriodTypeVO(periodType, row, true);
				periodTypesWithCount.Add(periodType);
			}

			return periodTypesWithCount;
		}

		/// <summary>
		/// Returns a list of PeriodVOs for one Business Unit (OrgUnit)
		/// </summary>
		public List<PeriodVO> listAllPeriodsForBU(OrgUnitVO pOrgUnit)
		{
			// A null relation key makes the other overload send only the org-unit id.
			return listAllPeriodsForBU(pOrgUnit, null);
        }

        public List<PeriodVO> listAllPeriodsForBU(OrgUnitVO pOrgUnit, string periodRelationKey)
        {
			List<PeriodVO> periodsWithCount = new List<PeriodVO>();

			// The array is sized to the parameters actually sent. Without a key it has one slot
			// and the procedure never receives @KEY_0023_PERIODRELTYPE. With a key it has two
			// slots.
			SqlParameter[] sqlParameters = periodRelationKey != null ? new SqlParameter[2] : new SqlParameter[1];
			// pOrgUnit.Id is read directly and not through getParameterValue, so pOrgUnit must not
			// be null.
			sqlParameters[0] = SqlHelper.createSqlParameter("@ID_0100", SqlDbType.UniqueIdentifier, pOrgUnit.Id);
			if (periodRelationKey != null)
            {
                sqlParameters[1] = SqlHelper.createSqlParameter("@KEY_0023_PERIODRELTYPE", SqlDbType.NVarChar, periodRelationKey);
            }

			DataSet ds = SqlHelper.ExecuteDataset("proc_T3800_PERIOD_listAll_for_BU", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			if (ds.Tables.Count < 1)
			{
				return periodsWithCount;
			}

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				PeriodVO period = new PeriodVO();
				populatePeriodVO(period, row, true);
				periodsWithCount.Add(period);
			}

			return periodsWithCount;
		}
        
        
		public List<PeriodTypeVO> listPeriodTypes()
		{
            // The list is cached under the key periodTypes. When no cache service can be located,
            // CacheService is null and both null-conditional calls do nothing. In that case every
            // call queries the database, including each call from populatePeriodVO for a row with
            // a type id.
            List<PeriodTypeVO> types = CacheService?.Get<List<PeriodTypeVO>>("periodTypes");
            if (types == null)
            {
                SqlParameter[] sqlParameters = new SqlParameter[2];
                // Asks for group PERIOD_TYPE with only active records applied, so inactive types
                // never enter the list or the cache.
                sqlParameters[0] = SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.Char, 500, "PERIOD_TYPE");
                sqlParameters[1] = SqlHelper.createSqlParameter("@APPLYONLYACTIVERECORD", SqlDbType.Bit, true);

                DataSet ds = SqlHelper.ExecuteDataset("proc_T0023_BEITYPE_list_by_GROUP", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

                // An empty result still becomes a non-null empty list and is cached. Later calls
                // skip the query for as long as the cache returns that entry.
                types = new List<PeriodTypeVO>();
                if (ds.Tables.Count > 0)
                {
                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        PeriodTypeVO pType = new PeriodTypeVO();
                        populatePeriodTypeVO(pType, row, true);
                        types.Add(pType);
                    }
                }

                CacheService?.Add(types, "periodTypes");
            }

		    return types;
		}

		/// <summary>
		/// Return PeriodVOs for Target Groups
		/// </summary>
		public List<PeriodVO> listForTargetGroups()
		{
			List<PeriodVO> periods = new List<PeriodVO>();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T3800_PERIOD_list_for_Target_Groups", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				PeriodVO period = new PeriodVO();
				populatePeriodVO(period, row, true);
				periods.Add(period);
			}

			return periods;
		}

		public void deletePeriod(PeriodVO pPeriod, UserVO pChangeUser)
		{
		    int index = 0;
			SqlParameter[] sqlParameters = new SqlParameter[2];
			sqlParameters[index++] = SqlHelper.createSqlParameter("@ID_3800", SqlDbType.UniqueIdentifier, getParameterValue(pPeriod.Id));
			// An empty login name is sent as null. LoginName itself must not be null, because
			// Equals is called on it; the same holds for every write method below.
			sqlParameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

			index = SqlHelper.ExecuteNonQuery("proc_T3800_PERIOD_delete", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
		}

        /// <summary>
        /// Copies each non-null column of the row onto the type VO and ignores columns that match
        /// no case. PERIODSOFTYPE_COUNT must arrive as an int column, since the unboxing cast
        /// throws InvalidCastException for other numeric types.
        /// </summary>
        public void populatePeriodTypeVO(PeriodTypeVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (dr[column] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        // Runs for each non-null column before the switch, so base fields and own
                        // fields come from the same row.
                        populateBaseValueObject(vo, column, dr);
                    }

                    switch (column.ColumnName)
                    {
                        case "ID_0023":
                            vo.Id = (Guid)dr[column];
                            break;
                        case "NAME_0023":
                            vo.Name = (string)dr[column];
                            break;
                        case "KEY_0023":
                            vo.Key = (string)dr[column];
                            break;
                        case "PERIODSOFTYPE_COUNT":
                            vo.PeriodsOfTypeCount = (int)dr[column];
                            break;
                    }
                }
            }
        }

        private Dalnetix.Cache.Service.Contract.ICacheService CacheService
        {
            get
            {
                // A located service is kept. A failed lookup is not remembered, so the locator is
                // tried again on the next access.
                if (_cacheService != null) { return _cacheService; }
                try
                {
                    // Any exception from the locator is caught and turned into null, which callers
                    // treat as having no cache.
                    _cacheService = Dalnetix.Core.ServiceLocator.Locator.Get<Dalnetix.Cache.Service.Contract.ICacheService>("CacheService");
                    return _cacheService;
                }
                catch { return null; }
            }
        }

        /// <summary>
        /// Uses the same column-driven mapping as populatePeriodTypeVO, here for the 3800 columns.
        /// It is used by the list methods, find and SyncSave, and by populatePeriodAssignmentVO,
        /// which passes it a joined assignment row.
        /// </summary>
        public void populatePeriodVO(PeriodVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (dr[column] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, column, dr);
                    }

                    switch (column.ColumnName)
                    {
                        case "ID_3800":
                            vo.Id = (Guid)dr[column];
                            break;
                        case "NAME_3800":
                            vo.Name = (string)dr[column];
                            break;
                        case "KEY_3800":
                            vo.Key = (string)dr[column];
                            break;
                        case "DATE_FROM_3800":
                            // DATE_FROM_3800, DATE_TO_3800 and ASSIGNMENTSCOUNT are unboxed
                            // directly, so their column types must be exactly DateTime and int.
                            vo.DateFrom = (DateTime)dr[column];
                            break;
                        case "DATE_TO_3800":
                            vo.DateTo = (DateTime)dr[column];
                            break;
                        case "ASSIGNMENTSCOUNT":
                            vo.AssignmentsCount = (int)dr[column];
                            break;
                        case "ID_0023_PERIODTYPE":
                            // Each period type is resolved against the cached list from
                            // listPeriodTypes rather than by a new query, so a type id not among
                            // the active types gives a PeriodTypeVO carrying only that id.
                            vo.PeriodType = listPeriodTypes().Find(t => t.Id == (Guid)dr[column]) ?? new PeriodTypeVO { Id = (Guid)dr[column] };
                            break;
                    }
                }
            }
            // Guarantees PeriodType is non-null after population, which savePeriod and SyncSave
            // rely on when they read PeriodType.Id. For example, a row whose ID_0023_PERIODTYPE is
            // DBNull skips that case and the VO gets an empty PeriodTypeVO.
            if (vo.PeriodType == null)
            {
                vo.PeriodType = new PeriodTypeVO();
            }
        }

		/// <summary>
		/// Saves the type under group PERIOD_TYPE, sending TypeName and TypeKey. The id is sent as
		/// input-output so the procedure can return the id it stored.
		/// </summary>
		public Guid savePeriodType(PeriodTypeVO pPeriodType, UserVO pChangeUser)
        {
			List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0023", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pPeriodType.Id)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@GROUP_KEY_0024", SqlDbType.NVarChar, 500, "PERIOD_TYPE"));
            sqlParameters.Add(SqlHelper.createSqlParameter("@NAME_0023", SqlDbType.NVarChar, 50, getParameterValue(pPeriodType.TypeName)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.NVarChar, 50, getParameterValue(pPeriodType.TypeKey)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)));
			SqlHelper.ExecuteNonQuery("proc_T0023_BEITYPE_save_with_GROUP_KEY", sqlParameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
			// Reading Value after execution picks up what the procedure wrote back into @ID_0023.
			// The cast throws if it came back as DBNull.
			pPeriodType.Id = (Guid)sqlParameters[0].Value;
            return pPeriodType.Id;
		}

        /// <summary>
        /// pPeriod.PeriodType must be non-null because its Id is read. VOs built by
        /// populatePeriodVO always have one.
        /// </summary>
        public Guid savePeriod(PeriodVO pPeriod, UserVO pChangeUser)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3800", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pPeriod.Id)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0023_PERIODTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pPeriod.PeriodType.Id)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@NAME_3800", SqlDbType.NVarChar, 50, getParameterValue(pPeriod.Name)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@KEY_3800", SqlDbType.NVarChar, 20, getParameterValue(pPeriod.Key)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATE_FROM_3800", SqlDbType.DateTime, getParameterValue(pPeriod.DateFrom)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATE_TO_3800", SqlDbType.DateTime, getParameterValue(pPeriod.DateTo)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)));

            SqlHelper.ExecuteNonQuery("proc_T3800_PERIOD_save", sqlParameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // Writes the id from the procedure back onto pPeriod, so a new period holds its stored
            // id after the call.
            pPeriod.Id = (Guid)sqlParameters[0].Value;
            return pPeriod.Id;
        }

		/// <summary>
		/// Identifies the relation type by a key string, while the other overload sends
		/// AssignmentType.Id to a different procedure. assignment.Period and assignment.OrgUnit
		/// must both be non-null.
		/// </summary>
		public Guid savePeriodAssignment(PeriodAssignmentVO assignment, string periodAssignmentTypeKey, UserVO pChangeUser)
        {
			try
			{
				List<SqlParameter> sqlParameters = new List<SqlParameter>();
				sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3803", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(assignment.Id)));
				sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(assignment.Period.Id)));
				sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, getParameterValue(assignment.OrgUnit.Id)));
				sqlParameters.Add(SqlHelper.createSqlParameter("@KEY_0023_PERIODRELTYPE", SqlDbType.NVarChar, 20, periodAssignmentTypeKey));
				sqlParameters.Add(SqlHelper.createSqlParameter("@VALID_FROM_3803", SqlDbType.DateTime, getParameterValue(assignment.ValidFrom)));
				sqlParameters.Add(SqlHelper.createSqlParameter("@VALID_TO_3803", SqlDbType.DateTime, getParameterValue(assignment.ValidTo)));
				sqlParameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)));

				SqlHelper.ExecuteNonQuery("proc_T3803_ORGUNITPERIODREL_save_with_TYPE_KEY", sqlParameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
				// The id returned through the input-output parameter replaces assignment.Id.
				assignment.Id = (Guid)sqlParameters[0].Value;
				return assignment.Id;
			}
			catch (Exception)
			{
				throw;
			}
        }

        public Guid savePeriodAssignment(PeriodAssignmentVO assignment, UserVO pChangeUser)
        {
			List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3803", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(assignment.Id)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(assignment.Period.Id)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, getParameterValue(assignment.OrgUnit.Id)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0023_PERIODRELTYPE", SqlDbType.UniqueIdentifier, getParameterValue(assignment.AssignmentType.Id)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@VALID_FROM_3803", SqlDbType.DateTime, getParameterValue(assignment.ValidFrom)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@VALID_TO_3803", SqlDbType.DateTime, getParameterValue(assignment.ValidTo)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName)));

            SqlHelper.ExecuteNonQuery("proc_T3803_ORGUNITPERIODREL_save", sqlParameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            assignment.Id = (Guid)sqlParameters[0].Value;
            return assignment.Id;
        }

		/// <summary>
		/// Builds an assignment and its parts from one joined row. The row must contain ID_3800,
		/// ID_0023 and ID_0100 columns, since they are read through the indexer, which throws for a
		/// missing column. Each part is null when its id column is DBNull; otherwise it is filled
		/// from the same row.
		/// </summary>
		public void populatePeriodAssignmentVO(PeriodAssignmentVO vo, DataRow dr, bool populateBaseVO)
		{
			foreach (DataColumn column in dr.Table.Columns)
			{
				if (dr[column] != DBNull.Value)
				{
					if (populateBaseVO)
					{
						populateBaseValueObject(vo, column, dr);
					}
					
					// Only the assignment id is mapped in this loop. Period, type and org-unit
					// columns are left to the calls below, which walk the same row again.
					if (column.ColumnName == "ID_3803")
					{
						vo.Id = (Guid)dr[column];
					}
				}
			}

			vo.Period = new PeriodVO();
			if (dr["ID_3800"] != DBNull.Value)
			{
				vo.Period = new PeriodVO();
				PeriodDO.Instance.populatePeriodVO(vo.Period, dr, true);
			}
			else
			{
				vo.Period = null;
			}

			if (dr["ID_0023"] != DBNull.Value)
			{
				vo.AssignmentType = new PeriodAssignmentTypeVO();
				// The assignment-type populator maps only ID_0023 plus, with true, the base
				// fields.
				PeriodDO.Instance.populatePeriodAssignmentTypeVO(vo.AssignmentType, dr, true);
			}
			else
			{
				vo.AssignmentType = null;
			}

			if (dr["ID_0100"] != DBNull.Value)
			{
				vo.OrgUnit = new OrgUnitVO();
				// OrgUnitDO reads its own columns from the same joined row.
				OrgUnitDO.Instance.populateVO(vo.OrgUnit, dr);
			}
			else
			{
				vo.OrgUnit = null;
			}
		}

        /// <summary>
        /// Fills only the id and, when populateBaseVO is true, the base fields. Every other column
        /// is ignored.
        /// </summary>
        private void populatePeriodAssignmentTypeVO(PeriodAssignmentTypeVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                if (dr[column] != DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        populateBaseValueObject(vo, column, dr);
                    }
                    if (column.ColumnName == "ID_0023")
                    {
                        vo.Id = (Guid)dr[column];
                    }
                }
            }
        }

		public List<PeriodAssignmentVO> listPeriodAssignments(string pAssignmentTypeKey)
		{
			List<PeriodAssignmentVO> periodAssignments = new List<PeriodAssignmentVO>();

			SqlParameter[] sqlParameters = new SqlParameter[1];
			// The key is sent as a fixed-length Char of 20. The rows come back joined with org
			// units and periods, which is the shape populatePeriodAssignmentVO needs.
			sqlParameters[0] = SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.Char, 20, pAssignmentTypeKey);
			DataSet ds = SqlHelper.ExecuteDataset("proc_T3803_ORGUNITPERIODREL_list_with_ORGUNITS_and_PERIODS", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			if (ds.Tables.Count < 1)
			{
				return periodAssignments;
			}

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				PeriodAssignmentVO assignment = new PeriodAssignmentVO();
				populatePeriodAssignmentVO(assignment, row, true);
				periodAssignments.Add(assignment);
			}

			return periodAssignments;
		}

		public List<PeriodAssignmentVO> listPeriodAssignmentsWithAllBUs(string pAssignmentTypeKey)
		{
			List<PeriodAssignmentVO> periodAssignments = new List<PeriodAssignmentVO>();

			SqlParameter[] sqlParameters = new SqlParameter[1];
			sqlParameters[0] = SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.Char, 20, pAssignmentTypeKey);
			// Same mapping as listPeriodAssignments(string), but through the procedure named for
			// all business units.
			DataSet ds = SqlHelper.ExecuteDataset("proc_T3803_ORGUNITPERIODREL_list_with_all_BUs", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			if (ds.Tables.Count < 1)
			{
				return periodAssignments;
			}

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				PeriodAssignmentVO assignment = new PeriodAssignmentVO();
				populatePeriodAssignmentVO(assignment, row, true);
				periodAssignments.Add(assignment);
			}

			return periodAssignments;
		}


		public List<PeriodAssignmentVO> listPeriodAssignments(string pAssignmentTypeKey, OrgUnitVO pOrgUnit)
		{
			List<PeriodAssignmentVO> periodAssignments = new List<PeriodAssignmentVO>();

			SqlParameter[] sqlParameters = new SqlParameter[2];
			// pOrgUnit.Id is read directly, so pOrgUnit must not be null.
			sqlParameters[0] = SqlHelper.createSqlParameter("@ID_0100_ORGUNIT", SqlDbType.UniqueIdentifier, pOrgUnit.Id);
			sqlParameters[1] = SqlHelper.createSqlParameter("@KEY_0023", SqlDbType.Char, 20, pAssignmentTypeKey);
			DataSet ds = SqlHelper.ExecuteDataset("proc_T3803_ORGUNITPERIODREL_list_for_ORGUNIT_and_RELTYPE", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			if (ds.Tables.Count < 1)
			{
				return periodAssignments;
			}

			foreach (DataRow row in ds.Tables[0].Rows)
			{
				PeriodAssignmentVO assignment = new PeriodAssignmentVO();
				populatePeriodAssignmentVO(assignment, row, true);
				periodAssignments.Add(assignment);
			}

			return periodAssignments;
		}
		public void deletePeriodType(PeriodTypeVO pPeriodType, UserVO pChangeUser)
		{
			int index = 0;
			SqlParameter[] sqlParameters = new SqlParameter[2];
			// Deletes by id and records the change user, like the other delete methods.
			sqlParameters[index++] = SqlHelper.createSqlParameter("@ID_0023", SqlDbType.UniqueIdentifier, getParameterValue(pPeriodType.Id));
			sqlParameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

			index = SqlHelper.ExecuteNonQuery("proc_T0023_BEITYPE_delete", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
		}

		public void deletePeriodAssignment(PeriodAssignmentVO pPeriodAssignment, UserVO pChangeUser)
		{
			int index = 0;
			SqlParameter[] sqlParameters = new SqlParameter[2];
			sqlParameters[index++] = SqlHelper.createSqlParameter("@ID_3803", SqlDbType.UniqueIdentifier, getParameterValue(pPeriodAssignment.Id));
			sqlParameters[index++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName));

			index = SqlHelper.ExecuteNonQuery("proc_T3803_ORGUNITPERIODREL_delete", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
		}

		/// <summary>
		/// Loads the period with period.Id into the same object and reports whether a row came
		/// back. If several rows come back, only the first is used.
		/// </summary>
		public bool find(PeriodVO period)
		{
			SqlParameter idParameter = SqlHelper.createSqlParameter("@ID_3800", SqlDbType.UniqueIdentifier, period.Id);
            DataSet ds = SqlHelper.ExecuteDataset("proc_T3800_PERIOD_find", new SqlParameter[] { idParameter }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

			// Tables[0] is read without checking the table count, so the procedure must return a
			// result set even when nothing matches.
			if (ds.Tables[0].Rows.Count == 0)
			{
				return false;
			}

			populatePeriodVO(period, ds.Tables[0].Rows[0], true);
			return true;
        }


        /// <summary>
        /// Synchronize Save for Period
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            // Builds the VO from the incoming row with its base fields included, so the source
            // row's audit values travel with it.
            PeriodVO period = new PeriodVO();
            this.populatePeriodVO(period, pData, true);

            return this.SyncSave(period);
        }

        /// <summary>
        /// Synchronize Save for Period
        /// </summary>
        private bool SyncSave(PeriodVO pPeriod)
        {
            // Unlike savePeriod, the audit dates, users, flag and origin come from the VO itself
            // rather than from a change user, so the stored record keeps the source's values.
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3800", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(pPeriod.Id)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0023_PERIODTYPE", SqlDbType.UniqueIdentifier, getParameterValue(pPeriod.PeriodType.Id)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@NAME_3800", SqlDbType.NVarChar, 50, getParameterValue(pPeriod.Name)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@KEY_3800", SqlDbType.NVarChar, 20, getParameterValue(pPeriod.Key)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATE_FROM_3800", SqlDbType.DateTime, getParameterValue(pPeriod.DateFrom)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATE_TO_3800", SqlDbType.DateTime, getParameterValue(pPeriod.DateTo)));

            // These audit values are passed as they are, without getParameterValue.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pPeriod.CreatedDate));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pPeriod.CreatedUser));
            sqlParameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pPeriod.ChangedDate));
            sqlParameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pPeriod.ChangedUser));
            sqlParameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, pPeriod.Flag));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char, 1, pPeriod.convertOriginToChar()));

            SqlHelper.ExecuteNonQuery("proc_T3800_PERIOD_save_sync", sqlParameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
            pPeriod.Id = (Guid)sqlParameters[0].Value;
            // Returns true once the procedure has run. An exception thrown by the call propagates,
            // so false is never returned.
            return true;
        }
    }
}
