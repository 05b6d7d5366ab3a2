/*
 * Maps rows of the MODULESETTING table to ModuleSettingVO objects and builds the parameter list
 * for saving one, on top of the generic base data-object class. PopulateVO runs the base
 * population and then fills the validity fields. PopulateColumn fills one property for each column
 * name it knows. FindByKey and FindByKeyAsync call the same stored procedure and fill the caller's
 * VO from the first returned row, reporting with a bool whether a row was found.
 * FindBySearchParameter returns plain search rows instead of full VOs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Xml.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;

namespace welvolor.dalnetix.Data.Sql
{
    public class ModuleSettingDO : BaseDOgeneric<ModuleSettingDO, ModuleSettingVO>
    {
        protected override int TableNo
        {
            get { return 55; }
        }

        protected override string TableName
        {
            get { return "MODULESETTING"; }
        }

        public override void PopulateVO(ModuleSettingVO vo, DataRow dr, bool populateBaseVO = false)
        {
            base.PopulateVO(vo, dr, populateBaseVO);
            // TableNo 55 formatted with "0000" gives "0055", the suffix every column name of this
            // table carries.
            base.populateValidity(vo, dr, TableNo.ToString("0000"));
        }

        public override void PopulateColumn(ModuleSettingVO vo, string columnName, object value)
        {
            // Column names not listed here are ignored. Each cast assumes the value already has
            // that type, so a Guid column holding anything else throws InvalidCastException.
            switch (columnName)
            {
                case "ID_0055": vo.Id = (Guid)value; break;
                case "KEY_0055": vo.Key = value.ToString(); break;

                case "ID_0023_APPLICATION": vo.Application = new ApplicationTypeVO((Guid)value); break;
                case "ID_0023_SECTION": vo.Section = new SectionTypeVO((Guid)value); break;
                
                case "DESC_0055": vo.Description = value.ToString(); break;

                case "VALUE_0055": vo.Value = value.ToString(); break;
                // The XML is parsed into Data and the raw text is also kept in StringData.
                // Malformed XML makes XDocument.Parse throw before either property is set.
                case "DATA_0055": vo.Data = XDocument.Parse(value.ToString()); vo.StringData=value.ToString(); break;
                
                case "SCHEMA_0055": vo.Schema = value.ToString(); break;

                case "ADMINISTRABLE_0055": vo.Managed = getBooleanValue(value); break;
                case "CLIENT_ADMINISTRABLE_0055": vo.ClientAdministrable = getBooleanValue(value); break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(ModuleSettingVO values)
        {
            // The ID is InputOutput so a value written by the procedure can be read back after
            // execution. Data.ToString() needs Data to be non-null.
            List<SqlParameter> parameterList = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0055", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),

                SqlHelper.createSqlParameter("@ID_0023_APPLICATION", SqlDbType.UniqueIdentifier, getParameterValue(values.Application)),
                SqlHelper.createSqlParameter("@ID_0023_SECTION", SqlDbType.UniqueIdentifier, getParameterValue(values.Section)),
                
                SqlHelper.createSqlParameter("@KEY_0055", SqlDbType.NVarChar, 250, values.Key),
                SqlHelper.createSqlParameter("@DESC_0055", SqlDbType.NVarChar, 2000, values.Description),
                
                SqlHelper.createSqlParameter("@VALUE_0055", SqlDbType.NVarChar, 1000, values.Value),
                SqlHelper.createSqlParameter("@DATA_0055", SqlDbType.Xml, values.Data.ToString()),

                SqlHelper.createSqlParameter("@VALIDFROM_0055", SqlDbType.DateTime, getParameterValue(values.ValidFrom)),
                SqlHelper.createSqlParameter("@VALIDTO_0055", SqlDbType.DateTime, getParameterValue(values.ValidTo)),
                
                SqlHelper.createSqlParameter("@CLIENT_ADMINISTRABLE_0055", SqlDbType.Bit, getParameterValue(values.ClientAdministrable))
            };

            return parameterList;
        }

        public async Task<bool> FindByKeyAsync(ModuleSettingVO vo, string key)
        {
            var sqlSearchKey = SqlHelper.createSqlParameter("@KEY_0055", SqlDbType.NVarChar, 250, key);

            // ConfigureAwait(false) lets the continuation run without returning to the captured
            // context.
            var dataset = await SqlHelper.ExecuteDataSetAsync("proc_T0055_MODULESETTING_findByKey", new[] { sqlSearchKey }, CommandType.StoredProcedure).ConfigureAwait(false);
            // A null dataset, a missing table or zero rows all return false and leave vo
            // untouched.
            if (dataset == null || dataset.Tables.Count == 0 || dataset.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            // Only the first row is used, so any further rows for the same key are ignored.
            PopulateVO(vo, dataset.Tables[0].Rows[0],true);
            return true;
        }

        /// <summary>
        /// Synchronous counterpart of FindByKeyAsync, with the same procedure, checks and result.
        /// </summary>
        public bool FindByKey(ModuleSettingVO vo, string key)
        {
            var sqlSearchKey = SqlHelper.createSqlParameter("@KEY_0055", SqlDbType.NVarChar, 250, key);

            var dataset = SqlHelper.ExecuteDataset("proc_T0055_MODULESETTING_findByKey", new[] { sqlSearchKey }, CommandType.StoredProcedure);
            if (dataset == null || dataset.Tables.Count == 0 || dataset.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            PopulateVO(vo, dataset.Tables[0].Rows[0], true);
            return true;
        }

        public List<ModuleSettingsSearchVO> FindBySearchParameter(string param)
        {
            var parameter = SqlHelper.createSqlParameter("@Parameter", SqlDbType.NVarChar, 250, param);

            var dataset = SqlHelper.ExecuteDataset("proc_T0055_MODULESETTING_search", new[] { parameter }, CommandType.StoredProcedure);

            var result = new List<ModuleSettingsSearchVO>();
            // Tables[0] is read without the null and count checks the find methods use. Each row
            // yields one item, and a DBNull column becomes an empty string through ToString().
            foreach (DataRow dr in dataset.Tables[0].Rows)
            {
                var item = new ModuleSettingsSearchVO();
                item.ModuleSettingId = dr["ModuleSettingId"].ToString();
                item.SectionKey = dr["SectionKey"].ToString();
                item.Title = dr["Title"].ToString();
                item.ApplicationName = dr["ApplicationName"].ToString();
                item.SectionName = dr["SectionName"].ToString();
                result.Add(item);
            }

            return result;
        }

    }
}
