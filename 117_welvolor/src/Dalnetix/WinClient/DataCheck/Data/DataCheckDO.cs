using Dalnetix.WinClient.DataCheck.Value;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Data
{
    /// <summary>
    /// Read-only mapping of DATACHECK rows (the checks a role runs) to data check values; the column
    /// suffix 0190 matches TableNo.
    /// </summary>
    public class DataCheckDO : BaseDOgeneric<DataCheckDO, DataCheckVO>
    {
        protected override int TableNo { get { return 190; } }
        protected override string TableName { get { return "DATACHECK"; } }

        public override void PopulateColumn(DataCheckVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0190":
                    vo.Id = (Guid)value;
                    break;
                case "NAME_0190":
                    vo.Name = (string)value;
                    break;
                case "SCRIPT_0190":
                    vo.Script = (string)value;
                    break;
                case "ACTIVE_0190":
                    vo.Active = Convert.ToBoolean(value);
                    break;
                case "ALTERNATIVEKEYSQLTEMPLATE_0190":
                    vo.AlternativeKeySqlTemplate = (string)value;
                    break;
                case "ID_0023_SECTION":
                    // Read like the role's section: the type row's key names the section.
                    TypeVO sectionType = SqlConnector.CnnProvider.GetObjectFromCache<TypeVO>((Guid)value, delegate
                    {
                        return TypeDO.Instance.find((Guid)value, TypeVO.TypeGroup.SectionType);
                    });
                    if (sectionType != null)
                    {
                        vo.Section = (SectionType)Enum.Parse(typeof(SectionType), sectionType.TypeKey);
                    }
                    break;
            }
        }

        /// <summary>
        /// Loads the checks with their parameters and translations. rangeFrom and rangeTo are sent
        /// only when both are given; one alone is ignored, an inverted range throws.
        /// </summary>
        public List<DataCheckVO> ListWithDetails(uint? rangeFrom = null, uint? rangeTo = null)
        {
            var parameters = new List<SqlParameter>();
            if (rangeFrom.HasValue && rangeTo.HasValue)
            {
                if (rangeFrom > rangeTo)
                    throw new TelsaVio.Shared.BaseException("Stored procedure proc_T0190_DATACHECK_List_with_details invalid \"rangeFrom, rangeTo\" parameters");
                parameters.Add(SqlHelper.createSqlParameter("@FROM", SqlDbType.Int, getParameterValue(rangeFrom)));
                parameters.Add(SqlHelper.createSqlParameter("@TO", SqlDbType.Int, getParameterValue(rangeTo)));
            }

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0190_DATACHECK_List_with_details", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Tables: 0 checks, 1 their parameters, 2 their translation links, 3 the translations.
            if (ds == null || ds.Tables.Count != 4)
                return new List<DataCheckVO>();

            var dataChecks = ds.Tables[0].Rows.Cast<DataRow>().Select(row => PopulateVO(row, true)).ToList();
            var dataCheckParameters = ds.Tables[1].Rows.Cast<DataRow>().Select(row => DataCheckParameterDO.Instance.PopulateVO(row, true)).ToList();
            var dataCheckTranslations = ds.Tables[2].Rows.Cast<DataRow>().Select(row => DataCheckTranslationDO.Instance.PopulateVO(row, true)).ToList();
            var translations = ds.Tables[3].Rows.Cast<DataRow>().Select(row => TranslationDO.Instance.PopulateVO(row, true)).ToList();

            // A link whose translation row is missing keeps its Id-only placeholder.
            foreach (var dataCheckTranslation in dataCheckTranslations)
                dataCheckTranslation.Translation = translations.FirstOrDefault(t => t.Id == dataCheckTranslation.Translation.Id) ?? dataCheckTranslation.Translation;

            foreach (var dataCheck in dataChecks)
            {
                dataCheck.Parameters = dataCheckParameters.Where(p => p.DataCheck.Id == dataCheck.Id).ToList();
                dataCheck.DataCheckTranslations = dataCheckTranslations.Where(t => t.DataCheck.Id == dataCheck.Id).ToList();
                dataCheck.Translations = dataCheck.DataCheckTranslations.Select(t => t.Translation).ToList();
            }

            return dataChecks;
        }

        /// <summary>
        /// Date range (MinDate, MaxDate) and GeoUnitId of the sales-data rows with the given ids,
        /// one row per period and geounit, read through the check's key (its
        /// AlternativeKeySqlTemplate when it has one). The ids go as one comma-separated parameter.
        /// </summary>
        public DataSet ListSalesDataPeriods(DataCheckVO dataCheck, IEnumerable<string> ids)
        {
            var parameters = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0190", SqlDbType.UniqueIdentifier, getParameterValue(dataCheck)),
                SqlHelper.createSqlParameter("@IDS", SqlDbType.NVarChar, -1, string.Join(",", ids ?? Enumerable.Empty<string>()))
            };
            return SqlHelper.ExecuteDataset("proc_T0190_DATACHECK_List_SalesData_Periods", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        protected override List<SqlParameter> PrepareSaveParameters(DataCheckVO values)
        {
            // The checks are defined on the server; the client only reads them.
            throw new NotSupportedException("Saving data checks is not supported.");
        }
    }
}
