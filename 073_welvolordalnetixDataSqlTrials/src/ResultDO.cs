/*
 * Maps rows of the result table (number 310) between ADO.NET DataRows and ResultVO objects, and
 * wraps the stored procedures that read those rows. Each reader runs a procedure through
 * SqlHelper.ExecuteDataset and walks the first table's rows. It hands each row either to
 * populateVO, which routes every non-null column through PopulateColumn, or to
 * PopulateWithAllObjects, which also fills the questionnaire, period, trial, cost center and
 * contract objects from the same joined row. TableNo, TableName and PrepareSaveParameters are
 * overrides that supply the base class. Two list methods hand back the raw DataSet without
 * mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Trials;
using Microsoft.Data.SqlClient;
using dalnetix.Core.Values.Trials;
using dalnetix.Data.Sql.Trials;

namespace welvolor.dalnetix.Data.Sql.Trials {
    public class ResultDO : BaseDOgeneric<ResultDO, ResultVO> {
        private static ResultDO _instance = null;

        public ResultDO() { }

        /// <summary>
        /// Creates one shared ResultDO on first read and returns it afterwards. The setter lets any
        /// caller swap in another instance that later reads return. The public constructor still
        /// allows separate instances alongside the shared one.
        /// </summary>
        public static ResultDO Instance {
            get {
                if (_instance == null) {
                    _instance = new ResultDO();
                }
                return _instance;
            }
            set {
                _instance = value;
            }
        }



        /// <summary>
        /// Maps only the table's own columns and leaves base fields unread, so IsLoaded ends up
        /// false.
        /// </summary>
        public void populateVO(ResultVO vo, DataRow dr) {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Copies each non-null column of the row into vo. With populateBaseVO true,
        /// populateBaseValueObject also copies the base fields for every such column.
        /// </summary>
        public void populateVO(ResultVO vo, DataRow dr, bool populateBaseVO) {
            foreach (DataColumn column in dr.Table.Columns) {
                // DBNull columns are skipped, so the matching properties keep whatever value vo
                // already had instead of being cleared.
                if (dr[column] != System.DBNull.Value) {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, column, dr);

                    // Caption is used as the column name. ADO.NET returns ColumnName as the
                    // caption when none is set, so this matches the names in PopulateColumn's
                    // switch.
                    PopulateColumn(vo, column.Caption, dr[column]);
                }
            }
            // IsLoaded mirrors the flag: only a load that included the base fields counts as
            // loaded.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Returns an empty list, never null, when the procedure yields no data set, no table or no
        /// rows. Each row becomes a new ResultVO with base fields included.
        /// </summary>
        public List<ResultVO> ListForDoctorAndQuestionnaire(Guid pQuestionnaireId, Guid pDoctorId) {
            List<ResultVO> results = new List<ResultVO>();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // An empty Guid is passed as null rather than as an id value. The questionnaire id
            // below gets the same mapping.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", System.Data.SqlDbType.UniqueIdentifier, pDoctorId == Guid.Empty ? (Guid?)null : pDoctorId));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0313_QUESTIONNAIRE", System.Data.SqlDbType.UniqueIdentifier, pQuestionnaireId == Guid.Empty ? (Guid?)null : pQuestionnaireId));
            DataSet dSet = SqlHelper.ExecuteDataset("proc_T0310_RESULT_list_for_doc_and_questionnaire", sqlParameters.ToArray(), CommandType.StoredProcedure, CommandTimeout);
            if (dSet == null || dSet.Tables.Count == 0 || dSet.Tables[0].Rows.Count == 0) return results;
            foreach (DataRow row in dSet.Tables[0].Rows) {
                ResultVO result = new ResultVO();
                populateVO(result, row, true);
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Hands back the procedure's DataSet unmapped; callers read its tables and columns
        /// themselves.
        /// </summary>
        public DataSet ListProjectsForDoctor(Guid pDoctorId) {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", System.Data.SqlDbType.UniqueIdentifier, pDoctorId == Guid.Empty ? (Guid?)null : pDoctorId));
            DataSet dSet = SqlHelper.ExecuteDataset("proc_T0310_RESULT_list_projects_for_doctor", sqlParameters.ToArray(), CommandType.StoredProcedure, CommandTimeout);
            return dSet;
        }

        /// <summary>
        /// Both dates go through getParameterValue, while the doctor id uses the same empty-to-null
        /// mapping as the other doctor queries.
        /// </summary>
        public DataSet ListQuestionairesForDoctor(Guid pDoctorId, DateTime pFrom, DateTime pTo) {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", System.Data.SqlDbType.UniqueIdentifier, pDoctorId == Guid.Empty ? (Guid?)null : pDoctorId));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATE_FROM", System.Data.SqlDbType.DateTime, getParameterValue(pFrom)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATE_TO", System.Data.SqlDbType.DateTime, getParameterValue(pTo)));
            DataSet dSet = SqlHelper.ExecuteDataset("proc_T0310_RESULT_list_questionaires_for_doctor", sqlParameters.ToArray(), CommandType.StoredProcedure, CommandTimeout);
            return dSet;
        }

        /// <summary>
        /// 310 is the number that also appears in the _0310 suffix of the column and parameter
        /// names and in the proc_T0310 procedure names.
        /// </summary>
        protected override int TableNo {
            get { return 310; }
        }

        protected override string TableName {
            get { return "RESULT"; }
        }

        /// <summary>
        /// Builds one parameter per stored column, using the same names PopulateColumn reads back,
        /// so a new column needs a case in both places. PAT_CODE_IN_TRIAL and PATIENT_TRIAL_NUMBER
        /// have no parameter here and arrive only in rows that procedures return.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(ResultVO values) {
            List<SqlParameter> list = new List<SqlParameter>() {
                SqlHelper.createSqlParameter("@ID_0310", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values)),
                SqlHelper.createSqlParameter("@STATE_0310", System.Data.SqlDbType.Char, values.State),
                SqlHelper.createSqlParameter("@FILLSTART_0310", System.Data.SqlDbType.DateTime, getParameterValue(values.FillStart)),
                SqlHelper.createSqlParameter("@FILLEND_0310", System.Data.SqlDbType.DateTime, getParameterValue(values.FillEnd)),
                SqlHelper.createSqlParameter("@FILLDEADLINE_0310", System.Data.SqlDbType.DateTime, getParameterValue(values.FillDeadline)),
                SqlHelper.createSqlParameter("@DOCNOTIFIED_0310", System.Data.SqlDbType.DateTime, getParameterValue(values.DocNotified)),
                SqlHelper.createSqlParameter("@REPNOTIFIED_0310", System.Data.SqlDbType.DateTime, getParameterValue(values.RepNotified)),
                SqlHelper.createSqlParameter("@ID_0009_PATIENT", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.Patient)),
                SqlHelper.createSqlParameter("@ID_0010_PERSON", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.DoctorId)),
                SqlHelper.createSqlParameter("@ID_0313_QUESTIONNAIRE", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(values.Questionnaire)),
                SqlHelper.createSqlParameter("@PAYABLE_0310", System.Data.SqlDbType.Int, getParameterValue(values.Payable))
            };
            return list;
        }
        /// <summary>
        /// Sets the property that matches one column name. Names not in the switch are ignored,
        /// which lets joined rows carry columns of other tables. The casts are unboxing
        /// conversions, so a column of a different stored type throws InvalidCastException; for
        /// example, a bigint in PAYABLE_0310 boxes as long and fails the int cast.
        /// </summary>
        public override void PopulateColumn(dalnetix.Core.Values.Trials.ResultVO vo, string columnName, object value) {
            switch (columnName) {
                case "ID_0310":
                    vo.Id = (Guid)value;
                    break;
                case "STATE_0310":
                    vo.State = value.ToString();
                    break;
                case "FILLSTART_0310":
                    // A boxed DateTime unboxes to DateTime? directly. populateVO filters out
                    // DBNull before it calls this.
                    vo.FillStart = (DateTime?)value;
                    break;
                case "FILLEND_0310":
                    vo.FillEnd = (DateTime?)value;
                    break;
                case "FILLDEADLINE_0310":
                    vo.FillDeadline = (DateTime?)value;
                    break;
                case "DOCNOTIFIED_0310":
                    vo.DocNotified = (DateTime?)value;
                    break;
                case "REPNOTIFIED_0310":
                    vo.RepNotified = (DateTime?)value;
                    break;
                case "ID_0009_PATIENT":
                    // The row carries only the patient's id, so a PatientVO shell is built around
                    // it. The questionnaire below is handled the same way.
                    vo.Patient = new dalnetix.Core.Values.Trials.PatientVO((Guid)value);
                    break;
                case "ID_0010_PERSON":
                    vo.DoctorId = (Guid)value;
                    break;
                case "ID_0313_QUESTIONNAIRE":
                    vo.Questionnaire = new dalnetix.Core.Values.Trials.TrialQuestionaireVO((Guid)value);
                    break;
                case "PAYABLE_0310":
                    vo.Payable = (int)value;
                    break;
                case "PAT_CODE_IN_TRIAL":
                    vo.PatientInTrialCode = value.ToString();
                    break;
                case "PATIENT_TRIAL_NUMBER":
                    vo.PatientInTrialNumber = value.ToString();
                    break;

            }
        }

        /// <summary>
        /// Fills vo and its nested objects from one joined row. Each sub-mapper reads the same row
        /// and picks out its own column names. A level is filled only when the level above left its
        /// reference non-null. For example, TrialDO.populateVO creates CostCenter only when
        /// ID_0700_COSTCENTER is non-null, so a row without that column stops at the trial.
        /// </summary>
        private void PopulateWithAllObjects(ResultVO vo, DataRow row) {
            PopulateVO(vo, row, true);
            //QUESTIONARE
            if (vo.Questionnaire != null) {
                TrialQuestionaireDO.Instance.populateVO(vo.Questionnaire, row);
                //TRIAL PERIOD
                if (vo.Questionnaire.Period != null) {
                    TrialPeriodDO.Instance.populateVO(vo.Questionnaire.Period, row);
                    //TRIAL
                    if (vo.Questionnaire.Period.Trial != null) {
                        // TrialDO's two-argument overload is used, so the nested trial's IsLoaded
                        // stays false.
                        TrialDO.Instance.populateVO(vo.Questionnaire.Period.Trial, row);
                        //COST CENTER
                        if (vo.Questionnaire.Period.Trial.CostCenter != null) {
                            TelsaVio.Data.Sql.Finance.CostCenterDO.Instance.populateVO(vo.Questionnaire.Period.Trial.CostCenter, row);
                        }
                    }
                }
                //CONTRACT TRIAL RESULT
                ContractTrialResultVO ctrVO = new ContractTrialResultVO();
                ContractTrialResultDO.Instance.PopulateVO(ctrVO, row, false);
                if (ctrVO.TrialResultId != default(Guid)) {
                    vo.ContractTrialResult = ctrVO;
                }
            }
        }

        /// <summary>
        /// Runs the payment procedure with no parameters and maps every returned row with all its
        /// nested objects through PopulateWithAllObjects.
        /// </summary>
        public List<ResultVO> SuitableToPay() {
            DataSet dSet = SqlHelper.ExecuteDataset("proc_T0310_RESULT_suitable_for_pay", null, CommandType.StoredProcedure, CommandTimeout);
            List<ResultVO> results = new List<ResultVO>();
            foreach (DataRow row in dSet.Tables[0].Rows) {
                ResultVO result = new ResultVO();
                PopulateWithAllObjects(result, row);
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Uses the same full mapping as SuitableToPay, filtered by person and contract. Empty ids
        /// are passed as null.
        /// </summary>
        public List<ResultVO> ListQuestionairesForContract(Guid pPersonId, Guid pContractId) {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0010_PERSON", System.Data.SqlDbType.UniqueIdentifier, pPersonId == Guid.Empty ? (Guid?)null : pPersonId));
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_3100_CONTRACT", System.Data.SqlDbType.UniqueIdentifier, pContractId == Guid.Empty ? (Guid?)null : pContractId));
            DataSet dSet = SqlHelper.ExecuteDataset("proc_T0310_RESULT_list_quest_for_contract_and_person", sqlParameters.ToArray(), CommandType.StoredProcedure, CommandTimeout);
            List<ResultVO> results = new List<ResultVO>();
            foreach (DataRow row in dSet.Tables[0].Rows) {
                ResultVO result = new ResultVO();
                PopulateWithAllObjects(result, row);
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// When ploadSubObject is false, the base Find runs first. The subobject procedure then
        /// runs in both cases and, on a single-row result, writes the joined data over Values.
        /// </summary>
        public void Find(ResultVO Values, bool ploadSubObject) {
            if (!ploadSubObject) {
                base.Find(Values);
            }
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // The value object itself goes through getParameterValue, as it does for @ID_0310 in
            // PrepareSaveParameters.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0310_RESULT", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(Values)));
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0310_RESULT_find_with_subobjects", sqlParameters.ToArray(), CommandType.StoredProcedure, CommandTimeout);
            // Only exactly one table with exactly one row fills Values. Otherwise the caller's
            // object is marked as not loaded, so the caller can see that nothing was found.
            if (ds.Tables.Count == 1 && ds.Tables[0].Rows.Count == 1) {
                PopulateWithAllObjects(Values, ds.Tables[0].Rows[0]); 
            } else {
                if (Values != null) Values.IsLoaded = false;
                Values = null;
            }
        }
    }
}
