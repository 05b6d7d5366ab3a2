/*
 * Tests AuditService, its data adapters, token audit DTOs and WebhookService against in-memory
 * lookups. The constructor registers one entry per lookup type, plus a security service whose
 * current user is the mutable _user, so a test can sign out before calling Audit. Create wires
 * save handlers that give each header an id and append headers and items to _saved in call order.
 * Tests therefore read the header first and the items after it.
 */
using Dalnetix.Audit;
using Dalnetix.Audit.Contract;
using Dalnetix.Audit.Contract.ET;
using Dalnetix.Audit.Dao.Contract;
using Dalnetix.Audit.Domain;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.Audit;

/// <summary>
/// Tests in the Locator collection run one at a time, so another class cannot replace these
/// registrations mid-test.
/// </summary>
[Collection("Locator")]
public class AuditServiceTests
{
    private static DramerexTypeDto Type(string key) => new() { Id = Guid.NewGuid(), Key = key, Name = key };

    /// <summary>
    /// Kept in a field so the header's section can be compared with the id generated for Login.
    /// </summary>
    private static readonly ListGroupAdapter<DramerexTypeDto> Sections = new(Type("Login"));
    private static readonly DramerexTypeDto Web = Type("Mobile.Web"), Node = Type("node1"), Other = Type("Other");

    private readonly List<object> _saved = [];
    private UserDto _user = new() { Id = Guid.NewGuid() };

    public AuditServiceTests()
    {
        TestLocator.Register(new ApplicationTypes { Cache = new DictCache(), DataAdapter = new ListGroupAdapter<DramerexTypeDto>(Web) });
        TestLocator.Register(new ApplicationInstanceTypes { Cache = new DictCache(), DataAdapter = new ListAdapter<DramerexTypeDto>(Node) });
        TestLocator.Register(new ActionTypes { Cache = new DictCache(), DataAdapter = new ListGroupAdapter<DramerexTypeDto>(Type("View")) });
        TestLocator.Register(new SectionTypes { Cache = new DictCache(), DataAdapter = Sections });
        TestLocator.Register(new AuditStatusTypes { Cache = new DictCache(), DataAdapter = new ListAdapter<DramerexTypeDto>(Other) });
        TestLocator.Register("SecurityService", Fake.Of<ISecurityService>(("get_CurrentUser", _ => _user)));
    }

    /// <summary>
    /// The NODE1 instance resolves to the registered node1 type, so the key match ignores case.
    /// </summary>
    private AuditService Create() => new()
    {
        AppInfo = new AppInfo(),
        ApplicationInstance = "NODE1",
        DataAdapterFactory = new DataAdapterFactory(),
        AuditHeaderDao = Fake.Of<IAuditHeaderDao>(("Save", a => { ((AuditHeader)a[0]).Id = Guid.NewGuid(); _saved.Add(a[0]); return a[0]; })),
        AuditItemDao = Fake.Of<IDao<AuditItem>>(("Save", a => { _saved.Add(a[0]); return a[0]; })),
    };

    [Fact]
    public void Audit_saves_a_header_of_the_current_user_and_one_typed_item_per_value()
    {
        var when = new DateTime(2024, 5, 1, 8, 0, 0, DateTimeKind.Utc);
        // The null value is skipped and float 2.5 becomes decimal 2.5 in NumericValue. The date
        // goes to DateValue, and text stays in Value with no number.
        Create().Audit("Login", "Export", new Dictionary<string, object> { ["amount"] = 2.5f, ["when"] = when, ["note"] = "ok", ["none"] = null });

        var header = Assert.IsType<AuditHeader>(_saved[0]);
        Assert.Equal(_user.Id, header.User.Id);
        Assert.Equal(Web.Id, header.Application.Id);
        Assert.Equal(Node.Id, header.AppInstance.Id);
        Assert.Equal(Sections.Items[0].Id, header.Section.Id);
        Assert.Equal(ActionTypes.ET["Export"].Id, header.Action.Id);
        Assert.Equal(Other.Id, header.Status.Id);

        var items = _saved.Skip(1).Cast<AuditItem>().ToDictionary(i => i.Key);
        Assert.Equal(["amount", "when", "note"], items.Keys);
        Assert.All(items.Values, i => Assert.Same(header, i.Audit));
        Assert.Equal(2.5m, items["amount"].NumericValue);
        Assert.Equal(when, items["when"].DateValue);
        Assert.Null(items["note"].NumericValue);
        Assert.Equal("ok", items["note"].Value);
    }

    [Fact]
    public void Audit_without_a_signed_in_user_saves_nothing_and_an_unknown_instance_fails()
    {
        // With no current user, Audit returns without saving a header or items.
        _user = null;
        Create().Audit("Login", "View", "text");
        Assert.Empty(_saved);

        var service = Create();
        service.ApplicationInstance = "elsewhere";
        // An instance key missing from ApplicationInstanceTypes throws InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => service.Audit(DateTime.UtcNow, "Login", "View", null, Guid.NewGuid()));
    }

    [NoAudit]
    private class Secret { public string Password => "x"; }

    private class Payload
    {
        public int Count => 3;
        public byte[] Blob => [1, 2];
        public DateTime At => new(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        public string Missing => null;
        [NoAudit] public string Hidden => "h";
    }

    [Fact]
    public void Data_adapter_turns_values_into_decimals_dates_and_text()
    {
        IList<KeyValuePair<string, object>> Adapt(object o) => new DataAdapterFactory().GetDataAdapter("s", "a", o).GetData();

        // Public properties come back in declaration order. The int becomes a decimal, the byte
        // array becomes Base64 (bytes 1 and 2 give AQI=), and the date stays a date. Null values
        // and [NoAudit] properties are dropped.
        Assert.Equal([new("Count", 3m), new("Blob", "AQI="), new("At", new DateTime(2024, 1, 2, 3, 4, 5, DateTimeKind.Utc))], Adapt(new Payload()));
        // A plain string becomes one Msg entry and a [NoAudit] class yields nothing. Dictionary
        // values become text, and a list is described by its Count.
        Assert.Equal([new("Msg", "hello")], Adapt("hello"));
        Assert.Empty(Adapt(new Secret()));
        Assert.Equal([new("flag", "True")], Adapt(new Dictionary<string, object> { ["flag"] = true }));
        Assert.Contains(new("Count", 1m), Adapt(new List<string> { "x" }));
        Assert.Throws<ArgumentNullException>(() => Adapt(null));
    }

    [Fact]
    public void Token_audit_dto_keeps_only_active_items()
    {
        var header = new TokenAuditHeader { TokenSource = new DramerexType(Guid.NewGuid(), "Sms", "SMS"), User = new User(Guid.NewGuid()), Token = "123",
            Items = [new TokenAuditItem { UserData = "kept", Flag = ObjectState.Active }, new TokenAuditItem { UserData = "gone", Flag = ObjectState.Deleted }] };

        // Deleted items are dropped, and each kept item points back to the new DTO.
        var dto = header.CreateDto();

        Assert.Equal("SMS", dto.TokenSource.Key);
        Assert.Equal(header.User.Id, dto.UserId);
        Assert.Same(dto, Assert.Single(dto.Items).TokenAudit);
        Assert.Equal("kept", dto.Items[0].UserData);
    }

    [Fact]
    public async Task Webhook_status_is_the_latest_one_and_a_failed_save_is_swallowed()
    {
        var envelope = Guid.NewGuid();
        // Starts non-null so the check below shows the DAO really received a null recipient.
        Guid? asked = Guid.Empty;
        var dao = Fake.Of<IWebhookDao>(
            ("ListByEnvelopeAndRecipientAsync", a => { asked = (Guid?)a[1]; return Task.FromResult<IList<Webhook>>([new() { Time = new(2024, 1, 2), Status = "sent" }, new() { Time = new(2024, 1, 3), Status = "signed" }]); }),
            ("Save", _ => throw new InvalidOperationException()));
        var service = new WebhookService { WebhookDao = dao };

        // The status of the webhook with the later Time is returned, and the empty recipient
        // reaches the DAO as null.
        Assert.Equal("signed", await service.GetStatusByEnvelopeAndRecipientAsync(envelope.ToString(), ""));
        Assert.Null(asked);
        // SaveWebhook returns normally even though Save throws; the last recorded call shows Save
        // was reached.
        service.SaveWebhook(Guid.NewGuid().ToString(), envelope.ToString(), null, "2024-01-03T10:00:00Z", "e", "s", null, "r");
        Assert.Equal("Save", Fake.Get(dao).Calls.Last().Name);
    }
}
