/*
 * Exercises the social services: the aggregator fanning out to app adapters, answers to
 * announcements, the Twilio token proxy over HTTP, the virtual-rep meeting service, and
 * environment-based settings. The local Fake lets a single function answer every call of an
 * interface by method name and arguments. Shared fakes supply the current user and settings, and
 * each test records the calls it receives, then asserts on them.
 */
using System.Net;
using System.Reflection;
using System.Xml.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Server;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Social.Service;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using Dalnetix.Social.Service.Contract.Proxy;
using Dalnetix.Social.Service.Dao.Contract;
using Dalnetix.Social.Service.Domain;
using Dalnetix.Social.Service.Proxy;
using Dalnetix.Social.Service.Settings;
using PRIVONOR.Configuration;
using AActDto = Dalnetix.ActivityCR.Service.Contract.Dto.ActivityDto;

namespace Dalnetix.Tests.SocialService;

/// <summary>
/// A DispatchProxy subclass. Create&lt;T, Fake&gt; builds an object implementing interface T whose
/// every call, property getters included, is routed to Invoke and so to Answer.
/// </summary>
public class Fake : DispatchProxy
{
    /// <summary>
    /// Until replaced, every call answers null.
    /// </summary>
    public Func<MethodInfo, object[], object> Answer = (_, _) => null;
    protected override object Invoke(MethodInfo m, object[] args) => Answer(m, args);

    public static T Of<T>(Func<MethodInfo, object[], object> answer)
    {
        var fake = Create<T, Fake>();
        ((Fake)(object)fake).Answer = answer;
        return fake;
    }
}

public class SocialServiceTests
{
    private static readonly UserDto Me = new(Guid.NewGuid()) { PersonId = Guid.NewGuid(), Name = "Me" };
    /// <summary>
    /// CurrentUser is always Me. GetUser builds a user named "U" plus the first four characters of
    /// the id, so names can be predicted from ids.
    /// </summary>
    private static readonly ISecurityService Security = Fake.Of<ISecurityService>((m, a) => m.Name switch
    {
        "get_CurrentUser" => Me,
        "GetUser" => new UserDto((Guid)a[0]) { Name = "U" + a[0].ToString()[..4] },
        _ => null
    });

    /// <summary>
    /// The settings cache answers every Get with the given DTO, so the provider returns it without
    /// loading anything.
    /// </summary>
    private static VirtualRepSettingsProvider Settings(VirtualRepSettingsDto dto) =>
        new() { Cache = Fake.Of<ISettingsCache>((m, _) => m.Name == "Get" ? dto : null) };

    /// <summary>
    /// Each call to GetTimeLine or Search stores a copy of its parameters and returns one activity
    /// per id, all flagged IsStored. Get returns null for an id the adapter doesn't hold.
    /// </summary>
    private class Adapter(string app, params string[] ids) : IAppAdapter
    {
        public List<IDictionary<string, string>> Calls = [];
        public string AppId { get => app; set { } }
        public IList<ActivityDto> GetTimeLine(IDictionary<string, string> p) { Calls.Add(new Dictionary<string, string>(p)); return Items(); }
        public IList<ActivityDto> Search(IDictionary<string, string> p) { Calls.Add(new Dictionary<string, string>(p)); return Items(); }
        public ActivityDto Get(string id) => ids.Contains(id) ? new ActivityDto { Id = id, AppId = app } : null;
        private IList<ActivityDto> Items() => ids.Select(i => new ActivityDto { Id = i, AppId = app, IsStored = true }).ToList();
    }

    [Fact]
    public void Aggregator_fans_out_to_every_app_and_marks_stored_items()
    {
        var target = Guid.NewGuid();
        Guid? seen = null;
        // Store succeeds only for activity t2. Any other call records its third argument as the
        // target and returns an id only for "t1", which marks t1 as stored.
        var storage = Fake.Of<ISocialStorageAdapter>((m, a) =>
        {
            if (m.Name == "Store") return a[0] is ActivityDto { Id: "t2" };
            seen = (Guid?)a[2];
            return (string)a[0] == "t1" ? Guid.NewGuid() : null;
        });
        Adapter tw = new("tw", "t1", "t2"), fb = new("fb", "f1");
        var service = new SocialAggregatorService { AppAdapters = new Dictionary<string, IAppAdapter> { ["tw"] = tw, ["fb"] = fb }, Storage = storage };

        var all = service.GetUserTimeLine("joe", "2024-01-01", new Dictionary<string, string> { ["targetid"] = target.ToString() }, null);

        // The adapters flag every item as stored, yet the results carry the storage answers: only
        // t1 is stored.
        Assert.Equal([("t1", true), ("t2", false), ("f1", false)], all.Select(x => (x.Id, x.IsStored)));
        Assert.Equal(target, seen);
        // The user and since arguments reach every adapter as the "user" and "since" parameters.
        Assert.Equal(("joe", "2024-01-01"), (tw.Calls[0]["user"], fb.Calls[0]["since"]));
        // One app only: the IsStored flags come from storage too.
        Assert.Equal([("t1", true), ("t2", false)], service.Search("aspirin", null, null, "tw").Select(x => (x.Id, x.IsStored)));
        Assert.True(service.Store("tw", "t2", target));
        // An id the adapter doesn't know cannot be stored; an unknown app key throws, and a blank
        // user name is rejected.
        Assert.False(service.Store("tw", "zz", target));
        Assert.Throws<KeyNotFoundException>(() => service.Get("yt", "1"));
        Assert.ThrowsAny<ArgumentException>(() => service.GetUserTimeLine(" ", null, null, null));
    }

    [Fact]
    public void Answering_a_message_reuses_the_result_with_that_key_and_takes_the_button_texts()
    {
        // Only "yes" is a live button; "no" is flagged Deleted.
        var message = new Message
        {
            Id = Guid.NewGuid(), Description = "Read the leaflet",
            Buttons = [new MessageButton { Key = "yes", Text = "Yes please" }, new MessageButton { Key = "no", Flag = ObjectState.Deleted }]
        };
        // The existing result's key is "YES", while the answer below uses "yes".
        var existing = new MessageResult { Id = Guid.NewGuid(), Key = "YES" };
        var saved = new List<MessageResult>();
        var service = new AnnouncementService
        {
            SecurityService = Security, ReadedKey = "READ",
            MessageDao = Fake.Of<IMessageDao>((m, _) => m.Name == "Find" ? message : null),
            MessageResultDao = Fake.Of<IMessageResultDao>((m, a) =>
            {
                if (m.Name == "Save") { saved.Add((MessageResult)a[0]); return a[0]; }
                return m.Name == "FindBy" ? new List<MessageResult> { existing } : new List<MessageResult> { existing };
            })
        };

        // The first answer reuses the existing result despite the case difference and fills it
        // with the button's text, the message's description and the current user. The second, with
        // no key, saves a new result with ReadedKey as key, text and description.
        service.UpdateResult(message.Id, null, "yes", "desc", "text");
        service.UpdateResult(message.Id, null, null, "desc", "text");

        Assert.Same(existing, saved[0]);
        Assert.Equal(("yes", "Yes please", "Read the leaflet", Me.Id), (saved[0].Key, saved[0].Text, saved[0].Description, saved[0].UserId));
        Assert.NotSame(existing, saved[1]);
        Assert.Equal(("READ", "READ", "READ"), (saved[1].Key, saved[1].Text, saved[1].Description));

        // A message whose buttons are all deleted gets the virtual "read" button.
        message.Buttons = [new MessageButton { Key = "no", Flag = ObjectState.Deleted }];
        // Find replaces a button list that is entirely deleted with one virtual button keyed by
        // ReadedKey, and names each result's user through ISecurityService.GetUser.
        var dto = service.Find(message.Id);
        Assert.Equal(("READ", true), (Assert.Single(dto.Buttons).Key, dto.Buttons[0].IsVirtual));
        Assert.Equal("U" + existing.UserId.ToString()[..4], Assert.Single(dto.Results).UserName);
    }

    [Fact]
    public void Twilio_proxy_gets_with_query_parameters_and_posts_json()
    {
        var sent = new List<(HttpMethod, string, string)>();
        // The handler records each request's method, full URI and body. A GET returns a bare
        // token, and a POST returns meeting JSON.
        var handler = new Handler(async req =>
        {
            sent.Add((req.Method, req.RequestUri!.AbsoluteUri, req.Content == null ? null : await req.Content.ReadAsStringAsync()));
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(req.Method == HttpMethod.Get ? "guest-token" : """{"room":"R1","token":"T","meetCode":"C"}""")
            };
        });
        var proxy = new TwilioProxy(null, [], Fake.Of<IHttpClientFactory>((_, _) => new HttpClient(handler)), null,
            Settings(new VirtualRepSettingsDto { TokenServer = "https://tokens.test/" }));

        Assert.Equal("guest-token", proxy.Get("room 1", "rep", "acme"));
        Assert.Equal("R1", proxy.Meet(new CreateMeetQuery { Identity = "x", Type = MeetType.Conference }).Room);

        // Get sends room, identity and customer as query parameters under the token server's
        // api/Twilio path, with the space escaped as %20. Meet posts a JSON body with camel-case
        // names and reads Room from the reply.
        Assert.Equal((HttpMethod.Get, "https://tokens.test/api/Twilio/Get?room=room%201&identity=rep&customer=acme"), (sent[0].Item1, sent[0].Item2));
        Assert.Equal((HttpMethod.Post, "https://tokens.test/api/Twilio/Meet"), (sent[1].Item1, sent[1].Item2));
        Assert.Contains("\"identity\":\"x\"", sent[1].Item3);
    }

    private class Handler(Func<HttpRequestMessage, Task<HttpResponseMessage>> answer) : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct) => answer(request);
    }

    [Fact]
    public async Task Meet_for_an_activity_invites_its_targets_and_a_contact_meet_is_ad_hoc()
    {
        var queries = new List<CreateMeetQuery>();
        // Meet records its query and returns room "room/1" with a rep token and meet code. Get
        // returns the guest token.
        var twilio = Fake.Of<ITwilioProxy>((m, a) =>
        {
            if (m.Name == "Meet") { queries.Add((CreateMeetQuery)a[0]); return new CreateMeetResult { Room = "room/1", Token = "rep-token", MeetCode = "M1" }; }
            return m.Name == "Get" ? "guest-token" : null;
        });
        var act = new AActDto { Targets = [new() { SubjectName = "Dr. A" }, new() { SubjectName = "Dr. B" }] };
        var service = new VirtualRepService
        {
            SecurityService = Security, TwilioProxy = twilio,
            Settings = Settings(new VirtualRepSettingsDto { Customer = "acme", MeetServer = "https://meet.test" }),
            PersonSearchService = Fake.Of<IPersonSearchService>((_, a) => new PersonSimpleDto { SortName = (Guid)a[0] == Me.PersonId ? "Rep R" : "  " }),
            ManageActivityService = Fake.Of<IManageActivityService>((_, _) => Task.FromResult(act))
        };
        var activity = Guid.NewGuid();

        var meet = await service.CreateMeetForActivity(activity, default);
        var contact = service.CreateMeetForContanct(Guid.NewGuid());

        // The activity meeting uses the activity id as identity, Conference type, the rep's name
        // under "rep" and the target names as participants. It expires about a day ahead: between
        // 23 and 24 hours from now.
        Assert.Equal((activity.ToString(), MeetType.Conference, "Rep R"), (queries[0].Identity, queries[0].Type, queries[0].Data["rep"]));
        Assert.Equal(["Dr. A", "Dr. B"], queries[0].Participants);
        Assert.InRange(queries[0].ValidTo!.Value, DateTime.Now.AddHours(23), DateTime.Now.AddDays(1));
        // The link is MeetServer plus "/meet?meetcode=" and the escaped room, so "room/1" becomes
        // "room%2F1". The rep token comes before the guest token.
        Assert.Equal("https://meet.test/meet?meetcode=room%2F1", meet.Link);
        Assert.Equal([("rep-token", VirtualMeetTokenDto.ParticipantType.Rep), ("guest-token", VirtualMeetTokenDto.ParticipantType.Contact)],
            meet.Tokens.Select(t => (t.Token, t.Participant)));
        // A contact meeting is ad hoc: identity "Host", type Meet, no participants or expiry. Its
        // result carries the meet code as Hash, is OK and has no link.
        Assert.Equal(("Host", MeetType.Meet, null, null), (queries[1].Identity, queries[1].Type, queries[1].Participants, queries[1].ValidTo));
        Assert.Equal(("M1", true, null), (contact.Hash, contact.IsOK, contact.Link));
    }
}

public class SocialServiceSettingsTests
{
    [Fact]
    public void Servers_are_picked_by_environment_and_customer_falls_back_to_the_app_id()
    {
        // Only the token server is given, once with env="test", once with env="live" and once
        // without env; the customer is absent, so it falls back to the application id.
        var ms = new ModuleSetting { Data = XDocument.Parse(
            """<settings><token-server env="test">https://t0</token-server><token-server env="live">https://t1</token-server><token-server>https://t2</token-server></settings>""") };
        var provider = new VirtualRepSettingsProvider { AppInfoManager = Fake.Of<IAppInfoManager>((_, _) => "app-7") };
        var prior = AppConfiguration.EnvironmentName;
        try
        {
            // Production picks the live token server and meet server, while Development picks the
            // test ones.
            AppConfiguration.EnvironmentName = "Production";
            var live = provider.ParseSettings(ms);
            AppConfiguration.EnvironmentName = "Development";
            var test = provider.ParseSettings(ms);

            Assert.Equal(("https://t1", "https://meet.vrep.example", "app-7"), (live.TokenServer, live.MeetServer, live.Customer));
            Assert.Equal(("https://t0", "https://meet0.vrep.example"), (test.TokenServer, test.MeetServer));
        }
        finally
        {
            // EnvironmentName is static, so it is restored even on failure to keep other tests
            // unaffected.
            AppConfiguration.EnvironmentName = prior;
        }
    }
}
