/*
 * Maps the question-option result sets into TrialQuestionOptionVO objects through one shared
 * instance that is created on first use. Each list method runs a stored procedure, reads only the
 * first table of the returned DataSet and passes every row to populateVO with base fields turned
 * on. As a result, every object those methods return has IsLoaded set to true. populateVO walks
 * the row's columns, skips database nulls and copies the columns it recognises. The owning
 * question is stored as a new TrialQuestionVO built from the foreign-key Guid alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Trials;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.Trials
{
    //T0314_QUESTIONOPTION    
    public class TrialQuestionOptionDO:BaseDO
    {
        /// <summary>
        /// Backing field for Instance. It stays null until the first get and can be replaced
        /// through the setter.
        /// </summary>
        private static TrialQuestionOptionDO _instance = null;

	    private TrialQuestionOptionDO()
	    {}

        #region Properties
        /// <summary>
        /// The getter creates the object on first access and returns that same object afterwards.
        /// Assigning a value replaces it for every later caller, and assigning null makes the next
        /// get build a fresh one.
        /// </summary>
        public static TrialQuestionOptionDO Instance
        {
            get
            {
                if (_instance == null) {
                    _instance = new TrialQuestionOptionDO();
                }
                return _instance;
            }
            set { _instance = value; }
        }

        #endregion

        /// <summary>
        /// Copies only the columns named in the switch and leaves base fields untouched, so the
        /// object ends with IsLoaded false.
        /// </summary>
        public void populateVO(TrialQuestionOptionVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }
        public void populateVO(TrialQuestionOptionVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                // A database null is skipped before both the base copy and the switch, so the
                // matching property keeps whatever value the object already had.
                if (dr[col] == DBNull.Value)
                    continue;

                // When requested, every non-null column also goes to the base class, so columns
                // outside the switch can still be copied there.
                if (populateBaseVO)
                    base.populateBaseValueObject(vo, col, dr);

                switch (col.ColumnName)
                {
                    case "ID_0314"://TrialQuestionOptionVO_ID
                        vo.Id = (Guid)dr[col];
                        break;
                    case "ORDER_0314":
                        // The value is read through its text form, so it must be a whole number
                        // from 0 to 255. For example, 12 becomes 12, while 300 or -1 makes
                        // byte.Parse throw.
                        vo.Order = byte.Parse(dr[col].ToString());
                        break;
                    case "TEXT_0314":
                        vo.Text = dr[col].ToString();
                        break;
                    case "ID_0312_QUESTION":
                        vo.Question = new TrialQuestionVO((Guid)dr[col]);
                        break;
                }
            }
            // IsLoaded follows the flag rather than what was found, so it is true after a
            // base-populating call even when every column was null.
            vo.IsLoaded = populateBaseVO;
        }
        
        public List<TrialQuestionOptionVO> List()
        {
            List<TrialQuestionOptionVO> list = new List<TrialQuestionOptionVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0314_QUESTIONOPTION_list", null, CommandType.StoredProcedure, SQL_COMMAND_TIMEOUT_300_S);
            // A missing DataSet, one with no tables, or an empty first table all give back the
            // empty list rather than null.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow item in ds.Tables[0].Rows)
            {
                TrialQuestionOptionVO vo = new TrialQuestionOptionVO();
                populateVO(vo, item, true);
                list.Add(vo);
            }

            return list;
        }

        public List<TrialQuestionOptionVO> ListForTrial(TrialVO pTrial)
        {
            List<TrialQuestionOptionVO> list = new List<TrialQuestionOptionVO>();

            List<SqlParameter> lstParams = new List<SqlParameter>();
            // The trial goes through getParameterValue and is sent as a uniqueidentifier to filter
            // options by clinical trial.
            lstParams.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0314_QUESTIONOPTION_list_for_trial", lstParams.ToArray(), CommandType.StoredProcedure, SQL_COMMAND_TIMEOUT_300_S);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow item in ds.Tables[0].Rows)
            {
                TrialQuestionOptionVO vo = new TrialQuestionOptionVO();
                populateVO(vo, item, true);
                list.Add(vo);
            }

            return list;
        }
    }
}
