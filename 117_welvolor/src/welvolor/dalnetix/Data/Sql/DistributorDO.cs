/*
 * Maps distributor records between stored procedures and DistributorVO objects through one shared
 * instance. Every read path runs result rows through PopulateVO, which copies each non-null column
 * it recognises onto the object and sets IsLoaded from its populateBaseVO flag, so only the load
 * paths that pass true mark objects loaded. Save and SaveSync build ordered parameter lists for
 * two different save procedures: the first takes a change user and reads the id back, the second
 * sends audit values held by the object itself. SaveSync(DataRow) chains both halves, turning a
 * raw row into an object and then saving it.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;

using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class DistributorDO : BaseDO
    {

        /// <summary>
        /// Created eagerly on first use of the class; with the private constructor, Instance is the
        /// only way to reach an object.
        /// </summary>
        private static readonly DistributorDO _instance = new DistributorDO();

        private DistributorDO()
        {

        }

        public static DistributorDO Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Leaves IsLoaded false, so objects filled by Find and by List(false) end with IsLoaded
        /// false.
        /// </summary>
        public void PopulateVO(DistributorVO vo, DataRow dr)
        {
            PopulateVO(vo, dr, false);
        }

        /// <summary>
        /// Walks the row's own columns rather than fixed names, so a missing column or a DBNull
        /// cell leaves that property at its current value. The (Guid) and (DateTime) casts throw
        /// InvalidCastException if a column has another type, while the string fields use ToString
        /// and accept any type.
        /// </summary>
        public void PopulateVO(DistributorVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {

                if (dr[dc] != System.DBNull.Value)
                {
                    // Runs for every non-null column, including those the switch below ignores.
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_5010":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "ID_0012_INSTITUTION":
                            // Related objects are built from the foreign-key Guid alone; no
                            // institution, parent or type row is read here.
                            vo.Institution = new InstitutionVO((System.Guid)dr[dc]);
                            break;
                        case "KEY_5010":
                            vo.Key = dr[dc].ToString();
                            break;
                        case "NAME_5010":
                            vo.Name = dr[dc].ToString();
                            break;
                        case "ID_5010_PARENT":
                            vo.Parent = new DistributorVO((System.Guid)dr[dc]);
                            break;
                        case "ID_5000_DISTRIB":
                            // Convert.ToInt32 accepts numeric or numeric-string columns, e.g. a
                            // decimal 42 becomes 42, but throws OverflowException outside the
                            // Int32 range.
                            vo.SalesDataId = System.Convert.ToInt32(dr[dc]);
                            break;
                        case "SD_VALIDFROM_5010":
                            vo.SDValidFrom = (DateTime)dr[dc];
                            break;
                        case "SD_VALIDTO_5010":
                            vo.SDValidTo = (DateTime)dr[dc];
                            break;
                        case "TO_VALIDFROM_5010":
                            vo.TOValidFrom = (DateTime)dr[dc];
                            break;
                        case "TO_VALIDTO_5010":
                            vo.TOValidTo = (DateTime)dr[dc];
                            break;
                        case "ID_0023_DISTRIBUTORTYPE":
                            vo.DistributorType = new DistributorTypeVO((System.Guid)dr[dc]);
                            break;
                        case "IDNO1_5010":
                            vo.Idno1 = dr[dc].ToString();
                            break;
                        case "IDNO2_5010":
                            vo.Idno2 = dr[dc].ToString();
                            break;
                        case "IDNO3_5010":
                            vo.Idno3 = dr[dc].ToString();
                            break;
                        case "IDNO4_5010":
                            vo.Idno4 = dr[dc].ToString();
                            break;
                        case "IDNO5_5010":
                            vo.Idno5 = dr[dc].ToString();
                            break;
                        case "IDNO6_5010":
                            vo.Idno6 = dr[dc].ToString();
                            break;
                        case "IDNO7_5010":
                            vo.Idno7 = dr[dc].ToString();
                            break;
                        case "IDNO8_5010":
                            vo.Idno8 = dr[dc].ToString();
                            break;
                        case "IDNO9_5010":
                            vo.Idno9 = dr[dc].ToString();
                            break;
                        default:
                            // Moves on to the next column; at the end of the loop body this has
                            // the same effect as break.
                            continue;
                    }
                }
            }
            // Set after the loop, so it follows the flag even when every column was null.
            vo.IsLoaded = populateBaseVO;
        }

        public void PopulateVOWithInstitution(DistributorVO vo, DataRow dr)
        {
            PopulateVO(vo, dr, true);
            InstitutionDO.Instance.populateVO(vo.Institution, dr, false);
        }

        /// <summary>
        /// Returns true whenever the procedure call does not throw, so failures reach the caller
        /// only as exceptions. A null changeUser or LoginName throws NullReferenceException before
        /// the call, and an empty LoginName is sent as null.
        /// </summary>
        public bool Save(DistributorVO distributor, UserVO changeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Must stay first: it is InputOutput and is read back through parameters[0] after the
            // call.
            parameters.Add(SqlHelper.createSqlParameter("@ID_5010", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, distributor.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(distributor.Institution)));
            parameters.Add(SqlHelper.createSqlParameter("@KEY_5010", SqlDbType.NVarChar, 250, distributor.Key));
            parameters.Add(SqlHelper.createSqlParameter("@NAME_5010", SqlDbType.NVarChar, 250, distributor.Name));
            parameters.Add(SqlHelper.createSqlParameter("@ID_5010_PARENT", SqlDbType.UniqueIdentifier, getParameterValue(distributor.Parent)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_5000_DISTRIB", SqlDbType.Int, distributor.SalesDataId));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, changeUser.LoginName.Equals("") ? null : changeUser.LoginName));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_DISTRIBUTORTYPE", SqlDbType.UniqueIdentifier, getParameterValue(distributor.DistributorType)));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO1_5010", SqlDbType.NVarChar, -1, distributor.Idno1));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO2_5010", SqlDbType.NVarChar, -1, distributor.Idno2));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO3_5010", SqlDbType.NVarChar, -1, distributor.Idno3));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO4_5010", SqlDbType.NVarChar, -1, distributor.Idno4));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO5_5010", SqlDbType.NVarChar, -1, distributor.Idno5));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO6_5010", SqlDbType.NVarChar, -1, distributor.Idno6));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO7_5010", SqlDbType.NVarChar, -1, distributor.Idno7));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO8_5010", SqlDbType.NVarChar, -1, distributor.Idno8));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO9_5010", SqlDbType.NVarChar, -1, distributor.Idno9));
            SqlHelper.ExecuteNonQuery("proc_T5010_DISTRIBUTOR_save", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT); ;
            // Only a Guid replaces the id, so a DBNull output leaves distributor.Id unchanged;
            // this is how an id set by the procedure reaches the caller.
            if (parameters[0].Value is Guid)
                distributor.Id = (Guid)parameters[0].Value;
            return true;
        }

        /// <summary>
        /// Looks up by distributor.Id and fills the same object from the first row only. It returns
        /// false with the object untouched when no row comes back. Tables[0] is read without
        /// checking Tables.Count, so a result with no table throws.
        /// </summary>
        public bool Find(DistributorVO distributor)
        {
            SqlParameter param_ID = SqlHelper.createSqlParameter("@ID_5010", SqlDbType.UniqueIdentifier, distributor.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T5010_DISTRIBUTOR_find", new SqlParameter[] { param_ID }, CommandType.StoredProcedure, COMMAND_TIMEOUT); ;

            if (ds.Tables[0].Rows.Count == 0)
                return false;

            PopulateVO(distributor, ds.Tables[0].Rows[0]);
            return true;
        }

        /// <summary>
        /// Builds a fresh object with base fields included (true) and hands it to the other
        /// overload, which sends CreatedDate, CreatedUser, ChangedDate, ChangedUser, Flag and
        /// Origin from the object.
        /// </summary>
        public bool SaveSync(DataRow row)
        {
            try
            {
                DistributorVO distributor = new DistributorVO();

                PopulateVO(distributor, row, true);

                // Guardar o registo

                return SaveSync(distributor);
            }
            catch (Exception e)
            {
                // Attaches the row to the exception and rethrows with throw; so the stack trace is
                // kept. If the exception already has a "Params" entry, Data.Add throws
                // ArgumentException, which then replaces the original.
                e.Data.Add("Params", new DataRow[] { row });
                throw;
            }
        }

        public bool SaveSync(DistributorVO distributor)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_5010", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, distributor.Id));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, getParameterValue(distributor.Institution)));
            parameters.Add(SqlHelper.createSqlParameter("@KEY_5010", SqlDbType.NVarChar, 250, distributor.Key));
            parameters.Add(SqlHelper.createSqlParameter("@ID_5000_DISTRIB", SqlDbType.Int, distributor.SalesDataId));
            parameters.Add(SqlHelper.createSqlParameter("@NAME_5010", SqlDbType.NVarChar, 250, distributor.Name));
            parameters.Add(SqlHelper.createSqlParameter("@ID_5010_PARENT", SqlDbType.UniqueIdentifier, getParameterValue(distributor.Parent)));            
            parameters.Add(SqlHelper.createSqlParameter("@ADDDATE_0001", SqlDbType.DateTime, distributor.CreatedDate));
            parameters.Add(SqlHelper.createSqlParameter("@ADDUSER_0001", SqlDbType.NVarChar, 50, distributor.CreatedUser));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEDATE_0001", SqlDbType.DateTime, distributor.ChangedDate));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, distributor.ChangedUser));
            parameters.Add(SqlHelper.createSqlParameter("@FLAG_0001", SqlDbType.Char, 1, distributor.Flag));
            // The object's convertOriginToChar turns Origin into one character to fit the Char(1)
            // parameter.
            parameters.Add(SqlHelper.createSqlParameter("@ORIGIN_0001", SqlDbType.Char,1, distributor.convertOriginToChar(distributor.Origin)));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_DISTRIBUTORTYPE", SqlDbType.UniqueIdentifier, getParameterValue(distributor.DistributorType)));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO1_5010", SqlDbType.NVarChar, -1, distributor.Idno1));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO2_5010", SqlDbType.NVarChar, -1, distributor.Idno2));
            parameters.Add(SqlHelper.createSqlParameter("@IDNO3_5010", SqlDbType.NVarChar, -1, distributor.Idno3));

            SqlHelper.ExecuteNonQuery("proc_T5010_DISTRIBUTOR_save_sync", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT); ;
            return true;
        }

        /// <summary>
        /// Returns null, not an empty list, when there are no rows, so callers must check for null.
        /// The same flag is sent to the procedure and also picks the populate path: true also fills
        /// each institution and sets IsLoaded true, while false leaves IsLoaded false.
        /// </summary>
        public List<DistributorVO> List(bool loadInstitution)
        {
            SqlParameter param_LoadInstitution = SqlHelper.createSqlParameter("@LOAD_INSTITUTION", SqlDbType.Bit, loadInstitution);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T5010_DISTRIBUTOR_list", new SqlParameter[] { param_LoadInstitution }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return null;

            List<DistributorVO> distributors = new List<DistributorVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DistributorVO distributor = new DistributorVO();

                if (loadInstitution)
                    PopulateVOWithInstitution(distributor, dr);
                else
                    PopulateVO(distributor, dr);

                distributors.Add(distributor);
            }

            return distributors;
        }

        /// <summary>
        /// Unlike List, this returns an empty list when nothing comes back. It always populates
        /// base fields, so every returned object has IsLoaded true.
        /// </summary>
        public List<DistributorVO> ListAT(bool pHideDeactivated)
        {
            SqlParameter param_HideDeactivated = SqlHelper.createSqlParameter("@HIDE_DEACTIVATED", SqlDbType.Bit, pHideDeactivated);
            List<DistributorVO> distributors = new List<DistributorVO>();
            DataSet ds = SqlHelper.ExecuteDataset("proc_T5010_DISTRIBUTOR_list_AT", new SqlParameter[] { param_HideDeactivated }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return distributors;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DistributorVO distributor = new DistributorVO();

                PopulateVO(distributor, dr, true);

                distributors.Add(distributor);
            }

            return distributors;
        }

        /// <summary>
        /// Collects each row's non-null ID_5010_DISTRIBUTOR value in row order and ignores other
        /// columns; duplicates are kept and no rows give an empty list. For example, three rows
        /// with one DBNull cell yield two Guids.
        /// </summary>
        public List<Guid> FindDistributors(Guid ID_Template)
        {
            SqlParameter param_ID = SqlHelper.createSqlParameter("@ID_Template", SqlDbType.UniqueIdentifier, ID_Template);
            List<Guid> IDDistributors = new List<Guid>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0657_TOTEMPLATE_DISTRIBUTOR_findDistributors", new SqlParameter[] { param_ID }, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return IDDistributors;

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    if (dr[dc] != System.DBNull.Value)
                    {
                        switch (dc.ColumnName)
                        {
                            case "ID_5010_DISTRIBUTOR":
                                IDDistributors.Add((Guid)dr[dc]);
                                break;
                        }
                    }
                }
            }
            return IDDistributors;
        }
    }
}
