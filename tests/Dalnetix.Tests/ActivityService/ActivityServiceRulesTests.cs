/*
 * Exercises the activity-service rules: questionnaire XML round trips through
 * QnrSerializationHelper, the calendar activity count, the closing-day and full-day validators,
 * saving an updated activity time, and which questionnaire ResultProvider reads. Each test builds
 * its own DTOs, and services come from Fake.Of as pairs of a member name and the lambda that
 * answers it. Validators are called as Validate(object, parameter dictionary, ValidationErrors).
 * The tests check the bool result and, for LongPeriodValidator, also the entry it leaves in the
 * dictionary.
 */
using System.Xml.Linq;
using Dalnetix.ActivityCR.Service;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.ActivityCR.Service.Settings;
using Dalnetix.ActivityCR.Service.Validator;
using Dalnetix.ActivityCR.Service.Validator.ClosingDay;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Resources;
using Dalnetix.Tests.Fakes;
using Spring.Validation;

namespace Dalnetix.Tests.ActivityService;

public class ActivityServiceRulesTests
{
    [Fact]
    public void Questionnaire_result_survives_the_call_report_xml_round_trip()
    {
        // next names no question in this questionnaire, yet the test expects NextQuestionId to
        // come back as the same value.
        var qid = Guid.NewGuid();
        var next = Guid.NewGuid();
        // The link URL holds '&' and ']]>', text that must be escaped in XML and that would end a
        // CDATA section, so the last assertion checks it comes back character for character.
        var qnr = new QuestionaireDto
        {
            AllowNonAnsweredQuestions = true,
            AllowAttachments = false,
            Questions = new List<QuestionDto>
            {
                new()
                {
                    // Only the first answer has a Description, so the round trip also meets an
                    // answer without one.
                    Id = qid, No = 1, Type = QuestionDto.QuestionType.List, IsAnswerRequired = true, NextQuestionId = next,
                    Text = "Product discussed?", Answers = new List<AnswerDto>
                    {
                        new() { Id = Guid.NewGuid(), No = 1, Text = "Yes", Description = "d" },
                        new() { Id = Guid.NewGuid(), No = 2, Text = "No" },
                    }
                }
            },
            Links = new List<ResultLinkDto> { new() { Id = "l1", Name = "site", Url = "https://x/?a=1&b=]]>" } }
        };

        // Serializes to XML and reads it straight back in the same language, so any field the two
        // sides disagree on shows up in the asserts below.
        var back = QnrSerializationHelper.DeserializeQuestionaire(QnrSerializationHelper.SerializeQuestionaire(qnr, "en"), "en", new Dictionary<string, string>());

        Assert.True(back.AllowNonAnsweredQuestions);
        Assert.False(back.AllowAttachments);
        var q = Assert.Single(back.Questions);
        // Five fields are compared as one tuple, so a failure shows all of them together.
        Assert.Equal((qid, QuestionDto.QuestionType.List, true, next, "Product discussed?"), (q.Id, q.Type, q.IsAnswerRequired, q.NextQuestionId, q.Text));
        // Sequence equality also checks order: Yes, then No.
        Assert.Equal(["Yes", "No"], q.Answers.Select(a => a.Text));
        Assert.Equal("https://x/?a=1&b=]]>", back.Links.Single().Url);
    }

    [Fact]
    public void Answer_keeps_its_saved_value_ids_related_item_and_brand_through_the_xml_round_trip()
    {
        // Four distinct Guids, so swapping any two of the saved ids, the item and the brand fails
        // the tuple comparison.
        var (valueId, userValueId, itemId, brandId) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        var qnr = new QuestionaireDto
        {
            Questions = new List<QuestionDto>
            {
                new()
                {
                    Id = Guid.NewGuid(), No = 1, Type = QuestionDto.QuestionType.List, Text = "Brand?", Answers = new List<AnswerDto>
                    {
                        new() { Id = Guid.NewGuid(), No = 1, Text = "A", SavedDynFldItemValueId = valueId, SavedDynFldUserItemValueId = userValueId, RelatedDFValue = new DFValueDto { ItemId = itemId }, BrandId = brandId },
                    }
                }
            }
        };

        // Single throws if the round trip added or dropped a question or an answer.
        var a = QnrSerializationHelper.DeserializeQuestionaire(QnrSerializationHelper.SerializeQuestionaire(qnr, "en"), "en", new Dictionary<string, string>()).Questions.Single().Answers.Single();

        // The null-conditional turns a lost RelatedDFValue into a null ItemId and a failed
        // comparison rather than an exception.
        Assert.Equal((valueId, userValueId, itemId, brandId), (a.SavedDynFldItemValueId, a.SavedDynFldUserItemValueId, a.RelatedDFValue?.ItemId, a.BrandId));
    }

    [Fact]
    public void Calendar_counts_an_activity_from_morning_to_noon_on_its_day()
    {
        TestLocator.Register(new ResourceManager { Providers = new List<IResourceProvider>() });
        var day = new DateTime(2025, 5, 6);
        // SearchWithPaging answers with one activity from 09:00 to 12:00 on the day.
        var service = Fake.Of<IManageActivityService>(("SearchWithPaging", _ => new PagedDataDto<ActivityDto>(
            [new ActivityDto { DateFrom = day.AddHours(9), DateTo = day.AddHours(12) }], 1)));
        var action = new ActivityCountCalendarDetailAction { ActivityService = service };
        // The context runs from the day before to the day after and asks for the ACTIVITY_COUNT
        // key, so the activity lies well inside the range.
        var data = new CalendarDetailContextDto(day.AddDays(-1), day.AddDays(1), [new KeyTypedValueDto { Key = "ACTIVITY_COUNT" }], Guid.NewGuid());

        // Process takes the context by ref, and its entries are read from data.Result after it
        // returns true.
        Assert.True(action.Process(ref data));
        var entry = Assert.Single(data.Result);
        // The 09:00–12:00 activity is counted on its own date at midnight, as the decimal 1.
        Assert.Equal((day, 1m), (entry.Date, entry.Details.Single().NumericValue));
    }

    [Fact]
    public void Closing_day_period_fails_from_the_max_day_count_and_interrupts_the_rest()
    {
        // The calendar's last closed day is 1 January 2025.
        var calendar = Fake.Of<ICalendarService>(("GetLastClosedDay", _ => new DaySummaryDto { Day = new DateTime(2025, 1, 1) }));
        var validator = new LongPeriodValidator { CalendarService = calendar, MaxDayCount = 60 };
        bool Check(DateTime day, DateTime? lastClosed, Dictionary<string, object> ps) =>
            validator.Validate(new DaySummaryDto { Day = day, LastClosedDate = lastClosed }, ps, new ValidationErrors());

        var ok = new Dictionary<string, object>();
        // From 1 January to 1 March 2025 is 31 days of January plus 28 of February, one under
        // MaxDayCount, so the check passes and leaves no interrupt entry.
        Assert.True(Check(new DateTime(2025, 3, 1), new DateTime(2025, 1, 1), ok));   // 59 days
        Assert.False(ok.ContainsKey("interrupt"));
        var tooLong = new Dictionary<string, object>();
        // With no LastClosedDate, the period is counted from the calendar's 1 January; 2 March
        // reaches exactly 60, so the limit is inclusive: 60 fails where 59 passed.
        Assert.False(Check(new DateTime(2025, 3, 2), null, tooLong));                   // 60 days from the calendar's last closed day
        // The failing check stores true under "interrupt" in the parameter dictionary, the sign
        // for the remaining checks to stop.
        Assert.Equal(true, tooLong["interrupt"]);
    }

    [Fact]
    public void TO_precondition_settings_read_templates_and_units_as_guids_and_states_as_text()
    {
        var t = Guid.NewGuid();
        // Each value sits in its own v element: one Guid under to-templates and two states under
        // to-states.
        var s = new TOPreconditionValidatorSettingsProvider().ParseSettings(new ModuleSetting
        {
            Data = XDocument.Parse($"<s><to-templates><v>{t}</v></to-templates><to-states><v>NEW</v><v>SENT</v></to-states></s>")
        });

        Assert.Equal([t], s.TO_templates);
        Assert.Equal(["NEW", "SENT"], s.TO_states);
        // EnableForOrgUnit is absent from the XML and comes back empty, not null, since
        // Assert.Empty fails on null.
        Assert.Empty(s.EnableForOrgUnit);
        // A template value that is not a Guid makes ParseSettings throw FormatException rather
        // than skip it.
        Assert.Throws<FormatException>(() => new TOPreconditionValidatorSettingsProvider().ParseSettings(new ModuleSetting { Data = XDocument.Parse("<s><to-templates><v>x</v></to-templates></s>") }));
    }

    [Fact]
    public void Full_day_activity_stands_alone_on_its_day()
    {
        var day = new DateTime(2025, 5, 6);
        // The lambda captures onDay, so each reassignment below changes what the next Validate
        // call sees; null gives a result with no schedule day.
        List<ActivitySimpleDto> onDay = null;
        var service = Fake.Of<IManageActivityService>(("SearchActivityByScheduleDay", _ => new ActivityPagedDataDto<ScheduleDaySimpleDto>(
            onDay == null ? [] : [new ScheduleDaySimpleDto { Day = day, Activities = onDay }], 1)));
        var validator = new FullDayCheckValidator { ManageActivityService = service };
        bool Valid(object o) => validator.Validate(o, new Dictionary<string, object>(), new ValidationErrors());
        // Act builds an activity already stored on the day, with a new Id and the given share of
        // the day.
        ActivitySimpleDto Act(decimal pct) => new() { Id = Guid.NewGuid(), PercentageDuration = pct };

        Assert.True(Valid(new ActivityDto { DateFrom = day, DateTo = day, PercentageDuration = 100 }));   // empty day
        onDay = [Act(50)];
        Assert.False(Valid(new ActivityDto { DateFrom = day, DateTo = day, PercentageDuration = 100 }));  // full day on a busy day
        // A 50% activity next to another 50% one is accepted.
        Assert.True(Valid(new ActivityDto { DateFrom = day, DateTo = day, PercentageDuration = 50 }));
        // Checked as a day summary, a day holding one part-day activity passes.
        Assert.True(Valid(new DaySummaryDto { Day = day }));
        onDay = [Act(100)];
        Assert.False(Valid(new ActivityDto { DateFrom = day, DateTo = day, PercentageDuration = 20 }));   // day already taken
        Assert.True(Valid(new DaySummaryDto { Day = day }));
        onDay = [Act(100), Act(30)];
        // As a day summary, a full-day activity beside any other activity fails, where alone it
        // passed.
        Assert.False(Valid(new DaySummaryDto { Day = day }));
    }

    [Fact]
    public void Saving_an_existing_full_day_activity_again_is_not_refused_by_itself_on_its_day()
    {
        var day = new DateTime(2025, 5, 6);
        var id = Guid.NewGuid();
        // The day already holds a 100% activity with the same Id as the one being saved below.
        var service = Fake.Of<IManageActivityService>(("SearchActivityByScheduleDay", _ => new ActivityPagedDataDto<ScheduleDaySimpleDto>(
            [new ScheduleDaySimpleDto { Day = day, Activities = [new ActivitySimpleDto { Id = id, PercentageDuration = 100 }] }], 1)));
        var validator = new FullDayCheckValidator { ManageActivityService = service };

        // With the same Id, the stored activity is the one being saved, so it does not count
        // against itself and the 100% save passes.
        Assert.True(validator.Validate(new ActivityDto { Id = id, DateFrom = day, DateTo = day, PercentageDuration = 100 }, new Dictionary<string, object>(), new ValidationErrors()));
        // Without that Id, a 50% activity on the same day is refused because the day is taken.
        Assert.False(validator.Validate(new ActivityDto { DateFrom = day, DateTo = day, PercentageDuration = 50 }, new Dictionary<string, object>(), new ValidationErrors()));
    }

    [Fact]
    public void Update_with_a_start_time_and_no_end_date_keeps_the_end_time_and_saves()
    {
        var end = new DateTime(2025, 5, 6, 12, 0, 0, DateTimeKind.Utc);
        // The stored activity ends at 12:00 UTC, and no TimeStart is set here.
        var act = new UserActivity { Id = Guid.NewGuid(), Owner = new User { Id = Guid.NewGuid() }, ActivityType = new DramerexType(), TimeEnd = end, Targets = new List<ActivityTarget>() };
        // Save answers with its first argument, the activity passed to it.
        var helper = new ActivityPersistanceHelper
        {
            ValidationService = Fake.Of<Dalnetix.Validation.Service.Contract.IValidationService>(),
            ActivityDao = Fake.Of<Dalnetix.Common.Dao.Contract.IActivityDao>(("Save", a => a[0])),
            GeneralSettingsProvider = Fake.Of<Dalnetix.ModuleSettings.ISettingsProvider<Dalnetix.Common.Service.Contract.Settings.GeneralSettings>>(("get_Settings", _ => new Dalnetix.Common.Service.Contract.Settings.GeneralSettings())),
        };
        var start = new DateTime(2025, 5, 6, 10, 0, 0, DateTimeKind.Utc);

        // Only a start time of 10:00 is given; the next two arguments are null.
        var res = helper.ImUpdateActivity(start, null, null, "n", "p", null, act, start, "u", false);

        Assert.Equal(OperationResultDto.OpResult.OK, res.Result);
        // TimeStart takes the new 10:00 while TimeEnd keeps its 12:00, because no end was given.
        Assert.Equal((start, end), (act.TimeStart, act.TimeEnd));
    }

    [Fact]
    public void Saved_report_is_read_from_the_result_that_is_not_deleted()
    {
        // One serialized questionnaire, with an empty language, serves as the questionnaire's data
        // and as the data of each result.
        var data = QnrSerializationHelper.SerializeQuestionaire(new QuestionaireDto
        {
            Questions = new List<QuestionDto> { new() { Id = Guid.NewGuid(), No = 1, Type = QuestionDto.QuestionType.List, Text = "Q", Answers = new List<AnswerDto>() } }
        }, "");
        var qnr = new StdQuestionaire { Data = data, QnrType = new DramerexType() };
        var act = new PersonActivity { Id = Guid.NewGuid() };
        // The first result is flagged Deleted, so reading the first entry of Results would give
        // "deleted".
        act.Results.Add(new StdQnrResult { Flag = Dalnetix.Core.Domain.ObjectState.Deleted, StdQuestionaire = qnr, Data = data, NoteText = "deleted" });
        act.Results.Add(new StdQnrResult { StdQuestionaire = qnr, Data = data, NoteText = "current" });

        // The questionnaire argument is null, so the result has to come from the activity's own
        // Results list.
        var res = new ResultProvider { CRQuestionDefaultValues = new Dictionary<string, string>() }.GetResult(act, null, false, false, false, false);

        Assert.Equal("current", res.NoteText);
    }

    [Fact]
    public void New_questionnaire_with_a_presentation_question_opens_without_an_activity()
    {
        var clmId = Guid.NewGuid();
        var data = QnrSerializationHelper.SerializeQuestionaire(new QuestionaireDto
        {
            Questions = new List<QuestionDto> { new() { Id = Guid.NewGuid(), No = 1, Type = QuestionDto.QuestionType.CLM, CLMId = clmId, Text = "Q", Answers = new List<AnswerDto>() } }
        }, "");
        // Only a CLM service and an empty default-values dictionary are supplied.
        var provider = new ResultProvider { CLMService = Fake.Of<IManageCLMService>(), CRQuestionDefaultValues = new Dictionary<string, string>() };

        // No activity is passed; the questionnaire comes from the serialized data, with the fourth
        // argument true.
        var res = provider.GetResult(null, new StdQuestionaire { Data = data, QnrType = new DramerexType() }, false, true);

        // The CLM question keeps the CLMId it was serialized with.
        Assert.Equal(clmId, res.Questions.Single().CLMId);
    }

    [Fact]
    public void Activity_later_on_the_last_closed_day_is_refused()
    {
        var day = new DateTime(2025, 5, 6);
        // The last closed day is 6 May 2025 at midnight.
        var validator = new FODValidator { CalendarService = Fake.Of<ICalendarService>(("GetLastClosedDay", _ => new DaySummaryDto { Day = day })) };
        bool Valid(DateTime from) => validator.Validate(new ActivityDto { DateFrom = from }, new Dictionary<string, object>(), new ValidationErrors());

        // 10:00 that same day is after midnight yet still on the closed day, so the activity is
        // refused.
        Assert.False(Valid(day.AddHours(10)));
        // 10:00 on 7 May is past the closed day and passes.
        Assert.True(Valid(day.AddDays(1).AddHours(10)));
    }
}
