/*
 * Configures the generic Excel import with one column, the institution id, and each value in it is
 * checked by SqlCheck with the institution query template.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.RPE.Configuration;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Dalnetix.GrossToNet.Contract;
using Syncfusion.XlsIO;
using DataTable = System.Data.DataTable;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fentafen
{
    public class InstitutionIBANDeleteProcessor : GenericExcelProcessor
    {
        public const string colIddelaInstitución = "Id de la Institución";

        public static Func<object, bool> InstitutionCheck = 
            val=> SqlCheck(InstitutionSQLTemplate, val);

        /// <summary>
        /// The cell value goes into {0} inside an N-prefixed string literal, so the query counts
        /// institution rows whose ID_0012 equals that value.
        /// </summary>
        private const string InstitutionSQLTemplate = "Select count(*) from vw_T0012_INSTITUTION where ID_0012 = N'{0}'";

        protected override List<ColumnConfig> Columns
        {
            get { return _columns; }
        }

        private List<ColumnConfig> _columns = new List<ColumnConfig>()
        {
            new ColumnConfig(colIddelaInstitución, true, true, true, false,  val=>InstitutionCheck(val)),
        };
    }
}
