/*
 * Business-layer entry point for data checks. It reads data checks, check runs and run items from
 * the business and data-access objects and turns each record into a view object through
 * DataCheckFactory. Where the caller asks for it, the result is then passed through the RPE
 * helpers, which overlay pending edits on the stored values. ValidateDataCheck expands parameter
 * placeholders into subqueries and hands the script to AuditBO.CheckScript. When that check fails,
 * it tests each parameter's SQL on its own to report which parts fail. Every DataCheckBO method
 * except Instance rethrows failures as BusinessException, keeping the original as the inner
 * exception. DbConnectionTestBO opens a single connection to check that the main database can be
 * reached.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.BLL.CoreData;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.DataCheck;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.RPE;
using System.Linq;
using Dalnetix.WinClient.DataCheck.Data;
using Dalnetix.WinClient.DataCheck.Business;
using welvolor.dalnetix.Core.Objects;
using DataCheckBusinessBO = Dalnetix.WinClient.DataCheck.Business.DataCheckBO;
using TypeGroupVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeGroupVO;

namespace Welvolor.Dalnetix.AdminTool.BLL{
    /// <summary>
    /// Reached only through Instance because the constructor is private. Its only fields are
    /// static: the instance itself and the predefined parameter table.
    /// </summary>
    public class DataCheckBO : BaseBO{
        private static DataCheckBO _instance;
        private DataCheckBO(){
        }
        /// <summary>
        /// Creates the instance on the first read and returns that same object on every later read.
        /// </summary>
        public static DataCheckBO Instance{
            get{
                if (_instance == null)
                    _instance = new DataCheckBO();
                return _instance;
            }
        }

        /// <summary>
        /// Maps every row from DataCheckBusinessBO.List through CreateDataCheck. When there are no
        /// rows it returns null, not an empty list, so callers must check for null. List(false)
        /// does the same mapping but returns an empty list instead.
        /// </summary>
        public List<DataCheckVO> GetDataChecks()
        {
            try
            {
                List<DataCheckVO> list = new List<DataCheckVO>();
                var values = DataCheckBusinessBO.List();
                foreach (var item in values)
                {
                    var model = DataCheckFactory.CreateDataCheck(item);
                    list.Add(model);
                }
                return (list.Count > 0) ? list : null;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Placeholder names paired with the SQL that replaces them in PrepareParametrizedScript.
        /// Each value is inserted wrapped in parentheses, so it stands in the script as a subquery
        /// expression.
        /// </summary>
        private static Dictionary<string, string> PredefinedParameters = new Dictionary<string, string>
        {
            {"@USER_ID","Select CAST(VALUE_0099 as uniqueidentifier) from T0099_SYSINFO where KEY_0099 = 'DB_OWNER_ID'"},
            { "@PROFILES_LIST", "Select ID_0061 from vw_T0061_DFITEM where KEY_0061 like '%ANALYTICAL%' AND IS_DYNAMIC_0061 <> 1" },
        };


        /// <summary>
        /// Unlike GetDataChecks, this returns an empty list when nothing matches. When RPEData is
        /// set, the mapped list goes through ApplyChangesToList before it is returned.
        /// </summary>
        public List<DataCheckVO> GetDataChecksWithDetails(uint? from = null, uint? to = null, bool RPEData = false)
        {
            try
            {
                List<DataCheckVO> list = new List<DataCheckVO>();
                var values = DataCheckBusinessBO.ListWithDetails(from, to);

                foreach (var item in values)
                {
                    var model = DataCheckFactory.CreateDataCheckWithDetails(item);
                    list.Add(model);
                }

                if (RPEData)
                    list = ApplyChangesToList(list, null);

                return list;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<DataCheckRunVO> GetDataCheckRunsWithDetails(DateTime dateFrom, DateTime dateTo, uint? rangeFrom = null, uint? rangeTo = null)
        {
            try
            {
                List<DataCheckRunVO> list = new List<DataCheckRunVO>();
                var values = DataCheckRunBO.ListWithDetails(dateFrom, dateTo, rangeFrom, rangeTo);
                // Both type lists are loaded once, before the loop, and handed to the factory for
                // every run, so the lookups are not repeated for each row.
                var dataScopeTypes = CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.SectionType, Guid.Empty, true);
                var driverTypes = CoreDataBO.Instance.ListTypes(TypeGroupVO.TypeGroup.DataCheckScheduleType, Guid.Empty, true);

                foreach (var item in values)
                {
                    var model = DataCheckFactory.CreateDataCheckRunWithDetails(item, dataScopeTypes, driverTypes);
                    list.Add(model);
                }

                return list;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<DataCheckRunDto> GetDataCheckRunDtos(DateTime From, DateTime To) {
            try {
                // ToList runs the query and the mapping inside the try, so failures during
                // enumeration are also wrapped as BusinessException.
                return DataCheckRunBO.ListDtos(From, To)
                .Select(DataCheckFactory.CreateDataCheckRunDto).ToList();
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        static string PreparePersonalizedQuery(string query, Guid userId) {
            string result = query.Replace("@ID_0090_USER", $"'{userId}'");
            return result;
        }


        /// <summary>
        /// Returns true with an empty message when the expanded script passes AuditBO.CheckScript.
        /// Otherwise it returns false with a message listing the failing parts. SQLScript is a
        /// value parameter, so the expansion changes only this method's copy, never the caller's
        /// string. A null parameters list throws inside the try and reaches the caller as
        /// BusinessException.
        /// </summary>
        public virtual bool ValidateDataCheck(string SQLScript, List<DataCheckParamVO> parameters, out string errorMessage){
            var errorMsgBldr = new StringBuilder();

            try
            {
                PrepareParametrizedScript(ref SQLScript, parameters);
                if (AuditBO.CheckScript(false, SQLScript)) {
                    errorMessage = string.Empty;
                    return true;
                }

                // Set as soon as any parameter's DefaultSQL fails on its own; if none fails, the
                // main script is blamed instead. Example: if @A fails and @B passes, the message
                // is a newline followed by "* Invalid @A parameter", with no main-script line.
                var lastResult = false;
                foreach (var item in parameters)
                {
                    if (!AuditBO.CheckScript(false, item.DefaultSQL))
                    {
                        lastResult = true;
                        errorMsgBldr.AppendFormat("\n* Invalid {0} parameter", item.Name);
                    }
                }

                if (!lastResult) 
                    errorMsgBldr.AppendFormat("\n* Error in main SQL script");

                errorMessage = errorMsgBldr.ToString();
                return false;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        private static void PrepareParametrizedScript(ref string SQLScript, IList<DataCheckParamVO> parameters)
        {
            foreach (var param in parameters)
            {
                SQLScript = SQLScript.Replace(param.Name, string.Format("({0})", param.DefaultSQL));
            }

            // The predefined pass runs only if an @ is still present after the user parameters are
            // expanded.
            if (SQLScript.Contains("@")) {
                //apply predefined parameters
                foreach (var item in PredefinedParameters)
                {
                    SQLScript = SQLScript.Replace(item.Key, string.Format("({0})", item.Value));
                }
            }
        }

        public List<DataCheckRunItemDto> GetDataCheckRunItemDtos(Guid DataCheckRunId) {
            try {
                // As with the run DTOs, ToList keeps the enumeration inside the try.
                return DataCheckRunItemBO.ListDtosForRun(DataCheckRunId)
                .Select(DataCheckFactory.CreateDataCheckRunItem).ToList();
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Same mapping as GetDataChecks, but an empty result stays an empty list. When applyRPE is
        /// set, the ApplyChangesToList extension is applied to the result.
        /// </summary>
        public List<DataCheckVO> List(bool applyRPE)
        {
            try
            {
                var values = DataCheckBusinessBO.List();
                var result = values.Select(DataCheckFactory.CreateDataCheck).ToList();

                if (applyRPE)
                    result = result.ApplyChangesToList();

                return result;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public DataCheckVO GetDataCheckForDetail(Guid DataCheckId, bool applyRPE) {
            try {

                var bo = new DataCheckBusinessBO();
                
                // find reports whether the id was loaded; on success the record is read from
                // bo.Values below.
                var found = bo.find(DataCheckId);
                if (!found)
                    return null;

                var trbo = new TranslationBO();
                // All translation links are listed and filtered in memory by data check id. Each
                // match is reloaded through TranslationBO.Find by its translation id before
                // mapping, so the view object gets the loaded translation.
                var translations = DataCheckTranslationBO.List()
                    .Where(tran => tran.DataCheck.Id == DataCheckId)
                        .Select(tran => {
                            tran.Translation = trbo.Find(new welvolor.dalnetix.Core.Values.TranslationVO(tran.Translation.Id));
                            return DataCheckFactory.CreateDataCheckTranslation(tran);
                        }).ToList();


                var value = DataCheckFactory.CreateDataCheck(bo.Values);

                value.Translations = translations;

                // Parameters are filtered the same way, from the full parameter list.
                var parameters = DataCheckParameterBO.List()
                    .Where(param => param.DataCheck.Id == DataCheckId)
                        .Select(DataCheckFactory.CreateDataCheckParam).ToList();

                value.Parameters = parameters;

                // The RPE overlay runs last, after translations and parameters are attached, so it
                // receives the fully built item.
                if (applyRPE)
                    value = value.ApplyChangesToItem();

                return value;
            }
            catch (Exception ex) {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// Opens a connection with SqlConnector.ConnectionString and disposes of it at once. A failure
    /// to connect reaches the caller as the SqlClient exception itself, not as BusinessException;
    /// returning normally means the open succeeded.
    /// </summary>
    public static class DbConnectionTestBO
    {
        public static void TryConnectToMainDb()
        {
            using (var conn = new Microsoft.Data.SqlClient.SqlConnection(TelsaVio.Data.Sql.SqlConnector.ConnectionString))
            {
                conn.Open();
            }
        }
    }
}
