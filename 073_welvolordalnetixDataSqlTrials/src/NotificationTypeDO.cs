/*
 * Reads notification-type rows from one stored procedure into NotificationTypeVO objects. Callers
 * reach it through the shared Instance. List takes the first result table and fills one object per
 * row through populateVO with the base flag set, which marks each object loaded. populateVO skips
 * null columns. It keeps the email column as one string, turns two flag columns into booleans
 * through the base-class getBooleanValue, and wraps the two template ids in new VOs built from the
 * Guid alone.
 */
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Trials;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.Trials
{
    public class NotificationTypeDO : BaseDO
    {
        /// <summary>
        /// Holds the shared instance. The getter creates it when the field is null, and the setter
        /// replaces it.
        /// </summary>
        private static NotificationTypeDO _instance;
        private NotificationTypeDO() { }
        public static NotificationTypeDO Instance
        {
            get
            {
                if (_instance == null)
            {
                _instance = new NotificationTypeDO();
            }

            return _instance;
        }
        set 
        { _instance = value; }
    }

    public void populateVO(NotificationTypeVO vo, DataRow dr)
    {
        // Passes false, so base fields are not filled and IsLoaded stays false.
        populateVO(vo, dr, false);
    }

    public void populateVO(NotificationTypeVO vo, DataRow dr, bool populateBaseVO)
    {
        foreach (DataColumn dc in dr.Table.Columns)
        {
            // Null columns keep the object's existing values. An unset flag column therefore
            // leaves its boolean at its current value.
            if (dr[dc] == DBNull.Value)
            {
                continue;
            }
            if (populateBaseVO)
            {
                populateBaseValueObject(vo, dc, dr);
            }

            switch (dc.ColumnName)
            {
                case "ID_0319":
                    vo.Id = (Guid)dr[dc];
                    break;
                case "NAME_0319":
                    vo.Name = dr[dc].ToString();
                    break;
                case "EMAIL_0319":
                    // The column's text is stored whole in Emails. Nothing here splits it into
                    // separate addresses.
                    vo.Emails = dr[dc].ToString();
                    break;
                case "ID_0151_NOTIFTEMPLATE":
                    vo.NotificationTemplate = new NotificationTemplateVO((Guid)dr[dc]);
                    break;
                case "ID_0150_ATTACHMENTTEMPLATE":
                    vo.AttachmentTemplate = new PrintTemplateVO((Guid)dr[dc]);
                    break;
                case "ATTACHMENTPREVIEW_0319":
                    // The raw column value goes through the base-class helper rather than a cast,
                    // so the column's storage type is not fixed here.
                    vo.PreviewAttachment = getBooleanValue(dr[dc]);
                    break;
                case "NOTIFYREPORTER_0319":
                    vo.NotifyReporter = getBooleanValue(dr[dc]);
                    break;
                default:
                    break;
            }
        }
        vo.IsLoaded = populateBaseVO;
    }

    public List<NotificationTypeVO> List()
    {
        List<NotificationTypeVO> list = new List<NotificationTypeVO>();

        DataSet ds = SqlHelper.ExecuteDataset("proc_T0319_NOTIFTYPE_list");
        // A null DataSet, no tables or zero rows give an empty list, never null.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return list;
        }

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            NotificationTypeVO vo = new NotificationTypeVO();
            populateVO(vo, dr, true);
            list.Add(vo);
        }

        return list;
    }
}
}
