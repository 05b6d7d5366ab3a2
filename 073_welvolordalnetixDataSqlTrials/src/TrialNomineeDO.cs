/*
 * Maps trial nominee rows (table 0323) into TrialNomineeVO objects and lists the nominees of one
 * trial. ListForTrial passes the trial through getParameterValue and runs the list procedure. It
 * maps each row with populateVO, base fields included, and returns an empty list when nothing
 * comes back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values.Trials;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.Trials
{
    public class TrialNomineeDO : BaseDO
    {
        private static TrialNomineeDO _instance = null;

       
        private TrialNomineeDO()
        {
        }

        /// <summary>
        /// Created lazily on first read. The setter replaces the shared instance for every later
        /// caller.
        /// </summary>
        public static TrialNomineeDO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TrialNomineeDO();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }


        /// <summary>
        /// Maps without base fields, which leaves IsLoaded false.
        /// </summary>
        public void populateVO(TrialNomineeVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        public void populateVO(TrialNomineeVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                // Null columns are skipped, so the matching references keep their previous values.
                if (dr[column] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, column, dr);

                    switch (column.ColumnName)
                    {
                        case "ID_0323":
                            vo.Id = (Guid)dr[column];
                            break;
                        case "ID_0010_DOCTOR":
                            // The doctor and the nominator each become a separate id-only
                            // PersonVO. The trial is likewise only an id shell.
                            vo.DocPerson = new PersonVO((Guid)dr[column]);
                            break;
                        case "ID_0305_CLINICALTRIAL":
                            vo.Trial = new TrialVO((Guid)dr[column]);
                            break;
                        case "ID_0010_NOMINATOR":
                            vo.NominatorPerson = new PersonVO((Guid)dr[column]);
                            break;
                    }
                }
            }

            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Returns an empty list, never null, when no data set, table or row came back.
        /// </summary>
        public List<TrialNomineeVO> ListForTrial(TrialVO pTrial)
        {
            List<TrialNomineeVO> results = new List<TrialNomineeVO>();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", System.Data.SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));
            DataSet dSet = SqlHelper.ExecuteDataset("proc_T0323_NOMINEE_list_for_trial", sqlParameters.ToArray(), CommandType.StoredProcedure, CommandTimeout);
            if (dSet == null || dSet.Tables.Count == 0 || dSet.Tables[0].Rows.Count == 0) return results;
            foreach (DataRow row in dSet.Tables[0].Rows)
            {
                TrialNomineeVO result = new TrialNomineeVO();
                populateVO(result, row, true);
                results.Add(result);
            }
            return results;
        }


    }
}
