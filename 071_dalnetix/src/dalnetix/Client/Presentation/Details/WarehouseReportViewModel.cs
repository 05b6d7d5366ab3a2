/*
 * Sets up a warehouse report: it names the stored procedure, takes the result columns from the
 * report search configuration, and adds two multi-value filters for users and warehouse
 * operations. Each filter starts with all of its choices selected. ConvertResult then keeps only
 * the first result table, after retyping one column to int.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Client.Presentation.Details.Model;
using dalnetix.Client.Win.SharedStrings.Resources;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Objects.Warehouse;
using welvolor.dalnetix.Core.Values.SearchConfig;

namespace dalnetix.Client.Presentation.Details
{
    public class WarehouseReportViewModel : BaseReportViewModel
    {
        public WarehouseReportViewModel()
        {
            // In the designer the constructor stops here, so no session or business-object queries
            // run and every report property stays unset.
            if (IsDesignMode) return; //this block is for design view only

            StoredProcedureName = "proc_T3700_WAREHOUSE_report";

            // First throws if no configuration carries the report key. Fields are sorted by
            // SortOrder and become key/caption pairs.
            Columns = IAppSession.Instance.SearchConfigs.First(cfg => cfg.CfgKey == SearchConfigVO.ConfigKey.cfgKeyReport).Fields
                .OrderBy(f => f.SortOrder).Select(f => new KeyValuePair<string, string>(f.Key, f.Caption)).ToList();

            var param = new CustomReportParameter
            {
                Caption = Strings.UserVO,
                DbParameterName = "@UserIds",
                DbType = SqlDbType.NVarChar,
                Type = ReportParameterType.MultiValueList,
                PossibleValues = UserBO.ListActive()
                                        .Select(u => new KeyValuePair<object, string>(u.Id, u.Person.SortName))
                                        .OrderBy(kvp => kvp.Value)
                                        .ToList(),
            };
            // Defaults hold every possible key, so the report starts out covering all active
            // users.
            param.DefaultValues = param.PossibleValues.Select(v => v.Key).ToList();
            CustomParameters.Add(param);

            param = new CustomReportParameter
            {
                Caption = Strings.whgrdOperation,
                DbParameterName = "@TransactionTypes",
                DbType = SqlDbType.NVarChar,
                Type = ReportParameterType.MultiValueList,
                PossibleValues = WarehouseOperationBO.List().Select(op => new KeyValuePair<object, string>(op.Id, op.Name))
                                                            .OrderBy(kvp => kvp.Value)
                                                            .ToList(),
            };

            param.DefaultValues = param.PossibleValues.Select(v => v.Key).ToList();
            CustomParameters.Add(param);

            // Runs after both parameters are added, so it sees the full CustomParameters list in
            // the order it was built.
            InitCustomParams();
        }

        protected override void ConvertResult(DataSet ds)
        {
            // Clear runs before the converted table is added, so only that table remains and any
            // further result sets from the procedure are discarded.
            var firstTable = ChangeColumnType(ds.Tables[0], new KeyValuePair<string, Type>("i@AMOUNT_3711", typeof(int)));
            ds.Tables.Clear();
            ds.Tables.Add(firstTable);
        }
    }
}
