/*
 * Maps question rows from stored procedures into TrialQuestionVO objects. List reads all rows from
 * the question-list procedure, and ListForTrial filters by a trial key sent as a uniqueidentifier
 * parameter. Each row of the first result table becomes a new object filled by populateVO with
 * populateBaseVO true. The referenced section, questionnaire and type are built from their keys
 * alone, while the question group is kept as a bare Guid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Trials;

namespace welvolor.dalnetix.Data.Sql.Trials
{
	public class TrialQuestionDO : BaseDO
	{
		private static TrialQuestionDO _instance;

		private TrialQuestionDO() { }
		public static TrialQuestionDO Instance
		{
			get
			{
				if (_instance == null)
					_instance = new TrialQuestionDO();
				return _instance;
			}
			set
			{
				_instance = value;
			}
		}

		public void populateVO(TrialQuestionVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		public void populateVO(TrialQuestionVO vo, DataRow dr, bool populateBaseVO)
		{
			// Columns with DBNull are passed over, so nullable flags and texts keep their
			// defaults. Names outside the switch, including any extra column a procedure returns,
			// are ignored.
			foreach (DataColumn dc in dr.Table.Columns)
				if (dr[dc] != DBNull.Value)
				{
					if (populateBaseVO)
						populateBaseValueObject(vo, dc, dr);
					switch (dc.ColumnName)
					{
						case "ID_0312":
							vo.Id = (Guid)dr[dc];
							break;
						case "NO_0312":
							// Goes through the text form: a stored 12 yields byte 12, but a value
							// above 255 or below 0 throws OverflowException.
							vo.No = byte.Parse(dr[dc].ToString());
							break;
						case "REQANSWER_0312":
							vo.AnswerRequired = getBooleanValue(dr[dc]);
							break;
						case "SAE_0312":
							vo.Sae = getBooleanValue(dr[dc]);
							break;
						case "HASATTACHMENT_0312":
							vo.HasAttachment = getBooleanValue(dr[dc]);
							break;
						case "TEXT_0312":
							vo.Text = dr[dc].ToString();
							break;
						case "ID_0023_TYPE":
							vo.QuestionType = new TrialQuestionTypeVO((Guid)dr[dc]);
							break;
						case "CONSTRAINT_0312":
							vo.Constraint = dr[dc].ToString();
							break;
						case "ID_0317_QUESTIONGROUP":
							// Unlike the other references, the group is stored as its Guid and is
							// not wrapped in a value object.
							vo.QuestionGroupId = (Guid)dr[dc];
							break;
						case "ID_0316_QUESTSECTION":
							vo.Section = new TrialQuestionnaireSectionVO((Guid)dr[dc]);
							break;
						case "ID_0313_QUESTIONNAIRE":
							vo.Questionnaire = new TrialQuestionaireVO((Guid)dr[dc]);
							break;
						case "PLACEHOLDERKEY_0312":
							vo.PlaceholderKey = dr[dc].ToString();
							break;
						case "IS_COUNTED_0313":
							// The value is parsed from its text into an int, so a non-numeric
							// value throws FormatException.
							vo.IsCounted = int.Parse(dr[dc].ToString());
							break;
					}
				}
			vo.IsLoaded = populateBaseVO;
		}

		public List<TrialQuestionVO> List()
		{
			List<TrialQuestionVO> ret = new List<TrialQuestionVO>();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0312_QUESTION_list", null, CommandType.StoredProcedure);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return ret;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				TrialQuestionVO entry = new TrialQuestionVO();
				populateVO(entry, dr, true);
				ret.Add(entry);
			}
			return ret;
		}
		public List<TrialQuestionVO> ListForTrial(TrialVO pTrial)
		{
			List<TrialQuestionVO> ret = new List<TrialQuestionVO>();
			List<SqlParameter> parameterList = new List<SqlParameter>();
			parameterList.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0312_QUESTION_list_for_trial", parameterList.ToArray(), CommandType.StoredProcedure);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return ret;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				TrialQuestionVO entry = new TrialQuestionVO();
				populateVO(entry, dr, true);
				ret.Add(entry);
			}
			return ret;
		}
	}
}
