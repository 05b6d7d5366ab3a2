/*
 * Reads and saves role definitions through T0098 stored procedures. PopulateVO turns a result row
 * into a RoleDefinitionVO. It keeps each application, section and action key both as the raw
 * string and as a parsed enum, falling back to Other. SaveAsync first resolves those three enums
 * to type records through TypeDO, then passes their ids to the save procedure and copies back the
 * id the procedure returns. The list and find methods differ only in the procedure they call.
 * Lists give null when nothing comes back, and finds give false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;
using System.Threading.Tasks;

using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class RoleDefinitionDO : BaseDO
    {
        //Singleton
        private static RoleDefinitionDO _instance;
        /// <summary>
        /// The single instance is created on first access and shared afterwards.
        /// </summary>
        public static RoleDefinitionDO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new RoleDefinitionDO();

                return _instance;
            }
        }

        private RoleDefinitionDO()
        {
        }

        #region Populate
        /// <summary>
        /// Only non-null columns are read, and names outside the switch are ignored. Every value
        /// goes through ToString before conversion, so the code accepts both native and text column
        /// types.
        /// </summary>
        public void PopulateVO(RoleDefinitionVO vo, DataRow dr, bool populateBaseVO = false)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != DBNull.Value)
                {
                    if (populateBaseVO)
                        this.populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_0098":
                            // Works for a uniqueidentifier column or a string in a Guid format.
                            // Any other text throws FormatException.
                            vo.Id = new Guid(dr[dc].ToString());
                            break;
                        case "NAME_0098":
                            vo.Name = dr[dc].ToString();
                            break;
                        case "DESC_0098":
                            vo.Description = dr[dc].ToString();
                            break;
                        case "MULTIPLE_0098":
                            // A bit column prints as "True" or "False", which bool.Parse accepts.
                            // Text such as "1" throws FormatException.
                            vo.Multiple = bool.Parse(dr[dc].ToString());
                            break;
                        // The raw key is always kept in ApplicationTypeString, even when parsing
                        // fails. For example, a key "Foo" that is not an ApplicationType member
                        // leaves the string as "Foo" and sets ApplicationType to Other. The
                        // section and action cases below follow the same pattern.
                        case "APPLICATION_KEY":
                            vo.ApplicationTypeString = dr[dc].ToString();
                            try
                            {
								vo.ApplicationType = (ApplicationType)Enum.Parse(typeof(ApplicationType), dr[dc].ToString());
                            }
                            catch { vo.ApplicationType = ApplicationType.Other; }
                        break;
                        case "SECTION_KEY":
                            vo.SectionTypeString = dr[dc].ToString();
                            try
                            {
                                vo.SectionType = (SectionType)Enum.Parse(typeof(SectionType), dr[dc].ToString());
                            }
                            catch { vo.SectionType = SectionType.Other; }
                        break;
                        case "ACTION_KEY":
                            vo.ActionTypeString = dr[dc].ToString();
                            try
                            {
                                vo.ActionType = (ActionType)Enum.Parse(typeof(ActionType), dr[dc].ToString());
                            }
                            catch { vo.ActionType = ActionType.Other; }
                        break;
                    }
                }
            }

            // Callers in this class pass false, so rows read here are never marked loaded.
            vo.IsLoaded = populateBaseVO;

        }
        #endregion

        #region Save
        /// <summary>
        /// The three lookups run one after another. The first one that finds no type record stops
        /// the save with ArgumentNullException, so nothing is written.
        /// </summary>
        public async Task<bool> SaveAsync(RoleDefinitionVO definition, UserVO changeUser)
        {
            var application = await TypeDO.Instance.FindByKeyAsync<ApplicationTypeVO>(definition.ApplicationType).ConfigureAwait(false);
            if (application == null)
                throw new ArgumentNullException("", "RoleVO: Application parameter value wasn't found in database!");

            var section = await TypeDO.Instance.FindByKeyAsync<SectionTypeVO>(definition.SectionType).ConfigureAwait(false);
            if (section == null)
                throw new ArgumentNullException("", "RoleVO: Section parameter value wasn't found in database!");

            var action = await TypeDO.Instance.FindByKeyAsync<ActionTypeVO>(definition.ActionType).ConfigureAwait(false);
            if (action == null)
                throw new ArgumentNullException("", "RoleVO: Action parameter value wasn't found in database!");

            List<SqlParameter> sqlParams = new List<SqlParameter>();
            // The id must stay at index 0 and be InputOutput. The code after the save reads the
            // procedure's returned id from sqlParams[0].
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_0098", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, definition.Id));
            sqlParams.Add(SqlHelper.createSqlParameter("@NAME_0098", SqlDbType.NVarChar, 250, definition.Name));
            sqlParams.Add(SqlHelper.createSqlParameter("@DESC_0098", SqlDbType.NVarChar, 1000, definition.Description));
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_0023_APPLICATION", SqlDbType.UniqueIdentifier, application.Id));
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_0023_SECTION", SqlDbType.UniqueIdentifier, section.Id));
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_0023_ACTION", SqlDbType.UniqueIdentifier, action.Id));
            // An empty login name is sent as null, so the column gets no blank change user.
            sqlParams.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (changeUser.LoginName.Equals("") ? null : changeUser.LoginName)));

            await SqlHelper.ExecuteNonQueryAsync("proc_T0098_ROLEDEFINITION_save", sqlParams, CommandType.StoredProcedure).ConfigureAwait(false);

            // The id is overwritten only when the procedure left a non-null value, so a null
            // output keeps the id the caller passed in.
            if (sqlParams[0].Value != null && sqlParams[0].Value != DBNull.Value)
                definition.Id = new Guid(sqlParams[0].Value.ToString());

            // Always true, because failures surface as exceptions from the lookups or the
            // procedure call.
            return true;
        }
        #endregion

        #region Find
        /// <summary>
        /// Zero rows give null, not an empty list. Callers must check for null. The list capacity
        /// is preset to the row count.
        /// </summary>
        public List<RoleDefinitionVO> List()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0098_ROLEDEFINITION_list", null, CommandType.StoredProcedure);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            List<RoleDefinitionVO> newList = new List<RoleDefinitionVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
				RoleDefinitionVO vo = new RoleDefinitionVO();
                PopulateVO(vo, dr);
                newList.Add(vo);
            }

            return newList;
        }
        /// <summary>
        /// Same shape as List, but rows come from the with-details procedure.
        /// </summary>
        public List<RoleDefinitionVO> ListWithDetails()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0098_ROLEDEFINITION_list_with_details", null, CommandType.StoredProcedure);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            List<RoleDefinitionVO> newList = new List<RoleDefinitionVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
				RoleDefinitionVO vo = new RoleDefinitionVO();
                PopulateVO(vo, dr);
                newList.Add(vo);
            }

            return newList;
        }

        /// <summary>
        /// Same null-on-empty rule as List, but rows come from the list-available procedure.
        /// </summary>
        public List<RoleDefinitionVO> ListAvailable()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0098_ROLEDEFINITION_list_available", null, CommandType.StoredProcedure);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            List<RoleDefinitionVO> newList = new List<RoleDefinitionVO>(ds.Tables[0].Rows.Count);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
				RoleDefinitionVO vo = new RoleDefinitionVO();
                PopulateVO(vo, dr);
                newList.Add(vo);
            }

            return newList;
        }

        /// <summary>
        /// Looks up by vo.Id and fills the same object in place. With several rows only the first
        /// is used, and zero rows return false, leaving vo untouched.
        /// </summary>
        public bool find(RoleDefinitionVO vo)
        {
            SqlParameter param = SqlHelper.createSqlParameter("@ID_0098", SqlDbType.UniqueIdentifier, getParameterValue(vo.Id));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0098_ROLEDEFINITION_find", new SqlParameter[] { param }, CommandType.StoredProcedure);
            if (ds.Tables[0].Rows.Count == 0)
                return false;

            PopulateVO(vo, ds.Tables[0].Rows[0], false);
            return true;
        }

        /// <summary>
        /// Same as find, but it calls the with-details procedure.
        /// </summary>
        public bool findWithDetails(RoleDefinitionVO vo)
        {
            SqlParameter param = SqlHelper.createSqlParameter("@ID_0098", SqlDbType.UniqueIdentifier, getParameterValue(vo.Id));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0098_ROLEDEFINITION_find_with_details", new SqlParameter[] { param }, CommandType.StoredProcedure);
            if (ds.Tables[0].Rows.Count == 0)
                return false;

            PopulateVO(vo, ds.Tables[0].Rows[0], false);
            return true;
        }

        #endregion
    }
}
