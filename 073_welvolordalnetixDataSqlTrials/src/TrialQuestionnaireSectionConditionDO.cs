/*
 * Maps section condition rows into TrialQuestionnaireSectionConditionVO objects, each linking a
 * question and a questionnaire section through a value and an expression kept as text. List reads
 * all rows from the condition-list procedure, and ListForTrial sends the trial key as a
 * uniqueidentifier parameter. Each row of the first result table becomes a new object filled by
 * populateVO with populateBaseVO true. A missing or empty result gives an empty list.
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
	public class TrialQuestionnaireSectionConditionDO : BaseDO
	{
		private static TrialQuestionnaireSectionConditionDO _instance;

		private TrialQuestionnaireSectionConditionDO() { }
		/// <summary>
		/// Creates the single instance on first read; the private constructor keeps other classes
		/// from constructing new ones.
		/// </summary>
		public static TrialQuestionnaireSectionConditionDO Instance
		{
			get
			{
				if (_instance == null)
					_instance = new TrialQuestionnaireSectionConditionDO();
				return _instance;
			}
			set
			{
				_instance = value;
			}
		}

		public void populateVO(TrialQuestionnaireSectionConditionVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		public void populateVO(TrialQuestionnaireSectionConditionVO vo, DataRow dr, bool populateBaseVO)
		{
			// Columns with DBNull are skipped, so a condition with a null Value or Expression
			// keeps that property at its default instead of an empty string.
			foreach (DataColumn dc in dr.Table.Columns)
				if (dr[dc] != DBNull.Value)
				{
					if (populateBaseVO)
						populateBaseValueObject(vo, dc, dr);
					switch (dc.ColumnName)
					{
						case "ID_0318":
							vo.Id = (Guid)dr[dc];
							break;
						case "VALUE_0318":
							vo.Value = dr[dc].ToString();
							break;
						// Value and Expression are copied as raw text; nothing here parses or
						// checks them.
						case "EXPRESSION_0318":
							vo.Expression = dr[dc].ToString();
							break;
						case "ID_0312_QUESTION":
							vo.TrialQuestion = new TrialQuestionVO((Guid)dr[dc]);
							break;
						case "ID_0316_QUESTSECTION":
							vo.TrialSection = new TrialQuestionnaireSectionVO((Guid)dr[dc]);
							break;
					}
				}
			vo.IsLoaded = populateBaseVO;
		}

		public List<TrialQuestionnaireSectionConditionVO> List()
		{
			List<TrialQuestionnaireSectionConditionVO> ret = new List<TrialQuestionnaireSectionConditionVO>();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0318_QUESTSECTIONCONDITION_list", null, CommandType.StoredProcedure);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return ret;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				TrialQuestionnaireSectionConditionVO entry = new TrialQuestionnaireSectionConditionVO();
				populateVO(entry, dr, true);
				ret.Add(entry);
			}
			return ret;
		}
		public List<TrialQuestionnaireSectionConditionVO> ListForTrial(TrialVO pTrial)
		{
			List<TrialQuestionnaireSectionConditionVO> ret = new List<TrialQuestionnaireSectionConditionVO>();
			List<SqlParameter> parameterList = new List<SqlParameter>();
			// The trial reaches the query only through this one parameter; all filtering happens
			// in the stored procedure.
			parameterList.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0318_QUESTSECTIONCONDITION_list_for_trial", parameterList.ToArray(), CommandType.StoredProcedure);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return ret;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				TrialQuestionnaireSectionConditionVO entry = new TrialQuestionnaireSectionConditionVO();
				populateVO(entry, dr, true);
				ret.Add(entry);
			}
			return ret;
		}
	}
}
