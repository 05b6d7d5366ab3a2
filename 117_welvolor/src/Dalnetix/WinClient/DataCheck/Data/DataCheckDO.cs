using Dalnetix.WinClient.DataCheck.Value;
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Data
{
    /// <summary>
    /// Read-only mapping of DATACHECK rows (the checks a role runs) to data check values; the column
    /// suffix 0190 matches TableNo.
    /// </summary>
    public class DataCheckDO : BaseDOgeneric<DataCheckDO, DataCheckVO>
    {
        protected override int TableNo { get { return 190; } }
        protected override string TableName { get { return "DATACHECK"; } }

        public override void PopulateColumn(DataCheckVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0190":
                    vo.Id = (Guid)value;
                    break;
                case "NAME_0190":
                    vo.Name = (string)value;
                    break;
                case "SCRIPT_0190":
                    vo.Script = (string)value;
                    break;
                case "ACTIVE_0190":
                    vo.Active = Convert.ToBoolean(value);
                    break;
                case "ALTERNATIVEKEYSQLTEMPLATE_0190":
                    vo.AlternativeKeySqlTemplate = (string)value;
                    break;
                case "ID_0023_SECTION":
                    // Read like the role's section: the type row's key names the section.
                    TypeVO sectionType = SqlConnector.CnnProvider.GetObjectFromCache<TypeVO>((Guid)value, delegate
                    {
                        return TypeDO.Instance.find((Guid)value, TypeVO.TypeGroup.SectionType);
                    });
                    if (sectionType != null)
                    {
                        vo.Section = (SectionType)Enum.Parse(typeof(SectionType), sectionType.TypeKey);
                    }
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(DataCheckVO values)
        {
            // The checks are defined on the server; the client only reads them.
            throw new NotSupportedException("Saving data checks is not supported.");
        }
    }
}
