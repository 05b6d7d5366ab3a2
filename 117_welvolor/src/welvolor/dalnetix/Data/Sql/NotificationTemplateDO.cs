/*
 * Reads rows of the NOTIFICATIONTEMPLATE table into NotificationTemplateVO objects, filling the
 * key, the template text and a type reference built from a Guid. Saving is rejected.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql
{
    public class NotificationTemplateDO : BaseDOgeneric<NotificationTemplateDO, NotificationTemplateVO>
    {
        protected override int TableNo
        {
            get { return 151; }
        }

        protected override string TableName
        {
            get { return "NOTIFICATIONTEMPLATE"; }
        }

        public override void PopulateColumn(NotificationTemplateVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0151": vo.Id = (Guid)value; break;
                case "KEY_0151": vo.Key = value.ToString(); break;
                case "TEMPLATE_0151": vo.Template = value.ToString(); break;
                case "ID_0023_TEMPLATETYPE": vo.Type = new NotificationTemplateTypeVO((Guid)value); break;
            }

        }

        protected override List<SqlParameter> PrepareSaveParameters(NotificationTemplateVO values)
        {
            // Any save path that asks for parameters fails here with NotSupportedException, which
            // leaves this class read-only.
            throw new NotSupportedException();
        }
    }
}
