/*
 * Maps questionnaire rows, which carry only a key and a trial period key, into TrialQuestionaireVO
 * objects. List loads all rows the questionnaire-list procedure returns, and ListForTrial sends
 * the trial key as a uniqueidentifier parameter. Each row of the first result table becomes a new
 * object filled by populateVO with populateBaseVO true, so those objects end marked loaded.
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
	public class TrialQuestionaireDO : BaseDO
	{
		private static TrialQuestionaireDO _instance;

		private TrialQuestionaireDO() { }
		public static TrialQuestionaireDO Instance
		{
			get
			{
				if (_instance == null)
					_instance = new TrialQuestionaireDO();
				return _instance;
			}
			set
			{
				_instance = value;
			}
		}

		public void populateVO(TrialQuestionaireVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		public void populateVO(TrialQuestionaireVO vo, DataRow dr, bool populateBaseVO)
		{
			// When the flag is set, each column first goes to populateBaseValueObject and is then
			// matched by name; DBNull values skip both steps.
			foreach (DataColumn dc in dr.Table.Columns)
				if (dr[dc] != DBNull.Value)
				{
					if (populateBaseVO)
						populateBaseValueObject(vo, dc, dr);
					switch (dc.ColumnName)
					{
						case "ID_0313":
							vo.Id = (Guid)dr[dc];
							break;
						case "ID_0308_TRIALPERIOD":
							// The period is built from its key alone; no period columns are read
							// here.
							vo.Period = new TrialPeriodVO((Guid)dr[dc]);
							break;
					}
				}
			vo.IsLoaded = populateBaseVO;
		}

		public List<TrialQuestionaireVO> List()
		{
			List<TrialQuestionaireVO> ret = new List<TrialQuestionaireVO>();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0313_QUESTIONNAIRE_list", null, CommandType.StoredProcedure);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return ret;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				TrialQuestionaireVO entry = new TrialQuestionaireVO();
				populateVO(entry, dr, true);
				ret.Add(entry);
			}
			return ret;
		}
		public List<TrialQuestionaireVO> ListForTrial(TrialVO pTrial)
		{
			List<TrialQuestionaireVO> ret = new List<TrialQuestionaireVO>();
			List<SqlParameter> parameterList = new List<SqlParameter>();
			parameterList.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0313_QUESTIONNAIRE_list_for_trial", parameterList.ToArray(), CommandType.StoredProcedure);
			// A null DataSet, no tables and zero rows all return the same empty list, so callers
			// never receive null.
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return ret;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				TrialQuestionaireVO entry = new TrialQuestionaireVO();
				populateVO(entry, dr, true);
				ret.Add(entry);
			}
			return ret;
		}
	}
}
