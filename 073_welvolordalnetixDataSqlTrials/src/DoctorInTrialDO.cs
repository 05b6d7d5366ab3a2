/*
 * Reads doctor-in-trial rows from stored procedures into DoctorInTrialVO objects, and writes a
 * notification date back for a group of them. Callers use the single shared object exposed by
 * Instance. ListForTrial and List both run a procedure and take its first table. Each row goes
 * through populateVO with the base flag set, so the returned objects are marked loaded. populateVO
 * walks the row's columns, skips nulls and fills only the columns it recognises. The linked person
 * and trial become new VOs built from their Guid alone.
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
    public class DoctorInTrialDO : BaseDO
    {
        /// <summary>
        /// Holds the shared instance. The getter creates it on first read, and the setter can
        /// replace it for every later caller of Instance.
        /// </summary>
        private static DoctorInTrialDO _instance;
        private DoctorInTrialDO() { }
        public static DoctorInTrialDO Instance
        {
            get
            {
                if (_instance == null)
            {
                _instance = new DoctorInTrialDO();
            }

            return _instance;
        }
        // Assigning null here makes the next read build a fresh object, because the getter only
        // creates one when the field is null.
        set 
        { _instance = value; }
    }

    /// <summary>
    /// Passes false, so base-class fields are left unset and IsLoaded ends up false.
    /// </summary>
    public void populateVO(DoctorInTrialVO vo, DataRow dr)
    {
        populateVO(vo, dr, false);
    }

    public void populateVO(DoctorInTrialVO vo, DataRow dr, bool populateBaseVO)
    {
        foreach (DataColumn dc in dr.Table.Columns)
        {
            // DBNull columns are skipped, so the matching property keeps whatever value the object
            // already had instead of being cleared.
            if (dr[dc] == DBNull.Value)
            {
                continue;
            }
            // The base-class helper is called once for each non-null column, before the switch, so
            // it also sees the columns handled below.
            if (populateBaseVO)
            {
                populateBaseValueObject(vo, dc, dr);
            }

            switch (dc.ColumnName)
            {
                case "ID_0306":
                    vo.Id = (Guid)dr[dc];
                    break;
                case "ID_0010_PERSON":
                    vo.DocPerson = new PersonVO((Guid)dr[dc]);
                    break;
                case "ID_0305_CLINICALTRIAL":
                    vo.Trial = new TrialVO((Guid)dr[dc]);
                    break;
                case "RECRUITMENTNOTIF_0306":
                    // Convert.ToDateTime accepts a DateTime value or convertible text. A value it
                    // cannot convert throws.
                    vo.RecruitmentNotificationDate = Convert.ToDateTime(dr[dc]);
                    break;
                case "OPENNOTIF_0306":
                    vo.OpenNotificationDate = Convert.ToDateTime(dr[dc]);
                    break;
                case "ADDPATIENTS_0306":
                    // This is a direct unbox, so the column must arrive as a 32-bit int. Any other
                    // numeric type throws InvalidCastException.
                    vo.AddPatients = (int)dr[dc];
                    break;
                default:
                    break;
            }
        }
        // IsLoaded mirrors the flag, so only a full population marks the object as loaded.
        vo.IsLoaded = populateBaseVO;
    }

    public List<DoctorInTrialVO> ListForTrial(TrialVO pTrial)
    {
        List<DoctorInTrialVO> list = new List<DoctorInTrialVO>();

        List<SqlParameter> sqlParams = new List<SqlParameter>();
        sqlParams.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));

        DataSet ds = SqlHelper.ExecuteDataset("proc_T0306_DOCTORINTRIAL_list_for_trial", sqlParams.ToArray());
        // A null DataSet, no tables or zero rows all give an empty list, never null. Any tables
        // after the first are ignored.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return list;
        }

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            DoctorInTrialVO vo = new DoctorInTrialVO();
            populateVO(vo, dr, true);
            list.Add(vo);
        }

        return list;
    }

    public List<DoctorInTrialVO> List()
    {
        List<DoctorInTrialVO> list = new List<DoctorInTrialVO>();

        DataSet ds = SqlHelper.ExecuteDataset("proc_T0306_DOCTORINTRIAL_list");
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return list;
        }

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            DoctorInTrialVO vo = new DoctorInTrialVO();
            populateVO(vo, dr, true);
            list.Add(vo);
        }

        return list;
    }

        /// <summary>
        /// Sends every doctor id in one NVarChar parameter built by buildIdList, together with one
        /// date and the user name sized at 50. The DataSet that comes back is discarded. A null
        /// list throws at ToArray before the procedure runs.
        /// </summary>
        public void SaveNotificationFlags(List<DoctorInTrialVO> pDoctors, System.DateTime pNotificationDate, string pChangeUser)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(SqlHelper.createSqlParameter("@LIST_ID_0306_DOCTORSINTRIAL", SqlDbType.NVarChar, buildIdList(pDoctors.ToArray())));
            sqlParams.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, pNotificationDate));
            sqlParams.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser));

            SqlHelper.ExecuteDataset("proc_T0306_DOCTORINTRIAL_save_notification_flags", sqlParams.ToArray());
        }
}
}
