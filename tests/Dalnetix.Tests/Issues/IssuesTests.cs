/*
 * Tests for the issue module cover four things: a state switch that persists an issue and its
 * children, the factory that picks a new process's starting state and data owner, parsing of the
 * module's XML settings, and the parameter that issue search sends for geo units. Collaborators
 * are DispatchProxy fakes whose one delegate answers every call by method name and arguments, so
 * each test decides per call what comes back. Saves and deletes from several DAOs go into shared
 * lists, so their content can be asserted after the action has run.
 */
using System.Reflection;
using System.Xml.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Domain;
using Dalnetix.Issues.Contract.Dto;
using Dalnetix.Issues.Dao;
using Dalnetix.Issues.Dao.Contract;
using Dalnetix.Issues.Domain;
using Dalnetix.Issues.Setting;
using Dalnetix.Issues.StateMachine;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Microsoft.Data.SqlClient;
using Welvolor.StateMachine;

namespace Dalnetix.Tests.Issues;

public class IssuesTests
{
    /// <summary>
    /// Proxy class that DispatchProxy.Create instantiates: every interface call lands in Invoke and
    /// is forwarded to Answer, whose default returns null for any member.
    /// </summary>
    public class Fake : DispatchProxy
    {
        public Func<MethodInfo, object[], object> Answer = (_, _) => null;
        protected override object Invoke(MethodInfo m, object[] args) => Answer(m, args);
    }

    /// <summary>
    /// Creates a proxy for interface T and installs the answer delegate. The cast goes through
    /// object because the proxy is typed as T, and T cannot be cast straight to Fake.
    /// </summary>
    private static T FakeOf<T>(Func<MethodInfo, object[], object> answer)
    {
        var fake = DispatchProxy.Create<T, Fake>();
        ((Fake)(object)fake).Answer = answer;
        return fake;
    }

    /// <summary>
    /// Each call gives a fresh random Id, so the Type, State, Priority and Channel values in a DTO
    /// are distinct.
    /// </summary>
    private static DramerexTypeDto Type() => new() { Id = Guid.NewGuid() };

    [Fact]
    public async Task Switching_state_saves_the_issue_its_comments_and_links_and_logs_the_state()
    {
        var me = new UserDto(Guid.NewGuid());
        var existing = new Issue
        {
            Id = Guid.NewGuid(),
            Comments = [],
            Links = [new IssueLink { Id = Guid.NewGuid(), Institution = new Institution(Guid.NewGuid()) }, new IssueLink { Id = Guid.NewGuid(), TOrderId = Guid.NewGuid() }]
        };
        var institution = new Institution(Guid.NewGuid()) { Ico = "12345678" };
        List<object> saved = [], deleted = [];
        // Shared answer for the comment, link and state-log DAOs and for every issue DAO call
        // except FindAsync. Delete is recorded in its own list. Every other call records its first
        // argument and echoes it back, wrapped in a Task for SaveAsync on issues and for any
        // state-log call.
        object Save(MethodInfo m, object[] a)
        {
            if (m.Name == "Delete") { deleted.Add(a[0]); return null; }
            saved.Add(a[0]);
            return a[0] switch
            {
                Issue i => m.Name == "SaveAsync" ? Task.FromResult(i) : i,
                IssueStateLog l => Task.FromResult(l),
                _ => a[0]
            };
        }
        var action = new SwitchStateAction
        {
            SecurityService = FakeOf<ISecurityService>((_, _) => me),
            IssueDao = FakeOf<IIssueDao>((m, a) => m.Name == "FindAsync" ? Task.FromResult(existing) : Save(m, a)),
            IssueCommentDao = FakeOf<IIssueCommentDao>(Save),
            IssueLinkDao = FakeOf<IIssueLinkDao>(Save),
            IssueStateLogDao = FakeOf<IIssueStateLogDao>(Save),
            InstitutionDao = FakeOf<IInstitutionDao>((_, _) => institution)
        };
        // The milliseconds matter, because the expected issue number contains 140709123, the time
        // as HHmmss followed by three millisecond digits.
        var created = new DateTime(2024, 3, 5, 14, 7, 9, 123);
        var dto = new IssueDto
        {
            Id = existing.Id, Type = Type(), State = Type(), Priority = Type(), Channel = Type(), Created = created,
            Comments = [new IssueCommentDto { Owner = me, Text = "called back", Date = created }],
            Links = [new IssueInstitutionLinkDto { Id = existing.Links[0].Id, Institution = new InstitutionDto { Id = institution.Id } },
                new IssueTOrderLinkDto { TOrderId = Guid.NewGuid() }]
        };
        var process = new IssueProcess { Issue = dto };
        var removed = existing.Links[1];

        await action.ExecuteAsync(process);

        // 240305 is the created date as yyMMdd, 140709123 is the time with milliseconds, and
        // 12345678 is the Ico of the institution returned by the institution DAO.
        Assert.Equal("240305-140709123-12345678", existing.IssueNumber);
        Assert.Equal((me.Id, me.Id), (existing.AssignedTo.Id, existing.ReportedBy.Id));
        Assert.Equal("called back", Assert.Single(saved.OfType<IssueComment>()).Text);
        var links = saved.OfType<IssueLink>().ToList();
        Assert.Equal(institution.Id, links[0].Institution.Id);
        Assert.Equal(((IssueTOrderLinkDto)dto.Links[1]).TOrderId, links[1].TOrderId);
        Assert.Same(removed, Assert.Single(deleted));
        var log = Assert.Single(saved.OfType<IssueStateLog>());
        Assert.Equal((dto.State.Id, me.Id), (log.State.Id, log.Owner.Id));
        // The process's DTO is expected to be refreshed from the saved issue: two links, one
        // comment and the generated number.
        Assert.Equal((2, 1, "240305-140709123-12345678"), (process.Issue.Links.Count, process.Issue.Comments.Count, process.Issue.IssueNumber));
    }

    [Fact]
    public void New_issues_start_in_the_initial_state_and_the_operator_owns_the_data()
    {
        // The first state answers false and the second answers true to every member except Id. The
        // assertion shows that a fresh issue starts in the state answering true, here s2.
        var states = new List<IState>
        {
            FakeOf<IState>((m, _) => m.Name == "get_Id" ? "s1" : false),
            FakeOf<IState>((m, _) => m.Name == "get_Id" ? "s2" : true)
        };
        var model = FakeOf<IStateModel>((_, _) => states);
        var known = Guid.NewGuid();
        UserDto assignee = new(Guid.NewGuid()), op = new(Guid.NewGuid());

        // A state with an empty Id counts as unset and takes the model's starting state, while a
        // set Id becomes the active state as its string form. The data owner is the operator when
        // one is given and the assignee otherwise.
        var fresh = new ProcessFactory().CreateProcess(new IssueDto { State = new DramerexTypeDto(), AssignedTo = assignee }, model);
        var old = new ProcessFactory().CreateProcess(new IssueDto { State = new DramerexTypeDto { Id = known }, AssignedTo = assignee, Operator = op }, model);

        Assert.Equal(["s2"], fresh.ActiveStates);
        Assert.Equal([known.ToString()], old.ActiveStates);
        Assert.Equal((assignee.Id, op.Id), (fresh.DataOwner, old.DataOwner));
    }

    [Fact]
    public void Module_settings_give_due_days_per_priority_and_terminal_states()
    {
        Guid high = Guid.NewGuid(), done = Guid.NewGuid();
        // Keys in duedate-by-priority are priority ids mapped to a day count, and terminal-states
        // lists plain ids.
        var ms = new ModuleSetting { Data = XDocument.Parse(
            $"<settings><duedate-by-priority><item key='{high}' value='2' /></duedate-by-priority><terminal-states><id>{done}</id></terminal-states></settings>") };

        var dto = new IssueSettingProvider().ParseSettings(ms);

        Assert.Equal(new Dictionary<Guid, int> { [high] = 2 }, dto.DueDateByPrioirityList);
        Assert.Equal([done], dto.TerminalStates);
        // With no setting at all the parser still returns a DTO, but it leaves TerminalStates null
        // rather than empty.
        Assert.Null(new IssueSettingProvider().ParseSettings(null).TerminalStates);
    }

    /// <summary>
    /// Captures the stored-procedure parameters instead of querying a database, and returns an
    /// empty DataSet so Search can finish.
    /// </summary>
    private class SearchDao : IssueDao
    {
        public List<SqlParameter> Sent = [];
        protected override System.Data.DataSet ExecuteNativeQuery(string storedProcedure, IEnumerable<SqlParameter> parameters, CancellationToken token = default)
        {
            Sent.AddRange(parameters);
            return new System.Data.DataSet();
        }
    }

    [Fact]
    public void Issue_search_sends_the_geo_units_it_is_restricted_to()
    {
        Guid g1 = Guid.NewGuid(), g2 = Guid.NewGuid();
        var dao = new SearchDao();

        dao.Search([], null, null, DateTime.MinValue, DateTime.MaxValue, null, null, null, null, [g1, g2], null, null, null, null);

        // The geo-unit list is sent as one string of quoted GUIDs, joined by a comma and a space
        // in the order given.
        Assert.Equal($"'{g1}', '{g2}'", Assert.Single(dao.Sent, p => p.ParameterName == "@GEOUNIT_ID_LIST").Value);
    }
}
