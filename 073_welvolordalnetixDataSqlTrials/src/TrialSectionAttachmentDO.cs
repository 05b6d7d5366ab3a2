/*
 * Maps rows that link an attachment to a questionnaire section into TrialSectionAttachmentVO
 * objects through one shared instance that is created on first use. The two list methods call
 * stored procedures, read only the first table of the result and fill one object per row via
 * populateVO with base fields turned on, so each returned item is marked loaded. Attachment and
 * section are stored as new value objects holding only their Guid. Callers must load either side
 * separately if they need its other fields.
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
    //"T0322_SECTIONATTACHMENT";    
    public class TrialSectionAttachmentDO : BaseDO
    {
        /// <summary>
        /// Backing field for Instance. It stays null until the first get or until a value is
        /// assigned.
        /// </summary>
        private static TrialSectionAttachmentDO _instance = null;

	    private TrialSectionAttachmentDO()
	    {}

        #region Properties
        /// <summary>
        /// Returns the single shared object, creating it on first access. The setter lets any
        /// caller replace it for all later uses.
        /// </summary>
        public static TrialSectionAttachmentDO Instance
        {
            get
            {
                if (_instance == null) {
                    _instance = new TrialSectionAttachmentDO();
                }
                return _instance;
            }
            set { _instance = value; }
        }

        #endregion

        /// <summary>
        /// Copies only the three mapped columns, with no base fields, and leaves IsLoaded false.
        /// </summary>
        public void populateVO(TrialSectionAttachmentVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }
        public void populateVO(TrialSectionAttachmentVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                // Null columns are skipped before any copying, so the matching reference stays as
                // it was, possibly null.
                if (dr[col] == DBNull.Value)
                    continue;

                if (populateBaseVO)
                    base.populateBaseValueObject(vo, col, dr);

                switch (col.ColumnName)
                {
                    case "ID_0322":
                        // A direct cast, so the column must hold a Guid. Any other type throws
                        // InvalidCastException.
                        vo.Id = (Guid)dr[col];
                        break;
                    case "ID_0309_TRIALATTACHMENT":
                        // Only the attachment's Guid is set on the new object. Its other fields
                        // are not read here.
                        vo.Attachment = new TrialAttachmentVO((Guid)dr[col]);
                        break;
                    case "ID_0316_QUESTSECTION":
                        vo.Section = new TrialQuestionnaireSectionVO((Guid)dr[col]);
                        break;
                }
            }
            // Tracks the flag, so objects from the list methods always report loaded.
            vo.IsLoaded = populateBaseVO;
        }
        
        public List<TrialSectionAttachmentVO> List()
        {
            List<TrialSectionAttachmentVO> list = new List<TrialSectionAttachmentVO>();

            DataSet ds = SqlHelper.ExecuteDataset("dbo.proc_T0322_SECTIONATTACHMENT_list", null, CommandType.StoredProcedure, SQL_COMMAND_TIMEOUT_300_S);
            // An empty or missing result returns the empty list rather than null.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow item in ds.Tables[0].Rows)
            {
                TrialSectionAttachmentVO vo = new TrialSectionAttachmentVO();
                populateVO(vo, item, true);
                list.Add(vo);
            }

            return list;
        }

        public List<TrialSectionAttachmentVO> ListForTrial(TrialVO pTrial)
        {
            List<TrialSectionAttachmentVO> list = new List<TrialSectionAttachmentVO>();

            List<SqlParameter> lstParams = new List<SqlParameter>();
            // The trial is passed through getParameterValue as a uniqueidentifier to limit rows to
            // one clinical trial.
            lstParams.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));

            DataSet ds = SqlHelper.ExecuteDataset("dbo.proc_T0322_SECTIONATTACHMENT_list_for_trial", lstParams.ToArray(), CommandType.StoredProcedure, SQL_COMMAND_TIMEOUT_300_S);
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow item in ds.Tables[0].Rows)
            {
                TrialSectionAttachmentVO vo = new TrialSectionAttachmentVO();
                populateVO(vo, item, true);
                list.Add(vo);
            }

            return list;
        }
    }
}
