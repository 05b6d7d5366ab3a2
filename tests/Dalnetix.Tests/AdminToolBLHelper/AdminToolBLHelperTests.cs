using Welvolor.Dalnetix.AdminTool.BLHelper;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;
using Welvolor.Dalnetix.AdminTool.VO.ReportGenerator;
using Welvolor.Dalnetix.AdminTool.VO.Tracking;

namespace Dalnetix.Tests.AdminToolBLHelper;

public class AdminToolBLHelperTests
{
    private const string Config =
        "<config><fields>" +
        "<field key=\"LEVEL\" caption=\"Level\" hidden=\"no\" allow-edit=\"yes\" width=\"80\" colposindex=\"2\" group=\"entry\" type=\"TF\" valuetype=\"List\" value-list=\"Low|High\"/>" +
        "<field key=\"SUM\" caption=\"Sum\" hidden=\"yes\" allow-edit=\"no\" width=\"60\" colposindex=\"1\" group=\"stat\" type=\"CALC\" valuetype=\"Nonsense\" save-calc-value=\"yes\">" +
        "<equation showformula=\"yes\">[A]+[B]</equation></field>" +
        "</fields></config>";

    [Fact]
    public void Tracking_config_reads_fields_in_column_order_and_writes_them_back()
    {
        var config = TrackingHelper.parseConfig(new TrackingConfigVO { XmlData = Config }, new List<ExpenseTypeVO>());

        Assert.Equal(["SUM", "LEVEL"], config.Items.Select(i => i.Key));
        var sum = config.Items[0];
        Assert.Equal(ItemType.CALC, sum.ConfigItemType);
        Assert.Equal(default(ItemValueType), sum.ConfigItemValueType);
        Assert.Equal("[A]+[B]", sum.Equation);
        Assert.Equal(["Low", "High"], config.Items[1].ValueList);

        var reread = TrackingHelper.parseConfig(TrackingHelper.serializeConfig(config), new List<ExpenseTypeVO>());
        Assert.Equal("[A]+[B]", reread.Items[0].Equation);
        Assert.True(reread.Items[0].ShowFormula && reread.Items[0].SaveCalcValue);
        Assert.Equal(["Low", "High"], reread.Items[1].ValueList);
    }

    [Fact]
    public void Report_rows_map_to_their_report_type_and_back()
    {
        foreach (var row in new[] { typeof(UserDetailReportItemVO), typeof(QuestionaireReportItemVO), typeof(ListItemReportItemVO), typeof(CostCentersReportItemVO) })
            Assert.Equal(row, ReportGeneratorHelper.mapEnumToType(ReportGeneratorHelper.mapTypeToEnum(row)));

        Assert.Equal(ReportVO.ReportType.QuestionAnswerReport, ReportGeneratorHelper.mapTypeToEnum(typeof(string)));
        Assert.Equal("Cost centers list all report", ReportGeneratorHelper.mapEnumToName(ReportVO.ReportType.CostCentersListAll));
        Assert.Equal(typeof(ReportItemVO), ReportGeneratorHelper.mapEnumToType(ReportVO.ReportType.BudgetReport));
    }
}
