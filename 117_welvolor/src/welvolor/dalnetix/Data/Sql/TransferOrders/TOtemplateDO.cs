/*
 * Reads and writes transfer order templates through SQL Server stored procedures and maps them
 * onto TOtemplateVO objects. Every read runs a procedure through SqlHelper.ExecuteDataset and
 * sends each row of the first result table through populateVO, which copies the columns it
 * recognizes by name. Two list methods also pass the same row to TypeDO.Instance to fill the
 * template type. GetListForUser then reads a second result table to attach distributor ids to
 * templates it has already built. Writes build a fixed-size parameter array, run a save procedure
 * and return true once the call completes.
 */
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace welvolor.dalnetix.Data.Sql.TransferOrders
{
    public class TOtemplateDO : BaseDO
    {
		/// <summary>
		/// Backing field for Instance; stays null until the first get or until a caller assigns it.
		/// </summary>
		private static TOtemplateDO _instance = null;

		public TOtemplateDO()
        {
        }

		/// <summary>
		/// Creates the shared instance on the first get and reuses it afterwards; the setter lets
		/// callers put another instance in its place.
		/// </summary>
		public static TOtemplateDO Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TOtemplateDO();
				}
				return _instance;
			}
			set { _instance = value; }
		}

        /// <summary>
        /// Maps only the named columns and leaves IsLoaded false, because the base fields are not
        /// copied.
        /// </summary>
        public void populateVO(TOtemplateVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks every column of the row's table, so rows from joined queries that carry extra
        /// columns still work: unknown names hit default and are skipped. When populateBaseVO is
        /// true, each non-null column is also offered to populateBaseValueObject before the name
        /// switch.
        /// </summary>
        public void populateVO(TOtemplateVO vo, DataRow dr, bool populateBaseVO)
        {
            for (int i = 0; i < dr.Table.Columns.Count; i++)
            {
                // DBNull columns are skipped entirely, so the matching property keeps whatever
                // value the VO already had.
                if (dr[dr.Table.Columns[i]] != System.DBNull.Value)
                {
                    if (populateBaseVO == true)
                    {
                        populateBaseValueObject(vo, dr.Table.Columns[i], dr);
                    }
                    switch (dr.Table.Columns[i].ColumnName)
                    {
                        case "ID_0650": vo.Id = (Guid)dr[dr.Table.Columns[i]]; break;
                        case "NAME_0650": vo.Name = (String)dr[dr.Table.Columns[i]]; break;
                        case "SORDER_0650": vo.Sorder = (Int32)dr[dr.Table.Columns[i]]; break;
                        // Role and Type are created holding only their id; their other fields stay
                        // unset unless another mapper fills them, as ListWithDetails does for
                        // Type.
                        case "ID_0096_ROLE": vo.Role = new RoleVO((Guid)dr[dr.Table.Columns[i]]); break;
                        case "ID_0023_TEMPLATETYPE": vo.Type = new TOtemplateTypeVO((Guid)dr[dr.Table.Columns[i]]); break;
                        case "ID_0620_SALESDISCOUNT": vo.SalesDiscountRelationId = (Guid)dr[dr.Table.Columns[i]]; break;
                        case "VALIDFROM_0650": vo.ValidFrom = dr[dr.Table.Columns[i]].Equals(System.DBNull.Value) ? DateTime.MinValue : (DateTime)dr[dr.Table.Columns[i]]; break;
                        case "VALIDTO_0650": vo.ValidTo = dr[dr.Table.Columns[i]].Equals(System.DBNull.Value) ? DateTime.MinValue : (DateTime)dr[dr.Table.Columns[i]]; break;
                        case "ID_0023_FSMTYPE": vo.TOtemplateFSMType = new TOtemplateFSMTypeVO((Guid)dr[dr.Table.Columns[i]]); break;
                        default: continue;
                    }
                }
            }
            // IsLoaded mirrors the flag, so only the three-argument call with true marks the
            // object as loaded.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Fills the caller's object in place from the row matching vo.Id and returns that same
        /// instance. When no row comes back it returns null and leaves the argument untouched. Only
        /// the first row of the first table is read.
        /// </summary>
        public TOtemplateVO Find(TOtemplateVO vo)
        {
            int parameterCounter = 0;
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ID_0650", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0650_TOTEMPLATE_find", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            else
            {
                populateVO(vo, dataSet.Tables[0].Rows[0], true);
            }
            return vo;
        }

		/// <summary>
		/// Lists every template returned by the list procedure, with no filter. It returns an empty
		/// list, not null, when there are no rows.
		/// </summary>
		public List<TOtemplateVO> List()
		{
			List<TOtemplateVO> voList = new List<TOtemplateVO> ();

			DataSet dataSet = SqlHelper.ExecuteDataset ("proc_T0650_TOTEMPLATE_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			if (dataSet.Tables [0].Rows.Count == 0) {
				return voList;
			}

			foreach (DataRow dataRow in dataSet.Tables[0].Rows) {
				TOtemplateVO vo = new TOtemplateVO ();
				populateVO (vo, dataRow, true);
				voList.Add (vo);
			}
			return voList;
		}
		/// <summary>
		/// Passes each nullable filter to createSqlParameter as given. It returns an empty list
		/// when the dataset is null, has no tables, or its first table has no rows.
		/// </summary>
		public List<TOtemplateVO> List(DateTime? pDateFrom, DateTime? pDateTo, Guid? pFsmTypeId)
		{
			List<TOtemplateVO> voList = new List<TOtemplateVO>();

			List<SqlParameter> spList = new List<SqlParameter>();
			spList.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, pDateFrom));
			spList.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, pDateTo));
			spList.Add(SqlHelper.createSqlParameter("@ID_0023_FSMTYPE", SqlDbType.UniqueIdentifier, pFsmTypeId));

			DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0650_TOTEMPLATE_list_for_date_range", spList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
			if (dataSet == null || dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
			{
				return voList;
			}

			foreach (DataRow dataRow in dataSet.Tables[0].Rows)
			{
				TOtemplateVO vo = new TOtemplateVO();
				populateVO(vo, dataRow, true);
				voList.Add(vo);
			}
			return voList;
		}
		/// <summary>
		/// Same shape as the date-range overload, plus a sales discount id. Here every argument is
		/// first wrapped by BaseDO.getParameterValue before it becomes a parameter.
		/// </summary>
		public List<TOtemplateVO> List(Guid salesDiscount, DateTime? pDateFrom, DateTime? pDateTo, Guid? pFsmTypeId)
		{
			List<TOtemplateVO> voList = new List<TOtemplateVO>();

			List<SqlParameter> spList = new List<SqlParameter>();
			spList.Add(SqlHelper.createSqlParameter("@SALES_DISCOUNT", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(salesDiscount)));
			spList.Add(SqlHelper.createSqlParameter("@DATE_FROM", SqlDbType.DateTime, BaseDO.getParameterValue(pDateFrom)));
			spList.Add(SqlHelper.createSqlParameter("@DATE_TO", SqlDbType.DateTime, BaseDO.getParameterValue(pDateTo)));
			spList.Add(SqlHelper.createSqlParameter("@ID_0023_FSMTYPE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pFsmTypeId)));

			DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0650_TOTEMPLATE_list_for_date_range_and_salesDiscount", spList.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT);
			if (dataSet == null || dataSet.Tables.Count == 0 || dataSet.Tables[0].Rows.Count == 0)
			{
				return voList;
			}

			foreach (DataRow dataRow in dataSet.Tables[0].Rows)
			{
				TOtemplateVO vo = new TOtemplateVO();
				populateVO(vo, dataRow, true);
				voList.Add(vo);
			}
			return voList;
		}

		/// <summary>
		/// Saves one template and stamps pChangeUser as the changer. Role and Type must be non-null
		/// because their Id is read directly. Any exception from ExecuteNonQuery propagates;
		/// otherwise the method returns true whatever rowsAffected is.
		/// </summary>
		public bool SaveValue(TOtemplateVO pTOtemplate, UserVO pChangeUser)
        {
            int parameterCounter = 0;
            // The size 9 must equal the number of assignments below; adding a parameter without
            // growing the array throws IndexOutOfRangeException.
            SqlParameter[] parameters = new SqlParameter[9];
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ID_0650", SqlDbType.UniqueIdentifier, pTOtemplate.Id);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@NAME_0650", SqlDbType.NVarChar, 200, pTOtemplate.Name);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@SORDER_0650", SqlDbType.Int, pTOtemplate.Sorder);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, pTOtemplate.Role.Id);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ID_0023_TEMPLATETYPE", SqlDbType.UniqueIdentifier, pTOtemplate.Type.Id);
            // An empty login name is sent as null. A null LoginName would throw
            // NullReferenceException at the Equals call.
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@VALIDFROM_0650", SqlDbType.DateTime, pTOtemplate.ValidFrom);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@VALIDTO_0650", SqlDbType.DateTime, pTOtemplate.ValidTo);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ID_0023_FSMTYPE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pTOtemplate.TOtemplateFSMType));

            int rowsAffected = SqlHelper.ExecuteNonQuery("proc_T0650_TOTEMPLATE_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }

        /// <summary>
        /// Sync variant that takes the created and changed dates and users from the VO itself
        /// rather than from a separate user argument. ValidTo is typed DateTime2, whose range
        /// reaches DateTime.MinValue. ValidFrom uses DateTime, whose lower bound lies above it.
        /// </summary>
        public bool SyncSave(TOtemplateVO pTOtemplate)
        {
            int parameterCounter = 0;
            // Twelve slots, one per assignment below; they must stay in step.
            SqlParameter[] parameters = new SqlParameter[12];
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ID_0650", SqlDbType.UniqueIdentifier, pTOtemplate.Id);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@NAME_0650", SqlDbType.NVarChar, 200, pTOtemplate.Name);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@SORDER_0650", SqlDbType.Int, pTOtemplate.Sorder);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, pTOtemplate.Role.Id);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ID_0023_TEMPLATETYPE", SqlDbType.UniqueIdentifier, pTOtemplate.Type.Id);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, pTOtemplate.CreatedDate);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, pTOtemplate.CreatedUser);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, pTOtemplate.ChangedDate);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pTOtemplate.ChangedUser);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@VALIDFROM_0650", SqlDbType.DateTime, pTOtemplate.ValidFrom);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@VALIDTO_0650", SqlDbType.DateTime2, pTOtemplate.ValidTo);
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ID_0023_FSMTYPE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pTOtemplate.TOtemplateFSMType));

            int rowsAffected = SqlHelper.ExecuteNonQuery("proc_T0650_TOTEMPLATE_save_sync", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            return true;
        }

        /// <summary>
        /// Purpose: Saves the TOtemplate read from a data row
        /// Params:
        /// pData
        /// Return: Boolean
        /// </summary>
        public bool SyncSave(DataRow pData)
        {
            // Builds the VO with base fields populated, so the audit values SyncSave sends come
            // from the row. On failure it records the row under the "Params" key of ex.Data, then
            // rethrows with throw so the original stack trace is kept.
            try
            {
                TOtemplateVO vo = new TOtemplateVO();
                populateVO(vo, pData, true);
                return SyncSave(vo);
            }
            catch (Exception ex)
            {
                ex.Data.Add("Params", new DataRow[] { pData });
                throw;
            }
        }

        /// <summary>
        /// Purpose: Returns the TOtemplate VO list
        /// Params:
        /// pDate
        /// Return: List<TOtemplateVO>
        /// </summary>
        public List<TOtemplateVO> ListWithDetails(DateTime pDate)
        {
            // Returns templates for pDate with their template type filled in, using an empty list
            // when there are no rows.
            List<TOtemplateVO> toVOList = new List<TOtemplateVO>();
            int parameterCounter = 0;
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, pDate);

            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0650_TOTEMPLATE_listWithDetails", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                return toVOList;
            }

            foreach (DataRow dataRow in dataSet.Tables[0].Rows)
            {
                TOtemplateVO toVO = new TOtemplateVO();
                populateVO(toVO, dataRow, true);
                // The same row also carries template-type columns. TypeDO fills the Type object
                // that populateVO created from ID_0023_TEMPLATETYPE, so that column must be
                // present and non-null in each row.
                TypeDO.Instance.populateVO(toVO.Type, dataRow);
                toVOList.Add(toVO);
            }
            return toVOList;
        }
        /// <summary>
        /// Builds the templates available to pUser from the first result table, then adds allowed
        /// distributor ids from the second.
        /// </summary>
        public List<TOtemplateVO> GetListForUser(UserVO pUser)
        {
            List<TOtemplateVO> toVOList = new List<TOtemplateVO>();
            int parameterCounter = 0;
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[parameterCounter++] = SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pUser));

            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0650_TOTEMPLATE_list_for_user", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                return toVOList;
            }

            // Parse templates
            foreach (DataRow dataRow in dataSet.Tables[0].Rows)
            {
                TOtemplateVO toVO = new TOtemplateVO();
                populateVO(toVO, dataRow, true);
                TypeDO.Instance.populateVO(toVO.Type, dataRow);
                toVOList.Add(toVO);
            }

            // Parse allowed distributors for templates
            if (dataSet.Tables.Count > 1 && dataSet.Tables[1].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[1].Rows)
                {
                    // Direct casts, so a DBNull in either column throws InvalidCastException.
                    Guid templateId = (Guid)dataRow["ID_0650"];
                    Guid distributorId = (Guid)dataRow["ID_5010_DISTRIBUTOR"];

                    // Linear search for each link row. For example, two link rows naming the
                    // second of three templates add two ids to that template. Link rows whose
                    // template id is not in the list are silently dropped.
                    var template = toVOList.FirstOrDefault(x => x.Id == templateId);
                    if (template != null)
                    {
                        // populateVO never sets AllowedDistributorsId, so the collection must
                        // already exist when TOtemplateVO is constructed.
                        template.AllowedDistributorsId.Add(distributorId);
                    }
                }
            }

            return toVOList;
        }
    }
}
