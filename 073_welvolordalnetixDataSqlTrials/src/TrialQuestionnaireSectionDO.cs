/*
 * Maps questionnaire-section rows into TrialQuestionnaireSectionVO objects through one shared
 * instance that is created on first use. Both list methods call a stored procedure, take only the
 * first table of the result and feed each row to populateVO with base fields turned on, so each
 * returned section is marked loaded. populateVO copies the non-null columns it knows. Section
 * type, questionnaire and parent section become new value objects that carry only their Guid. A
 * parent section therefore points to a bare reference, and nested sections are not resolved here.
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
    //T0316_QUESTSECTION
    public class TrialQuestionnaireSectionDO:BaseDO
    {
        /// <summary>
        /// Backing field for Instance. It stays null until the first get and can be swapped through
        /// the setter.
        /// </summary>
        private static TrialQuestionnaireSectionDO _instance = null;

	    private TrialQuestionnaireSectionDO()
	    {}

        #region Properties
        /// <summary>
        /// Builds the object on the first get and then keeps returning it. A value assigned through
        /// the setter is what every later caller receives.
        /// </summary>
        public static TrialQuestionnaireSectionDO Instance
        {
            get
            {
                if (_instance == null) {
                    _instance = new TrialQuestionnaireSectionDO();
                }
                return _instance;
            }
            set { _instance = value; }
        }

        #endregion

        /// <summary>
        /// Copies only the switch columns and leaves base fields alone, so IsLoaded ends false.
        /// </summary>
        public void populateVO(TrialQuestionnaireSectionVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }
        public void populateVO(TrialQuestionnaireSectionVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                // A null column is skipped entirely, so the property it maps to keeps its existing
                // value and the base class never sees it.
                if (dr[col] == DBNull.Value)
                    continue;

                // With the flag set, each non-null column is also offered to the base class before
                // the switch runs.
                if (populateBaseVO)
                    base.populateBaseValueObject(vo, col, dr);

                switch (col.ColumnName)
                {
                    case "ID_0316"://TrialQuestionnaireSectionVO_ID
                        vo.Id = (Guid)dr[col];
                        break;
                    case "NAME_0316":
                        vo.Name = dr[col].ToString();
                        break;
                    case "NOTE_0316":
                        vo.Note = dr[col].ToString();
                        break;
                    case "ORDER_0316":
                        // Parsed from text, so the stored value must fit a byte. For example, 3
                        // becomes 3, while 256 throws from byte.Parse.
                        vo.Order = byte.Parse(dr[col].ToString());
                        break;
                    case "ID_0023_TYPE":
                        vo.SectionType = new TrialSectionTypeVO((Guid)dr[col]);
                        break;
                    case "ID_0313_QUESTIONNAIRE":
                        // Only the questionnaire's Guid is known here, so the new object is a
                        // reference with just its id set.
                        vo.Questionnaire = new TrialQuestionaireVO((Guid)dr[col]);
                        break;
                    case "ID_0316_PARENTSECTION":
                        // The parent is another section of the same type, built from its Guid
                        // alone. The chain of parents stays unloaded.
                        vo.ParentSection = new TrialQuestionnaireSectionVO((Guid)dr[col]);
                        break;
                }
            }
            // Set from the flag, not from the data: true after any base-populating call.
            vo.IsLoaded = populateBaseVO;
        }
        
        public List<TrialQuestionnaireSectionVO> List()
        {
            List<TrialQuestionnaireSectionVO> list = new List<TrialQuestionnaireSectionVO>();

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0316_QUESTSECTION_list", null, CommandType.StoredProcedure, SQL_COMMAND_TIMEOUT_300_S);
            // A null DataSet, no tables or no rows all produce an empty list, never null.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow item in ds.Tables[0].Rows)
            {
                TrialQuestionnaireSectionVO vo = new TrialQuestionnaireSectionVO();
                populateVO(vo, item, true);
                list.Add(vo);
            }

            return list;
        }

        public List<TrialQuestionnaireSectionVO> ListForTrial(TrialVO pTrial)
        {
            List<TrialQuestionnaireSectionVO> list = new List<TrialQuestionnaireSectionVO>();

            List<SqlParameter> lstParams = new List<SqlParameter>();
            // Sends the trial as a uniqueidentifier through getParameterValue so that only
            // sections tied to that clinical trial come back.
            lstParams.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0316_QUESTSECTION_list_for_trial", lstParams.ToArray(), CommandType.StoredProcedure, SQL_COMMAND_TIMEOUT_300_S);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow item in ds.Tables[0].Rows)
            {
                TrialQuestionnaireSectionVO vo = new TrialQuestionnaireSectionVO();
                populateVO(vo, item, true);
                list.Add(vo);
            }

            return list;
        }
    }
}
