/*
 * Runs CloseActivityAction over one rep's day. The activity DAO returns four activities built to
 * cover each report case, and the result DAO records what is saved. The test then checks that
 * every activity is closed. It checks that Completed and ActivityRepStatus follow the type's
 * CanHaveCr flag and the state of its questionnaire results. It also checks that the context comes
 * back with one closed, completed day carrying four events.
 */
using Dalnetix.ActivityCR.Service;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.ActivityService;

public class CloseActivityActionTests
{
    [Fact]
    public void Closing_a_day_closes_its_activities_and_reports_and_sets_their_report_status()
    {
        var visit = new ActivityTypeDetailDto { Id = Guid.NewGuid(), Key = "VISIT", CanHaveCr = true };
        var office = new ActivityTypeDetailDto { Id = Guid.NewGuid(), Key = "OFFICE", CanHaveCr = false };
        // Registers both types so their CanHaveCr flags can be found by id: VISIT allows a report
        // and OFFICE does not.
        TestLocator.Register(new ActivityTypeDetails { Cache = new DictCache(), DataAdapter = new ListAdapter<ActivityTypeDetailDto>(visit, office) });
        var owner = new User { Id = Guid.NewGuid(), Name = "Rep" };
        Activity Act(ActivityTypeDetailDto t, params StdQnrResult[] results)
        {
            var a = new Activity { Id = Guid.NewGuid(), Owner = owner, ActivityType = new DramerexType { Id = t.Id, Key = t.Key } };
            foreach (var r in results) a.Results.Add(r);
            return a;
        }
        var done = new StdQnrResult { Id = Guid.NewGuid(), Completed = 1 };
        // The deleted result is never saved, and it does not stop its activity from counting as
        // reported.
        var deleted = new StdQnrResult { Id = Guid.NewGuid(), Completed = 0, Flag = ObjectState.Deleted };
        var open = new StdQnrResult { Id = Guid.NewGuid(), Completed = 0 };
        var reported = Act(visit, done, deleted);
        // One completed and one open result: the activity stays not completed, but its open result
        // is still closed.
        var halfReported = Act(visit, done, open);
        var unreported = Act(visit);
        var noReportNeeded = Act(office);
        var savedResults = new List<StdQnrResult>();
        var action = new CloseActivityAction
        {
            ActivityDao = Fake.Of<IActivityDao>(("FindByDateAndOwner", _ => new List<Activity> { reported, halfReported, unreported, noReportNeeded })),
            QnrResultDao = Fake.Of<IDao<StdQnrResult>>(("Save", a => { savedResults.Add((StdQnrResult)a[0]); return a[0]; })),
            GeneralSettings = Fake.Of<ISettingsProvider<GeneralSettings>>(("get_Settings", _ => new GeneralSettings { UseActivityStateLog = false })),
        };
        var ctx = new CloseDayContextDto { CurrentDate = new DateTime(2025, 6, 2), UserId = owner.Id, Audit = new GeoAuditInfoDto() };

        // Process takes the context by ref and fills its Result with the day summary.
        Assert.True(action.Process(ref ctx));

        Assert.All(new[] { reported, halfReported, unreported, noReportNeeded }, a => Assert.Equal(1, a.Closed));
        Assert.Equal((1, ActivityRepStatus.Completed), (reported.Completed, reported.ActivityRepStatus));
        Assert.Equal(0, halfReported.Completed);
        Assert.Equal((0, ActivityRepStatus.NotCompleted), (unreported.Completed, unreported.ActivityRepStatus));
        // A type that cannot have a report counts as completed, with status None.
        Assert.Equal((1, ActivityRepStatus.None), (noReportNeeded.Completed, noReportNeeded.ActivityRepStatus));
        Assert.DoesNotContain(deleted, savedResults);
        Assert.Equal(1, open.Closed);
        var day = Assert.Single(ctx.Result);
        Assert.True(day.IsClosed && day.IsCompleted);
        Assert.Equal(4, day.Events.Count);
    }
}
