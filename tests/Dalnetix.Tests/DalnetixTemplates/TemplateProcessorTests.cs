/*
 * Covers template rendering. The processor finds a template by name, picks a data adapter by file
 * extension, turns the data context into XML and runs an XSLT renderer with ambient parameters.
 * The tests also check the XML serializers for lists, dictionaries and nulls, renderer selection
 * by type and extension, translated texts, and a tag engine that loads tags through a cache.
 * Adapters and renderers are registered in the shared TestLocator, so the class joins the Locator
 * test collection and never runs alongside other tests that register there.
 */
using System.Text;
using System.Xml;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Templates;
using Dalnetix.Templates.Tag;
using Dalnetix.Tests.Fakes;
using Welvolor.Templates;
using XSLRender = Dalnetix.Templates.XSLRender;

namespace Dalnetix.Tests.DalnetixTemplates;

[Collection("Locator")]
public class TemplateProcessorTests
{
    /// <summary>
    /// An empty subclass so the renderer factory sees a type named VisitContext.
    /// </summary>
    public class VisitContext : DalnetixDataContext;

    private record RenderContext(string RequestUrl, string AppId, string EnvironmentName) : ITemplateRenderContext;

    /// <summary>
    /// Returns its one template only for that exact name; any other key yields null, which the
    /// processor turns into TemplateNotFoundException.
    /// </summary>
    private class Manager(Template template) : ITemplateManager
    {
        public ITemplate GetTemplate(string key) => key == template.Name ? template : null;
        public void CreateTemplate(ITemplate t) { }
        public void RemoveTemplate(string key) { }
    }

    /// <summary>
    /// Prints the Name property, the Key and Note output entries, and then the url, app and
    /// EnvironmentName parameters, separated by bars, so one string shows where each value came
    /// from.
    /// </summary>
    private const string Xslt = """
        <xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
          <xsl:output method="text"/>
          <xsl:param name="url"/><xsl:param name="app"/><xsl:param name="EnvironmentName"/>
          <xsl:template match="/source"><xsl:value-of select="property[@name='Name']"/>|<xsl:value-of select="entry[@name='Key']"/>|<xsl:value-of select="entry[@name='Note']"/>|<xsl:value-of select="$url"/>|<xsl:value-of select="$app"/>|<xsl:value-of select="$EnvironmentName"/></xsl:template>
        </xsl:stylesheet>
        """;

    private static readonly Guid TemplateId = Guid.NewGuid();

    private static string Render(VisitContext data, DalnetixProcessingInfo info)
    {
        // The adapter factory resolves mapped names through the locator, so the xslt extension
        // reaches this serializer.
        TestLocator.Register("XmlV2", new XmlSerializerDataAdapterV2());
        var context = new RenderContext("https://ctx.test", "ctx-app", "Prod");
        var processor = new DalnetixTemplateProcessor
        {
            DalnetixDataAdapterFactory = new DalnetixDataAdapterFactory { Mapping = new Dictionary<string, string> { ["xslt"] = "XmlV2" } },
            Render = new XSLRender { RenderContext = context },
            RenderContext = context,
            TemplateManager = new Manager(new Template { Name = "visit", Id = TemplateId.ToString(), Extension = "xslt", TextData = Xslt })
        };
        // The rendered bytes may begin with a byte-order mark, which is trimmed before comparing.
        return Encoding.UTF8.GetString((byte[])processor.RenderDocument("visit", data, info).Data).TrimStart('\uFEFF');
    }

    [Fact]
    public void Template_is_rendered_from_the_dto_and_output_data_with_ambient_parameters()
    {
        var data = new VisitContext { Dto = new OrderedKeyNameDto { Key = "K1", Name = "Visit" }, OutputData = { ["Key"] = "other", ["Note"] = "n" } };
        var info = new DalnetixProcessingInfo { Url = "https://caller.test" };

        // Name comes from the DTO, Key and Note from the output entries, url from the caller's
        // info rather than the render context, and app and environment from the context.
        Assert.Equal("Visit|other|n|https://caller.test|ctx-app|Prod", Render(data, info));
        // Rendering records the template's id and extension on the info and attaches the info to
        // the data context.
        Assert.Equal(TemplateId, info.TemplateId);
        Assert.Equal("xslt", info.TemplateExtension);
        Assert.Same(info, data.ProcessingInfo);

        // An XSLT parameter set on the info overrides the render context's app value.
        info.XSLTParameters = new() { ["app"] = "call-site" };
        Assert.Equal("Visit|other|n|https://caller.test|call-site|Prod", Render(data, info));
    }

    [Fact]
    public void Lists_keep_numbers_and_null_items_and_null_entries_are_written_empty()
    {
        var data = new { L = new List<object> { "ab", 1.5m, null } };
        // The decimal is written as 1.5 and the null item as an empty item element; a dictionary
        // entry becomes a list named by its key.
        Assert.Equal("<source><list name=\"L\"><item>ab</item><item>1.5</item><item /></list></source>", ((XmlDocument)new XmlSerializerDataAdapterV2().ToXml(data)).OuterXml);
        Assert.Equal("<source><list name=\"n\"><item>1</item><item /></list></source>", ((XmlDocument)new XmlSerializerDataAdapterV2().ToXml(new Dictionary<string, object> { ["n"] = new List<object> { 1, null } })).OuterXml);
        var v1 = (XmlDocument)new Dalnetix.Templates.XmlSerializerDataAdapter().ToXml(data);
        // The first-version serializer also writes three items, the null one included.
        Assert.Equal((3, "1.5"), (v1.SelectNodes("//item").Count, v1.SelectSingleNode("//item[2]").InnerText));

        var xml = new StringBuilder();
        using (var writer = XmlWriter.Create(xml, new() { ConformanceLevel = ConformanceLevel.Fragment }))
            new ObjectDictionarySerializableWrapper { ObjectDictionary = new() { ["a"] = null, ["b"] = 1 } }.WriteXml(writer);
        // Null dictionary values become empty elements.
        Assert.Equal("<a /><b>1</b>", xml.ToString());
    }

    [Fact]
    public void Unknown_template_or_unmapped_data_fail()
    {
        var processor = new DalnetixTemplateProcessor { TemplateManager = new Manager(new Template { Name = "x" }) };
        Assert.Throws<TemplateNotFoundException>(() => processor.RenderDocument("missing", new object(), null));
        // With no mapping for the extension the factory throws ArgumentException.
        Assert.Throws<ArgumentException>(() => new DalnetixDataAdapterFactory().GetDalnetixDataAdapter(new object(), new DalnetixProcessingInfo { TemplateExtension = "xslt" }));
    }

    [Fact]
    public void Renderer_is_chosen_by_type_and_extension_then_type_then_extension()
    {
        // Four distinct instances, so Assert.Same can tell which lookup won.
        IRender byTypeExt = new XSLRender(), byType = new XSLRender(), byExt = new XSLRender(), fallback = new XSLRender();
        TestLocator.Register("r-type-ext", byTypeExt);
        TestLocator.Register("r-type", byType);
        TestLocator.Register("r-ext", byExt);
        var factory = new DalnetixRendererFactory
        {
            DefaultRender = fallback,
            Mapping = new Dictionary<string, string> { ["VisitContext_cshtml"] = "r-type-ext", ["VisitContext"] = "r-type", ["docx"] = "r-ext" }
        };

        // Lookup tries TypeName_extension first, then the type name, then the extension, and uses
        // DefaultRender when none match, as for a string with pdf.
        Assert.Same(byTypeExt, factory.GetDalnetixRenderer(new VisitContext(), null, "cshtml"));
        Assert.Same(byType, factory.GetDalnetixRenderer(new VisitContext(), null, "docx"));
        Assert.Same(byExt, factory.GetDalnetixRenderer("text", null, "docx"));
        Assert.Same(fallback, factory.GetDalnetixRenderer("text", null, "pdf"));
    }

    [Fact]
    public void Texts_follow_the_language_and_fall_back_to_english()
    {
        // The language match ignores case; any language other than cs, or none at all, returns the
        // English text.
        Assert.Equal("Ahoj", new DalnetixProcessingInfo { Lang = "CS" }.T("Hello", cs: "Ahoj"));
        Assert.Equal("Hello", new DalnetixProcessingInfo { Lang = "de" }.T("Hello", cs: "Ahoj"));
        Assert.Equal("Hello", new DalnetixProcessingInfo().T("Hello", cs: "Ahoj"));
    }

    private class TagSource(List<TagSettings> tags) : ISettingsProvider<List<TagSettings>>
    {
        public List<TagSettings> Settings => tags;
        public void SaveSettings(List<TagSettings> settings) { }
        public void Clear() { }
    }

    [Fact]
    public void Tags_are_searched_without_regard_to_case_and_loaded_once()
    {
        var store = new Dictionary<string, object>();
        var cache = Fake.Of<ICacheService>(
            ("Get", a => store.GetValueOrDefault((string)a[0])),
            ("Add", a => store[(string)a[1]] = a[0]));
        // Tag loading goes through the cache service, and the fake stores entries by key so the
        // number of loads can be counted.
        var engine = new TagEngine(cache, new TagStore(new TagSource([
            new TagSettings { Id = "1", Name = "Invoice", Tags = ["Print", "pdf"] },
            new TagSettings { Id = "2", Name = "Order", Tags = ["PRINT", "mail"] }])));

        // Print and PRINT both match print, and results keep settings order.
        Assert.Equal(["Invoice", "Order"], engine.Search("print").Select(x => x.Name));
        // Several tags narrow the result to items that carry all of them.
        Assert.Equal(["Order"], engine.Search("print", "MAIL").Select(x => x.Name));
        Assert.Equal(2, engine.Select("Print").Get().Count);
        // Three queries left one cache entry, so the tags were loaded and cached once.
        Assert.Single(store);
    }
}
