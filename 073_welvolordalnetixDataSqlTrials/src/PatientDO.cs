/*
 * Reads patient rows from one stored procedure into PatientVO objects. Callers reach it through
 * the shared Instance. List takes the first result table and fills one object per row through
 * populateVO with the base flag set, so each returned object is marked loaded. Only the id and key
 * columns are mapped. Null and unrecognised columns are skipped.
 */
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using welvolor.dalnetix.Core.Values.Trials;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.Trials
{
    public class PatientDO : BaseDO
    {
        /// <summary>
        /// Holds the shared instance. It is created lazily on first read, and the setter can
        /// replace it.
        /// </summary>
        private static PatientDO _instance;
        private PatientDO() { }
        public static PatientDO Instance
        {
            get
            {
                if (_instance == null)
            {
                _instance = new PatientDO();
            }

            return _instance;
        }
        set 
        { _instance = value; }
    }

    public void populateVO(PatientVO vo, DataRow dr)
    {
        // Passes false, so IsLoaded stays false and base fields are not filled.
        populateVO(vo, dr, false);
    }

    public void populateVO(PatientVO vo, DataRow dr, bool populateBaseVO)
    {
        foreach (DataColumn dc in dr.Table.Columns)
        {
            if (dr[dc] == DBNull.Value)
            {
                continue;
            }
            if (populateBaseVO)
            {
                // Runs once for each non-null column, whether or not the switch maps that column.
                populateBaseValueObject(vo, dc, dr);
            }

            switch (dc.ColumnName)
            {
                case "ID_0009":
                    vo.Id = (Guid)dr[dc];
                    break;
                case "KEY_0009":
                    // The key is stored as the column's ToString text, so a non-string column is
                    // still accepted.
                    vo.Key = dr[dc].ToString();
                    break;
                default:
                    break;
            }
        }
        vo.IsLoaded = populateBaseVO;
    }

    public List<PatientVO> List()
    {
        List<PatientVO> list = new List<PatientVO>();

        DataSet ds = SqlHelper.ExecuteDataset("proc_T0009_PATIENT_list");
        // An empty or missing result returns an empty list, never null.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return list;
        }

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            PatientVO vo = new PatientVO();
            populateVO(vo, dr, true);
            list.Add(vo);
        }

        return list;
    }
}
}
