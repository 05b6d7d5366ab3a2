/*
 * Loads print templates of standard questionnaires into STDQPrintTemplateVO objects.
 * GetTemplateBySTDQ and List run a stored procedure through SqlHelper and hand each resulting
 * DataRow to populateVO. populateVO walks the row's columns and copies the recognized non-null
 * ones into the value object.
 */
using System;
using System.Data; 
using System.Collections.Generic;
using Microsoft.Data.SqlClient; 
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql {

	public class STDQPrintTemplateDO : BaseDO
	{ 
		/// <summary>
		/// Created on the first read of Instance and reused by every later read.
		/// </summary>
		private static STDQPrintTemplateDO _instance = null; 
		public static STDQPrintTemplateDO Instance
		{ 
				get 
				{ 
					if(_instance == null) 
					{ 
						_instance = new STDQPrintTemplateDO(); 
					} 

					return _instance; 
				} 
		}
		public void populateVO(STDQPrintTemplateVO vo, DataRow dr, bool populateBaseVO)
		{
			foreach (DataColumn fld in dr.Table.Columns)
			{
				// DBNull columns are skipped entirely, so their properties keep their defaults and
				// populateBaseValueObject is not called for them either.
				if (dr[fld] != System.DBNull.Value)
				{
					if (populateBaseVO) populateBaseValueObject(vo, fld, dr);
					switch (fld.ColumnName)
					{
						case "ID_0303":
							vo.Id = (Guid)dr[fld];
							break;
						case "ID_0300_STDQUESTIONAIRE":
							vo.StdQuestionaire = new StdQuestionaireVO((Guid)dr[fld]);
							break;
						case "DATA_0303":
							vo.Data = (byte[])dr[fld];
							break;
					}
				}
			}
			// Both callers here pass true, so the templates they return are marked as loaded.
			vo.IsLoaded = populateBaseVO;
		}
		public STDQPrintTemplateVO GetTemplateBySTDQ(StdQuestionaireVO pSTDQ)
		{
			SqlParameter[] aSqlParams = new SqlParameter[1];
			aSqlParams[0] = SqlHelper.createSqlParameter("@ID_0300", (System.Data.SqlDbType.UniqueIdentifier), pSTDQ.Id);
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0303_STDQPRINTTEMP_get_By_STDQ", aSqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			// Returns null when the first table is empty; when several rows come back, only the
			// first is mapped.
			if (ds.Tables[0].Rows.Count == 0) return null;
			STDQPrintTemplateVO vReport = new STDQPrintTemplateVO();
			populateVO(vReport, ds.Tables[0].Rows[0], true);
			return vReport;
		}
		public List<STDQPrintTemplateVO> List()
		{
			List<STDQPrintTemplateVO> vReports = new List<STDQPrintTemplateVO>();
			DataSet ds = SqlHelper.ExecuteDataset("proc_T0303_STDQPRINTTEMP_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);
			// A result with no table or no rows gives an empty list rather than null.
			if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return vReports;
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				STDQPrintTemplateVO vReport = new STDQPrintTemplateVO();
				populateVO(vReport, dr, true);
				vReports.Add(vReport);
			}
			return vReports;
		}
	}
}
