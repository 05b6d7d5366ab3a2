/*
 * Reads trial notification rows from a stored procedure into TrialNotificationVO objects.
 * ListForTrial sends the trial key as a uniqueidentifier parameter and passes each row of the
 * first result table through populateVO with populateBaseVO true, so every returned object ends
 * marked loaded. Callers reach one shared instance through Instance.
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
	public class TrialNotificationDO : BaseDO
	{
		/// <summary>
		/// Shared instance behind Instance; it stays null until the first get, or after null is
		/// assigned through the setter.
		/// </summary>
		private static TrialNotificationDO _instance;

		private TrialNotificationDO() { }
		public static TrialNotificationDO Instance
		{
			get
			{
				if (_instance == null)
					_instance = new TrialNotificationDO();
				return _instance;
			}
			set
			{
				_instance = value;
			}
		}

		public void populateVO(TrialNotificationVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		public void populateVO(TrialNotificationVO vo, DataRow dr, bool populateBaseVO)
		{
			// Columns holding DBNull are skipped, so a null key leaves Trial or Template unset
			// instead of casting DBNull to Guid, which throws InvalidCastException. Column names
			// outside the switch are ignored.
			foreach (DataColumn dc in dr.Table.Columns)
				if (dr[dc] != DBNull.Value)
				{
					if (populateBaseVO)
						populateBaseValueObject(vo, dc, dr);
					switch (dc.ColumnName)
					{
						case "ID_0326":
							vo.Id = (Guid)dr[dc];
							break;
						case "ID_0305_CLINICALTRIAL":
							vo.Trial = new TrialVO((Guid)dr[dc]);
							break;
						case "ID_0151_NOTIFICATIONTEMPLATE":
							vo.Template = new NotificationTemplateVO((Guid)dr[dc]);
							break;
					}
				}
			vo.IsLoaded = populateBaseVO;
		}

		public List<TrialNotificationVO> ListForTrial(TrialVO pTrial)
		{
			List<TrialNotificationVO> ret = new List<TrialNotificationVO>();
			List<SqlParameter> parameterList = new List<SqlParameter>();
			parameterList.Add(SqlHelper.createSqlParameter("@ID_0305_TRIAL", SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0326_TRIALNOTIFICATION_list_for_trial", parameterList.ToArray(), CommandType.StoredProcedure);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return ret;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				TrialNotificationVO entry = new TrialNotificationVO();
				populateVO(entry, dr, true);
				ret.Add(entry);
			}
			return ret;
		}
	}
}
