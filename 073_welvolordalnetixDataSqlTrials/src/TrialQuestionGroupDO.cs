/*
 * Maps question group rows, holding a key, a name and the owning trial, into TrialQuestionGroupVO
 * objects. List reads every row from the group-list procedure, and ListForTrial sends the trial
 * key as a uniqueidentifier parameter. Each row of the first result table gets a new object filled
 * through populateVO with populateBaseVO true. No result set, or zero rows, yields an empty list.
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
	public class TrialQuestionGroupDO : BaseDO
	{
		private static TrialQuestionGroupDO _instance;

		private TrialQuestionGroupDO() { }
		public static TrialQuestionGroupDO Instance
		{
			get
			{
				if (_instance == null)
					_instance = new TrialQuestionGroupDO();
				return _instance;
			}
			set
			{
				// Replacing the instance affects every later caller of Instance; assigning null
				// makes the next get build a new one.
				_instance = value;
			}
		}

		public void populateVO(TrialQuestionGroupVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		public void populateVO(TrialQuestionGroupVO vo, DataRow dr, bool populateBaseVO)
		{
			// DBNull columns are skipped, so a null name leaves Name unset instead of turning it
			// into an empty string through ToString.
			foreach (DataColumn dc in dr.Table.Columns)
				if (dr[dc] != DBNull.Value)
				{
					if (populateBaseVO)
						populateBaseValueObject(vo, dc, dr);
					switch (dc.ColumnName)
					{
						case "ID_0317":
							vo.Id = (Guid)dr[dc];
							break;
						case "NAME_0317":
							vo.Name = dr[dc].ToString();
							break;
						case "ID_0305_CLINICALTRIAL":
							vo.Trial = new TrialVO((Guid)dr[dc]);
							break;
					}
				}
			// The short overload passes false, so objects filled through it end with IsLoaded
			// false even when every column was read.
			vo.IsLoaded = populateBaseVO;
		}

		public List<TrialQuestionGroupVO> List()
		{
			List<TrialQuestionGroupVO> ret = new List<TrialQuestionGroupVO>();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0317_QUESTIONGROUP_list", null, CommandType.StoredProcedure);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return ret;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				TrialQuestionGroupVO entry = new TrialQuestionGroupVO();
				populateVO(entry, dr, true);
				ret.Add(entry);
			}
			return ret;
		}
		public List<TrialQuestionGroupVO> ListForTrial(TrialVO pTrial)
		{
			List<TrialQuestionGroupVO> ret = new List<TrialQuestionGroupVO>();
			List<SqlParameter> parameterList = new List<SqlParameter>();
			parameterList.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0317_QUESTIONGROUP_list_for_trial", parameterList.ToArray(), CommandType.StoredProcedure);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return ret;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				TrialQuestionGroupVO entry = new TrialQuestionGroupVO();
				populateVO(entry, dr, true);
				ret.Add(entry);
			}
			return ret;
		}
	}
}
