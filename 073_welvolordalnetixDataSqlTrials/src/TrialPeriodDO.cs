/*
 * Maps trial period rows from stored procedures into TrialPeriodVO objects. List loads every row
 * the all-periods procedure returns, and ListForTrial sends the trial key as a uniqueidentifier
 * parameter. Both read only the first result table and fill one new object per row through
 * populateVO with populateBaseVO true. A null or empty result set gives an empty list, never null.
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
	public class TrialPeriodDO : BaseDO
	{
		private static TrialPeriodDO _instance;

		private TrialPeriodDO() { }
		public static TrialPeriodDO Instance
		{
			get
			{
				if (_instance == null)
					_instance = new TrialPeriodDO();
				return _instance;
			}
			set
			{
				_instance = value;
			}
		}

		public void populateVO(TrialPeriodVO vo, DataRow dr)
		{
			populateVO(vo, dr, false);
		}

		public void populateVO(TrialPeriodVO vo, DataRow dr, bool populateBaseVO)
		{
			// Only non-DBNull columns are read, so a null value leaves the matching property as it
			// was. When populateBaseVO is true, each such column also goes to
			// populateBaseValueObject before the switch.
			foreach (DataColumn dc in dr.Table.Columns)
				if (dr[dc] != DBNull.Value)
				{
					if (populateBaseVO)
						populateBaseValueObject(vo, dc, dr);
					switch (dc.ColumnName)
					{
						case "ID_0308":
							vo.Id = (Guid)dr[dc];
							break;
						case "NAME_0308":
							vo.Name = dr[dc].ToString();
							break;
						case "TYPE_0308":
							// Keeps only the first character of the text; an empty string makes
							// the index throw IndexOutOfRangeException.
							vo.Type = dr[dc].ToString()[0];
							break;
						case "ORDER_0308":
							// Parses through the text form, so a stored 3 becomes byte 3, while
							// 300 throws OverflowException.
							vo.Order = byte.Parse(dr[dc].ToString());
							break;
						case "OPENFROM_0308":
							vo.OpenFrom = Convert.ToDateTime(dr[dc]);
							break;
						case "OPENTO_0308":
							vo.OpenTo = Convert.ToDateTime(dr[dc]);
							break;
						case "LENGTH_0308":
							vo.Length = int.Parse(dr[dc].ToString());
							break;
						case "ID_0308_RELATIVETO":
							// Only the referenced period's key goes into the new object; no row
							// for that period is read here.
							vo.RelativeToPeriod = new TrialPeriodVO((Guid)dr[dc]);
							break;
						case "ACTIVE_0308":
							vo.Active = getBooleanValue(dr[dc]);
							break;
						case "ID_0305_CLINICALTRIAL":
							vo.Trial = new TrialVO((Guid)dr[dc]);
							break;
						case "PRICE_0308":
							vo.Price = Convert.ToDecimal(dr[dc]);
							break;
						case "IS_PAID_0308":
							vo.IsPaid = int.Parse(dr[dc].ToString());
							break;
					}
				}
			// The two-argument overload passes false, so objects filled through it always end with
			// IsLoaded false.
			vo.IsLoaded = populateBaseVO;
		}

		public List<TrialPeriodVO> List()
		{
			List<TrialPeriodVO> ret = new List<TrialPeriodVO>();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0308_TRIALPERIOD_list", null, CommandType.StoredProcedure);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return ret;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				TrialPeriodVO entry = new TrialPeriodVO();
				populateVO(entry, dr, true);
				ret.Add(entry);
			}
			return ret;
		}
		public List<TrialPeriodVO> ListForTrial(TrialVO pTrial)
		{
			List<TrialPeriodVO> ret = new List<TrialPeriodVO>();
			List<SqlParameter> parameterList = new List<SqlParameter>();
			parameterList.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0308_TRIALPERIOD_list_for_trial", parameterList.ToArray(), CommandType.StoredProcedure);
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				return ret;

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				TrialPeriodVO entry = new TrialPeriodVO();
				populateVO(entry, dr, true);
				ret.Add(entry);
			}
			return ret;
		}
	}
}
