/*
 * Tests the admin-tool helpers. TrackingHelper reads and writes field-configuration XML.
 * ReportGeneratorHelper maps report row types to report types and writes a list report to a sheet.
 * ModuleSettingsHelper loads settings described by a schema and saves them back. The round trips
 * compare the re-read values, or the saved text, with the input. The last test sets the current
 * culture to German and restores it in finally.
 */
using Welvolor.Dalnetix.AdminTool.BLHelper;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;
using Welvolor.Dalnetix.AdminTool.VO.ModuleSettings;
using Welvolor.Dalnetix.AdminTool.VO.ReportGenerator;
using Welvolor.Dalnetix.AdminTool.VO.Tracking;

namespace Dalnetix.Tests.AdminToolBLHelper;

public class AdminToolBLHelperTests
{
    /// <summary>
    /// LEVEL comes before SUM in the document, but their colposindex values are 2 and 1; SUM also
    /// has an unknown valuetype and a formula in an equation element.
    /// </summary>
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

        // Items are ordered by colposindex, not by document order.
        Assert.Equal(["SUM", "LEVEL"], config.Items.Select(i => i.Key));
        var sum = config.Items[0];
        Assert.Equal(ItemType.CALC, sum.ConfigItemType);
        // The unknown valuetype "Nonsense" reads as the enum's default value.
        Assert.Equal(default(ItemValueType), sum.ConfigItemValueType);
        Assert.Equal("[A]+[B]", sum.Equation);
        // The value-list attribute is split on '|'.
        Assert.Equal(["Low", "High"], config.Items[1].ValueList);

        // serializeConfig's output goes straight back into parseConfig, so the formula, both yes
        // flags and the value list must survive the write.
        var reread = TrackingHelper.parseConfig(TrackingHelper.serializeConfig(config), new List<ExpenseTypeVO>());
        Assert.Equal("[A]+[B]", reread.Items[0].Equation);
        Assert.True(reread.Items[0].ShowFormula && reread.Items[0].SaveCalcValue);
        Assert.Equal(["Low", "High"], reread.Items[1].ValueList);
    }

    [Fact]
    public void Report_rows_map_to_their_report_type_and_back()
    {
        // Each row type maps to a report type that maps back to the same row type.
        foreach (var row in new[] { typeof(UserDetailReportItemVO), typeof(QuestionaireReportItemVO), typeof(ListItemReportItemVO), typeof(CostCentersReportItemVO) })
            Assert.Equal(row, ReportGeneratorHelper.mapEnumToType(ReportGeneratorHelper.mapTypeToEnum(row)));

        // A type that is no known report row falls back to QuestionAnswerReport.
        Assert.Equal(ReportVO.ReportType.QuestionAnswerReport, ReportGeneratorHelper.mapTypeToEnum(typeof(string)));
        Assert.Equal("Cost centers list all report", ReportGeneratorHelper.mapEnumToName(ReportVO.ReportType.CostCentersListAll));
        // BudgetReport maps to the base ReportItemVO.
        Assert.Equal(typeof(ReportItemVO), ReportGeneratorHelper.mapEnumToType(ReportVO.ReportType.BudgetReport));
    }

    [Fact]
    public void Module_settings_keep_a_transparent_colour_and_nested_complex_data_through_load_and_save()
    {
        // The schema nests a Complex axis inside the Complex chart, beside a List of Color values;
        // the data uses Transparent as a colour.
        var vo = ModuleSettingsHelper.parseConfig(new ModuleSettingsVO
        {
            Schema = "<schema><attribute key=\"chart\" name=\"Chart\" type=\"Complex\">" +
                     "<attribute key=\"title\" name=\"Title\" type=\"Text\"/><attribute key=\"colors\" name=\"Colors\" type=\"List\" valuetype=\"Color\"/>" +
                     "<attribute key=\"axis\" name=\"Axis\" type=\"Complex\"><attribute key=\"label\" name=\"Label\" type=\"Text\"/></attribute>" +
                     "</attribute></schema>",
            Data = "<settings><chart><item title=\"Sales\"><colors><item>Transparent</item></colors><axis><item label=\"Month\" /></axis></item></chart></settings>"
        });

        // The saved text must equal the loaded data exactly, down to the self-closing item
        // element.
        Assert.Equal("<settings><chart><item title=\"Sales\"><colors><item>Transparent</item></colors><axis><item label=\"Month\" /></axis></item></chart></settings>",
            ModuleSettingsHelper.serializeSettings(vo).Data);
    }

    [Fact]
    public void List_report_writes_headers_and_values_from_the_first_column()
    {
        // One list-item row goes through generateListReport.
        var sheet = ReportGeneratorHelper.generateListReport([new ListItemReportItemVO { Questionaire = "Q1", List = "Colours", Item = "Red" }], ReportVO.ReportType.ListItemReport);

        // Columns 1 to 3 of the HEADERS row hold the property names and column 4 is empty, so the
        // headers start at column 1 and there are exactly three.
        Assert.Equal(["Questionaire", "List", "Item", ""], Enumerable.Range(1, 4).Select(c => sheet.Range[ReportGeneratorHelper.HEADERS, c].Value));
        // The DATA row holds the values in the same column order.
        Assert.Equal(["Q1", "Colours", "Red"], Enumerable.Range(1, 3).Select(c => sheet.Range[ReportGeneratorHelper.DATA, c].Value));
    }

    [Fact]
    public void A_text_setting_that_only_looks_like_a_short_date_is_saved_as_typed()
    {
        var prior = System.Globalization.CultureInfo.CurrentCulture;
        // Under de-DE, text such as 1.2 could be read as a day and month, so the test runs in that
        // culture.
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("de-DE");
        try
        {
            var vo = ModuleSettingsHelper.parseConfig(new ModuleSettingsVO
            {
                Schema = "<schema><attribute key=\"version\" name=\"Version\" type=\"Text\"/><attribute key=\"start\" name=\"Start\" type=\"Text\"/>" +
                         "<attribute key=\"app\" name=\"App\" type=\"Complex\"><attribute key=\"ver\" name=\"Ver\" type=\"Text\"/></attribute></schema>",
                Data = "<settings><version>1.2</version><start>01.03.2024</start><app><item ver=\"2.5.1\" /></app></settings>"
            });

            // version 1.2 and ver 2.5.1 keep their text, while the full date 01.03.2024 is
            // rewritten in year-month-day form.
            Assert.Equal("<settings><version>1.2</version><start>2024-03-01</start><app><item ver=\"2.5.1\" /></app></settings>",
                ModuleSettingsHelper.serializeSettings(vo).Data);
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = prior; }
    }
}
