/*
 * Checks the spreadsheet helpers that write cells by position, pick a number format from the
 * value, and colour a row background, using an in-memory workbook.
 */
using Syncfusion.XlsIO;
using welvolor.dalnetix.Exporter;

namespace Dalnetix.Tests.Exporter;

#pragma warning disable CS0618
public class ExporterTests
{
    [Fact]
    public void Cells_are_written_by_absolute_or_relative_position_with_number_formats_by_value()
    {
        using var engine = new ExcelEngine();
        var sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];
        var block = sheet["C3:E5"];

        // With isRelative set, row and column count from the block's top-left cell C3, so (1,1)
        // lands in C3; without it they address the sheet directly.
        CommonXlsServices.CellSetValue(block, 1, 1, "relative", isRelative: true);
        // A whole double gets the grouped integer format, while a fraction or an explicit AsDouble
        // gets two decimals.
        CommonXlsServices.CellSetValue(block, 2, 2, 3.0);
        CommonXlsServices.CellSetValue(block, 2, 3, 3.0, dataFormat: CommonXlsServices.ExcelDataFormat.AsDouble);
        CommonXlsServices.CellSetValue(block, 2, 4, 2.5);

        Assert.Equal("relative", sheet[3, 3].Text);
        Assert.Equal((3.0, "### ### ##0"), (sheet[2, 2].Number, sheet[2, 2].NumberFormat));
        Assert.Equal("#,##0.00", sheet[2, 3].NumberFormat);
        Assert.Equal((2.5, "#,##0.00"), (sheet[2, 4].Number, sheet[2, 4].NumberFormat));
        // Reading from a null range gives null rather than an exception.
        Assert.Null(CommonXlsServices.CellGetValue(null, 1, 1));
    }

    [Fact]
    public void A_row_background_is_written_in_the_colour_given()
    {
        using var engine = new ExcelEngine();
        var sheet = engine.Excel.Workbooks.Create(1).Worksheets[0];

        CommonXlsServices.SetRowBackground(sheet.Range, 2, 2, System.Drawing.Color.Orange);

        Assert.Equal(System.Drawing.Color.Orange.ToArgb(), sheet[2, 2].CellStyle.Interior.Color.ToArgb());
    }
}
