/*
 * Extends the ICZ processor so that callers can append extra column definitions to the inherited
 * column set through the second constructor.
 */
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Talvetix
{
    public class TalvetixICPProcessor : TalvetixICZProcessor
    {
        /// <summary>
        /// When extra columns exist, Union places them after the base columns and drops any extra
        /// entry equal to one already listed. Otherwise the base list is returned unchanged.
        /// </summary>
        protected override List<ColumnConfig<InstitutionRow>> Columns => (_additionalColumns.Count > 0) ? base.Columns.Union(_additionalColumns).ToList() : base.Columns;

        protected List<ColumnConfig<InstitutionRow>> _additionalColumns = new List<ColumnConfig<InstitutionRow>>();

        public TalvetixICPProcessor()
        {
        }

        public TalvetixICPProcessor(List<ColumnConfig<InstitutionRow>> additionalColumns)
        {
            _additionalColumns = additionalColumns;
        }
    }
}
