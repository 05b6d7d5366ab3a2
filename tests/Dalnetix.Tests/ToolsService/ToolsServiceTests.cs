/*
 * Tests the export tools over real Office files built in memory with ClosedXML and the OpenXML
 * SDK. The Excel fill replaces bracketed placeholders and expands a grid marker into one numbered
 * row per item, and ToDataTable turns a list into rows. The Word fill first lists placeholders,
 * then replaces them and renders a multivalue object as checkbox text. Docx and Text build and
 * read back the Word files.
 */
using ClosedXML.Excel;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Dalnetix.Tools.Service;
using Dalnetix.Tools.Service.Contract;

namespace Dalnetix.Tests.ToolsService;

public class ToolsServiceTests
{
    [Fact]
    public void Excel_fill_replaces_placeholders_and_repeats_the_numbered_item_row()
    {
        // The template has a title cell, a [GRID_START] marker row and the item row below it
        // holding [NO] and [NAME].
        byte[] template;
        using (var wb = new XLWorkbook())
        {
            var ws = wb.AddWorksheet("S");
            ws.Cell(1, 1).Value = "[TITLE]";
            ws.Cell(2, 1).Value = "[GRID_START]";
            ws.Cell(3, 1).Value = "[NO]";
            ws.Cell(3, 2).Value = "[NAME]";
            using var ms = new MemoryStream();
            wb.SaveAs(ms);
            template = ms.ToArray();
        }

        var filled = new ExcelWorkbook().FillExcel(template, new() { ["[TITLE]"] = "Orders" },
            [new() { ["[NAME]"] = "Ann" }, new() { ["[NAME]"] = "Bob" }]);

        // With two items the marker row disappears and the item row repeats: row 2 holds 1 and
        // Ann, row 3 holds 2 and Bob, so [NO] becomes a running number from 1.
        using var result = new XLWorkbook(new MemoryStream(filled));
        var sheet = result.Worksheet(1);
        Assert.Equal("Orders", sheet.Cell(1, 1).GetString());
        Assert.Equal((1.0, "Ann"), (sheet.Cell(2, 1).GetDouble(), sheet.Cell(2, 2).GetString()));
        Assert.Equal((2.0, "Bob"), (sheet.Cell(3, 1).GetDouble(), sheet.Cell(3, 2).GetString()));

        // A null nullable int becomes DBNull in the table, and a value stays a boxed int.
        var table = ExcelWorkbook.ToDataTable(new[] { new { Qty = (int?)null }, new { Qty = (int?)5 } });
        Assert.Equal((DBNull.Value, (object)5), (table.Rows[0]["Qty"], table.Rows[1]["Qty"]));
    }

    private static byte[] Docx(string text)
    {
        var ms = new MemoryStream();
        using (var doc = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
        {
            doc.AddMainDocumentPart().Document = new Document(new Body(new Paragraph(new Run(new Text(text) { Space = SpaceProcessingModeValues.Preserve }))));
        }
        return ms.ToArray();
    }

    private static string Text(byte[] docx)
    {
        using var doc = WordprocessingDocument.Open(new MemoryStream(docx), false);
        // Concatenates every Text element in the body, so text split across runs by the fill still
        // reads as one string.
        return string.Concat(doc.MainDocumentPart.Document.Body.Descendants<Text>().Select(t => t.Text));
    }

    private class Options : IMultivalueRenderable
    {
        public List<string> SelectedItems { get; set; }
        public List<string> AllItems { get; set; }
    }

    [Fact]
    public void Word_fill_replaces_values_and_renders_options_as_checkboxes()
    {
        var service = new ExportService();
        var content = Docx("Dear [NAME]; [OPTS]");

        // Placeholders come back in document order.
        Assert.Equal(["[NAME]", "[OPTS]"], service.GetPlaceholdersFromTemplate(content));

        var filled = service.FillTemplate(content, false, new()
        {
            ["[NAME]"] = "Ann",
            ["[OPTS]"] = new Options { AllItems = ["tea", "milk"], SelectedItems = ["milk"] }
        }, false, null, null, true);

        // Every entry of AllItems is written with [x] when it is in SelectedItems and [  ]
        // otherwise, joined with no separator.
        Assert.Equal("Dear Ann; [  ] tea[x] milk", Text(filled));
    }
}
