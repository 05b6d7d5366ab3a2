/*
 * Exercises two template rendering paths. RazorRender compiles template text against a typed
 * adapter and writes UTF-8 to a stream. StandardTemplateProcessor looks a template up by key
 * through a manager, wraps the data in an adapter from a factory and hands both to an XSLT
 * renderer. Order and Line are the model for both paths, and Sample is one fixed instance whose
 * values feed every expected string directly. The XML adapter serializes the data under a root
 * element named source, with list entries as Item elements, which is the shape the stylesheet
 * selects.
 */
using System.Text;
using Welvolor.Templates;

namespace Dalnetix.Tests.Templates;

public class TemplateRenderTests
{
    public class Line { public string Name { get; set; } public int Qty { get; set; } }
    public class Order
    {
        public string Customer { get; set; }
        public List<Line> Lines { get; set; } = [];
        public Dictionary<string, string> UrlLinks { get; set; } = [];
        public Line Main { get; set; }
    }

    /// <summary>
    /// Returns the single template only when the key equals its Name; any other key yields null,
    /// and the processor then reports TemplateNotFoundException.
    /// </summary>
    private class Manager(ITemplate template) : ITemplateManager
    {
        public ITemplate GetTemplate(string key) => key == template?.Name ? template : null;
        public void CreateTemplate(ITemplate t) { }
        public void RemoveTemplate(string key) { }
    }

    /// <summary>
    /// Wraps any object in the XML-serializer adapter so the XSLT renderer sees the data as an XML
    /// document.
    /// </summary>
    private class Factory : IDataAdapterFactory
    {
        public IDataAdapter GetDataAdapter(object data) => new XmlSerializerDataAdapter { Data = data };
    }

    private static readonly Order Sample = new()
    {
        Customer = "Lekáreň",
        Lines = [new() { Name = "A", Qty = 2 }, new() { Name = "B", Qty = 0 }],
        UrlLinks = { ["web"] = "https://e.test/w" },
        Main = new() { Name = "M", Qty = 1 }
    };

    /// <summary>
    /// Renders through RazorRender with Order in its type list, captures the output in memory and
    /// decodes it as UTF-8; templates reach the data as Model.Model.
    /// </summary>
    private static string Razor(string text, object model)
    {
        var adapter = new GenericDataAdapter<Order> { Data = model };
        using var output = new MemoryStream();
        new RazorRender([typeof(Order)]).Render(new Template { TextData = text }, adapter, output);
        return Encoding.UTF8.GetString(output.ToArray());
    }

    [Fact]
    public void RazorRender_runs_the_template_against_the_adapter_model()
    {
        var html = Razor("""
            <p>@Model.Model.Customer <a href="@Model.Model.UrlLinks["web"]">x</a></p>
            @foreach (var l in Model.Model.Lines) {
                if (l.Qty > 0) {
            <i>@l.Name x@(l.Qty * 10)</i>
                } else {
            <b>@l.Name.ToLower() out</b>
                }
            }
            """, Sample);

        // Line B has Qty 0, so it takes the else branch and is lowercased; line A gives 2 * 10 =
        // 20. Carriage returns are stripped so the comparison holds under either line-ending
        // style.
        Assert.Equal("<p>Lekáreň <a href=\"https://e.test/w\">x</a></p>\n<i>A x20</i>\n<b>b out</b>\n", html.Replace("\r", ""));
    }

    [Fact]
    public void RazorRender_accepts_only_text_templates()
    {
        var render = new RazorRender([]);
        // A template with binary Data and no TextData is expected to throw TemplateException.
        Assert.Throws<TemplateException>(() => render.Render(new Template { Data = new byte[1] }, null, Stream.Null));
    }

    [Fact]
    public void StandardTemplateProcessor_renders_xslt_over_the_objects_xml()
    {
        const string xsl = """
            <?xml version="1.0"?>
            <xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
              <xsl:output method="text"/>
              <xsl:template match="/source"><xsl:value-of select="Customer"/>:<xsl:for-each select="Lines/Item"><xsl:value-of select="Name"/><xsl:value-of select="Qty"/>,</xsl:for-each><xsl:value-of select="Main/Name"/></xsl:template>
            </xsl:stylesheet>
            """;
        var processor = new StandardTemplateProcessor
        {
            DataAdapterFactory = new Factory(),
            Render = new XSLRender(),
            TemplateManager = new Manager(new Template { Name = "t", TextData = xsl })
        };

        // The text output writes Customer, a colon, each line's Name and Qty followed by a comma,
        // then Main's Name, so Sample yields A2,B0,M after the customer.
        var document = processor.RenderDocument("t", Sample, null);

        Assert.Equal("Lekáreň:A2,B0,M", document.Data);
        // An unknown key fails with TemplateNotFoundException, and clearing Render makes the same
        // call throw ArgumentNullException, so a renderer is required.
        Assert.Throws<TemplateNotFoundException>(() => processor.RenderDocument("other", Sample, null));
        processor.Render = null;
        Assert.Throws<ArgumentNullException>(() => processor.RenderDocument("t", Sample, null));
    }

    [Fact]
    public void XmlSerializerDataAdapter_writes_lists_of_strings_numbers_and_nulls()
    {
        // Each entry of the mixed list becomes an Item under /source/Tags: the number reads as 5,
        // and null becomes an empty element instead of being dropped, so the count stays 3.
        var items = ((System.Xml.XmlDocument)new XmlSerializerDataAdapter { Data = new { Tags = new List<object> { "ab", 5, null } } }.GetXmlData()).SelectNodes("/source/Tags/Item");

        Assert.Equal(3, items.Count);
        Assert.Equal(("5", ""), (items[1].InnerText, items[2].InnerText));
    }

    [Fact]
    public void RazorRender_compiles_templates_that_use_the_models_lists()
    {
        // The template casts Model.Model to the nested Order type given in the renderer's type
        // list and filters with LINQ; only A has Qty above 0, so the count is 1.
        var html = Razor("@{ var lines = ((Dalnetix.Tests.Templates.TemplateRenderTests.Order)Model.Model).Lines.Where(l => l.Qty > 0).ToList(); }@lines.Count @lines[0].Name", Sample);

        Assert.Equal("1 A", html);
    }
}
