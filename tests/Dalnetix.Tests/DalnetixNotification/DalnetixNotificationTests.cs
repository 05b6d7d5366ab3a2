/*
 * Exercises the notification pipeline. It covers SMS authorisation tokens issued and validated
 * through a persister, and the HTML email strategy that merges an edited body into a stored XML
 * template and reads it back. It also covers placeholder filling from output data or DTO property
 * paths, recipient language resolution, and XML writing of send-email output data. Collaborators
 * are Fake.Of proxies that answer calls by method name, so each test sees only what the code under
 * test asks of them.
 */
using System.Text;
using System.Xml;
using Dalnetix.Common.Service.Contract.Notification;
using Dalnetix.Core;
using Dalnetix.Notification;
using Dalnetix.Notification.Sms;
using Dalnetix.Notification.Sms.Contract;
using Dalnetix.Templates;
using Dalnetix.Tests.Fakes;
using Welvolor.Templates;

namespace Dalnetix.Tests.DalnetixNotification;

public class DalnetixNotificationTests
{
    [Fact]
    public void Sms_token_is_six_digits_and_validation_checks_presence_attempts_age_and_code()
    {
        AuthorizationToken stored = null;
        // The persister fake keeps the last stored token in a local and returns it on Load, so
        // later edits to stored change what validation sees.
        var persister = Fake.Of<IAuthorizationTokenPersister>(("Store", a => stored = (AuthorizationToken)a[0]), ("Load", _ => stored));
        var manager = new TokenManager(persister, new TableTokenStrategy(persister));

        var issued = manager.GenerateToken("SMS", "contract-1");
        Assert.Matches("^[0-9]{6}$", issued.Token);
        Assert.Same(issued, stored);

        // Returns the single failure message, or "ok" when valid; every Validate call also audits
        // its result, which the final count relies on.
        string Check(string code) => manager.Validate(new AuthorizationToken { Id = "contract-1", Token = code }, DateTime.Now) is { IsValid: false } r ? r.Messages.Single() : "ok";
        Assert.Equal("ok", Check(issued.Token));
        // Chooses a six-digit code different from the issued one, so the comparison fails whatever
        // code was generated.
        Assert.Equal("Token Code", Check(issued.Token == "000000" ? "000001" : "000000"));
        Assert.Equal(" Where is my Token?", Check(""));
        // With Attempts at 4 the attempts check fails, and its message comes back as the raw
        // format string with {0} unfilled.
        stored.Attempts = 4;
        Assert.Equal("{{ Token: Attempts=\"{0}\"; }}", Check(issued.Token));
        stored.Attempts = 0;
        // Resetting attempts isolates the age check: a token issued seven hours earlier is
        // rejected as too old.
        stored.IssueDate = DateTime.Now.AddHours(-7);
        Assert.Equal(" I'm sorry it took so long", Check(issued.Token));
        // Five Validate calls were made above, valid or not, and each was audited once.
        Assert.Equal(5, Fake.Get(persister).Calls.Count(c => c.Name == "AuditValidationResult"));
    }

    /// <summary>
    /// A template whose body element holds an html fragment; assembling writes into this element
    /// and parsing reads from it.
    /// </summary>
    private static readonly string Layout = "<email><emailSubject>Hi</emailSubject><emailBody><html>old</html></emailBody></email>";

    [Fact]
    public void Html_strategy_puts_the_edited_body_into_the_template_and_reads_the_rendered_body_back()
    {
        var templates = Fake.Of<ITemplateManager>(("GetTemplate", _ => new Template { Data = Encoding.UTF8.GetBytes(Layout) }));
        var strategy = new HtmlEmailStrategy { TemplateManager = templates };
        var ne = new DalnetixEmailNotificationEvent { Template = "T", Placeholders = [new NotificationPlaceholderItemDto { PlaceHolder = "[NAME]", XPath = "/source/name" }] };
        var edited = new NotificationTemplateDto();
        edited.NotificationTemplatePart.Add(new NotificationTemplatePartDto { Type = NotificationTemplatePartDto.PartType.Body, Text = "Dear [NAME]" });

        // The placeholder token in a plain-text body is replaced by the placeholder's XPath, and
        // the text is wrapped in the html element.
        Assert.Contains("<html>Dear /source/name</html>", strategy.AssembleTemplate(ne, edited));
        // An edited body with markup keeps it as elements.
        edited.NotificationTemplatePart[0].Text = "<html><p>Dear <b>[NAME]</b></p></html>";
        Assert.Contains("<p>Dear <b>/source/name</b></p>", strategy.AssembleTemplate(ne, edited));

        var context = new Dalnetix.ActivityCR.Service.Notification.ShareMediaNofiticationWrapper();
        strategy.Parse(Encoding.UTF8.GetBytes(Layout), ne, context);
        // Parsing reads the body element's inner markup back into the context's template body
        // part.
        Assert.Equal("<html>old</html>", context.Template.GetPart(NotificationTemplatePartDto.PartType.Body).Text);
    }

    private class Person { public string Name { get; set; } public Person Boss { get; set; } }

    [Fact]
    public void Placeholders_fill_output_data_first_and_else_the_dto_by_property_path()
    {
        var dto = new Person { Boss = new Person() };
        var output = new Dictionary<string, object> { ["Note"] = "x" };

        // The third item names a property found in neither source and must be skipped without
        // error.
        new HtmlEmailStrategy().PreparePlaceholders(dto, output,
            [new() { Property = "Note", PlaceHolder = "[NOTE]" }, new() { Property = "Boss.Name", PlaceHolder = "[BOSS]" }, new() { Property = "Missing", PlaceHolder = "[M]" }]);

        // A key already in output data is overwritten with the placeholder token, while Boss.Name
        // is set by walking into the nested object.
        Assert.Equal("[NOTE]", output["Note"]);
        Assert.Equal("[BOSS]", dto.Boss.Name);
    }

    [Fact]
    public void Recipient_language_prefers_the_saved_setting_reduced_to_its_language()
    {
        // Only Guid.Empty has a saved setting; any other id makes the fake throw, which Resolve
        // has to absorb.
        var saved = new Dictionary<Guid, string> { [Guid.Empty] = "de-AT" };
        var resolver = new NotificationLanguageResolver
        {
            UserCultureHelper = Fake.Of<IUserCultureHelper>(("GetSettings", a => saved.TryGetValue(((Guid?)a[0]).Value, out var s) ? s : throw new InvalidOperationException()))
        };
        var prc = new DalnetixProcessingInfo { XSLTParameters = new() { ["lang"] = "sk" } };

        prc.ApplyRecipientLanguage(resolver, Guid.Empty);

        // The saved culture de-AT is reduced to its two-letter language de, while the XSLT lang
        // parameter is left as it was.
        Assert.Equal("de", prc.Lang);
        Assert.Equal("sk", prc.XSLTParameters["lang"]);
        // A user whose settings lookup fails falls back to the current culture's language.
        Assert.Equal(CultureHelper.CultureProvider.CurrentCulture.TwoLetterISOLanguageName, resolver.Resolve(Guid.NewGuid()));
    }

    [Fact]
    public void Send_email_context_writes_each_output_value_as_an_element()
    {
        var context = new DalnetixNotificationDataContextSendEmailAction { OutputData = { ["Name"] = "Ann", ["Note"] = null } };
        var sb = new StringBuilder();
        using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment }))
            context.WriteXml(w);

        // A null value is written as an empty element rather than left out.
        Assert.Equal("<Name>Ann</Name><Note></Note>", sb.ToString());
    }
}
