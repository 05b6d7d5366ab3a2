/*
 * Adapts the home page presentation contract to the Windows client. It reads the session user, the
 * stored layout and links, announcements, planner activities, system messages and notifications,
 * and maps each into the presentation's Home records. Each mapped item keeps its source object in
 * Source: the message DTO, a LinkSource record or the planner DataRow. The Open methods later
 * recover that object and route it to the existing windows through GuiRequestor or the message
 * detail window. Failures while opening are shown through AppSession's error message, while layout
 * and icon failures are logged and turned into null.
 */
using TelsaVio.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.App.Objects;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using dalnetix.Client.Presentation.HomePage;
using TelsaVio.Client.Win.Base.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using HomeMessage = dalnetix.Client.Presentation.HomePage.HomeMessage;
using HPlinkVO = welvolor.dalnetix.Core.Values.HPlinkVO;
using LocalizationHelper = Seltevan.Common.Utils.LocalizationHelper;
using UserVO = TelsaVio.Core.Values.UserVO;

namespace TelsaVio.Client.Win.App.Forms.HomePage;

/// <summary>
/// Connects the home page content to the application's data and services.
/// </summary>
/// <remarks>
/// Announcements keep their <see cref="MessageDto"/> as <see cref="HomeMessage.Source"/> so opening one
/// still reaches the existing detail window.
/// </remarks>
public sealed class HomePageBackend : dalnetix.Client.Presentation.HomePage.IHomePageBackend
{
    private static readonly ILogger Log = Serilog.Log.ForContext<HomePageBackend>();

    /// <summary>
    /// Parent window for the message detail window; ShowMessagesAsync is the only place that uses
    /// it.
    /// </summary>
    private readonly IWin32Window _owner;

    public HomePageBackend(IWin32Window owner) => _owner = owner;

    /// <summary>
    /// Read from the session on every access, so later calls see a changed data owner. GetUser
    /// instead reads CurrentUser, which can be a different user.
    /// </summary>
    private static UserVO DataOwner => AppSession.Instance.DataOwnerUser.Values;

    // ---- User ----------------------------------------------------------------

    public HomeUser GetUser()
    {
        var session = AppSession.Instance;
        var person = session.CurrentUser.Values.Person;
        // Null unless the session is impersonating, in which case it holds the impersonated user's
        // print name.
        var impersonated = session.IsImpersonating ? session.ImpersonatedUser.Values.Person.PrintName : null;

        // First name for the greeting, the full print name everywhere else.
        var displayName = string.IsNullOrWhiteSpace(person.FirstName)
            ? person.PrintName
            : person.FirstName.Trim();

        return new HomeUser(
            displayName,
            person.PrintName,
            impersonated,
            person.OrgUnits_DisplayName,
            session.IsTest,
            session.SystemInfo.Values.DataTeritory);
    }

    // ---- Layout and links ----------------------------------------------------

    public HomeLayout GetLayout(string language)
    {
        HPlayoutVO.Layout vo;
        try
        {
            // Only the first layout returned for the data owner is used; none at all yields null,
            // as an unreadable one does.
            var layouts = HPlayoutBO.findForUser(DataOwner);
            if (layouts.Count == 0) return null;

            vo = layouts[0].LayoutDefinition;
        }
        catch (Exception ex)
        {
            // Unreadable layout: the designed default is a safe fallback.
            Log.Error(ex, "Unable to load the home page layout");
            return null;
        }

        // The conversion below runs outside the try, so an exception while mapping the definition
        // reaches the caller instead of becoming null.
        var columns = vo.ColumnDefinitions
            .Select(c => Size(c.SizeType, c.Width))
            .ToList();
        var rows = vo.RowDefinitions
            .Select(r => Size(r.SizeType, r.Height))
            .ToList();

        // A window whose type maps to no known section is ignored.
        var placements = new List<HomeSectionPlacement>();
        foreach (var window in vo.Windows)
        {
            var kind = HomeLayout.KindFromTypeKey(window.Type?.TypeKey);
            if (kind is null) continue;

            // Stored rows and columns are 1-based and become zero-based here; spans below 1 are
            // raised to 1. For example Row 1, Column 2, RowSpan 0, ColumnSpan 3 gives row 0,
            // column 1, row span 1, column span 3.
            placements.Add(new HomeSectionPlacement(
                kind.Value,
                window.Row - 1,
                window.Column - 1,
                Math.Max(window.RowSpan, 1),
                Math.Max(window.ColumnSpan, 1)));
        }

        // Section captions in the requested language.
        var titles = new Dictionary<HomeSectionKind, string>();
        // Language must match exactly. When several entries map to the same kind, the last one
        // wins because the dictionary entry is overwritten.
        foreach (var localization in vo.Localization.Where(l => l.Language == language))
        {
            var kind = HomeLayout.KindFromTypeKey(localization.Type?.TypeKey);
            if (kind is not null) titles[kind.Value] = localization.Value;
        }

        return new HomeLayout(columns, rows, placements, titles);
    }

    /// <summary>
    /// Any size type other than absolute is treated as a percentage.
    /// </summary>
    private static HomeSize Size(HPlayoutVO.Layout.SizeTypeEnum sizeType, double value)
        => sizeType == HPlayoutVO.Layout.SizeTypeEnum.absolute
            ? HomeSize.Absolute(value)
            : HomeSize.Percent(value);

    public async Task<IReadOnlyList<HomeLink>> GetLinksAsync(string typeKey, string language)
    {
        var owner = DataOwner;

        // The owner is read before Task.Run, so the session property is read on the calling thread
        // and only the lookup runs on the pool.
        var links = await Task.Run(() => HPlinkBO.findForUserAndKey(owner, typeKey));

        // The name is the first localization in the requested language, else the link's own Name.
        // The LinkSource keeps the type key so OpenLink can tell report links apart.
        return links.Select(vo => new HomeLink(
                vo.Id,
                vo.Localization
                      .Where(l => l.Language == language)
                      .Select(l => l.Value)
                      .FirstOrDefault() ?? vo.Name,
                ToPng(vo.Icon),
                vo.Sorder)
            { Source = new LinkSource(typeKey, vo) })
            .ToList();
    }

    // ---- Messages and activities ---------------------------------------------

    public async Task<IReadOnlyList<HomeMessage>> GetMessagesAsync()
    {
        var service = Locator.Get<IAnnouncementService>("AnnouncementService");
        // A missing announcement service yields an empty list rather than an error.
        if (service is null) return Array.Empty<HomeMessage>();

        // Application stays null when the session's application type key finds no type.
        var filter = new MessageSearchFilterDto
        {
            User = DataOwner.Id,
            Application = (await TypeBO<ApplicationTypeVO>.FindByKeyAsync(AppSession.Instance.ApplicationType))?.Id
        };

        var messages = await service.GetMessagesAsync(filter);

        // The DTO is kept as Source so OpenMessage can hand it back to the detail window.
        return messages.Select(m => new HomeMessage(
                m.Id, m.LocationKey, m.Title, m.Description, m.Author, m.Date, m.MustNotify, m.Confirmed)
            { Source = m })
            .ToList();
    }

    /// <summary>
    /// The working day that follows <paramref name="day"/>, asked of the calendar service and looked for at
    /// most 31 days ahead.
    /// </summary>
    public DateTime NextWorkingDay(DateTime day)
    {
        var calendar = Locator.Get<ICalendarService>("CalendarService");

        var candidate = day.Date.AddDays(1);
        // The loop advances while the candidate is not a working day. For a Friday whose Saturday
        // and Sunday are not working days, it returns Monday. If all 31 checks fail, the candidate
        // after the last check, day plus 32, is returned without being checked.
        for (var guard = 0; guard < 31 && !calendar.IsWorkingDay(candidate); candidate = candidate.AddDays(1), guard++) { }

        return candidate;
    }

    public async Task<IReadOnlyList<HomeActivity>> GetActivitiesAsync()
    {
        // The highest-priority visit activity search configuration supplies the columns.
        var config = AppSession.Instance.SearchConfigs
            .Where(c => c.CfgKey == SearchConfigVO.ConfigKey.PlannerHomePage)
            .OrderByDescending(c => c.Priority)
            .ThenBy(c => c.Caption)
            .FirstOrDefault();

        // No planner configuration means no activities, without querying.
        if (config is null) return Array.Empty<HomeActivity>();

        var today = DateTime.Today;

        // The query covers today through the next working day, optionally narrowed to the selected
        // target group.
        var data = await ActivityDO.FindForHomePagePlannerAsync(
            config, DataOwner, today, NextWorkingDay(today), AppSession.Instance.SelectedTargetGroup?.Id);

        // Only the first table of the returned set is read.
        var table = data.Tables[0];

        // Visible configured fields become details in configuration order, but only when the table
        // has the column, it is not a bookkeeping column and it is not a key.
        var detailsKeys = config.Fields
            .Where(f => !f.Hidden)
            .Select(f => f.Key)
            .Where(key => table.Columns.Contains(key)
                          && !TechnicalColumns.Contains(key)
                          && !IsIdColumn(table.Columns[key]))
            .Distinct()
            .ToList();

        // Trimmed so it compares equal to Text output, which is trimmed too.
        var ownerName = DataOwner.DisplayName?.Trim();

        var result = new List<HomeActivity>();

        foreach (DataRow row in table.Rows)
        {
            // The data owner's own name is left out of the details.
            var details = detailsKeys
                .Where(c => !string.Equals(c, "REP_NAME", StringComparison.OrdinalIgnoreCase)
                            || !string.Equals(Text(row[c]), ownerName, StringComparison.CurrentCultureIgnoreCase))
                .Select(c => Text(row[c]))
                .Where(t => t != null)
                .ToList();

            // The first detail is the headline, the activity kind's caption the fallback; the caption then
            // leads the remaining details.
            var kindName = Text(Value(row, "NAME_0023"));
            var headline = details.FirstOrDefault() ?? kindName ?? string.Empty;
            var superscript = details.Skip(1).ToList();
            // With details [A, B, C] and caption K, the headline is A and the superscript is "K ·
            // B · C". With no details, K becomes the headline and the superscript is null.
            if (kindName is not null && details.Count > 0) superscript.Insert(0, kindName);

            // A missing start date falls back to today; the row itself is kept as Source for
            // OpenActivity and OpenPlanner.
            result.Add(new HomeActivity(
                (Value(row, "DATEFROM_0200") as DateTime?)?.Date ?? today,
                TimeOf(Value(row, "TIMESTART_0200")),
                TimeOf(Value(row, "TIMEEND_0200")),
                Text(Value(row, "KEY_0023")),
                headline,
                superscript.Count > 0 ? string.Join(" · ", superscript) : null)
            { Source = row });
        }

        return result;
    }

    /// <summary>
    /// A Guid column or one whose name ends in <c>_ID</c> is a key, never a detail.
    /// </summary>
    private static bool IsIdColumn(DataColumn column)
        => column.DataType == typeof(Guid)
           || column.ColumnName.EndsWith("_ID", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Returns null for a missing column or a database null, so callers can use as-casts and
    /// patterns without checking DBNull.
    /// </summary>
    private static object Value(DataRow row, string column)
        => row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? row[column] : null;

    /// <summary>
    /// Dates use the current culture's short date format; blank text becomes null and other text is
    /// trimmed.
    /// </summary>
    private static string Text(object value) => value switch
    {
        null or DBNull => null,
        DateTime dt => dt.ToShortDateString(),
        _ => string.IsNullOrWhiteSpace(value.ToString()) ? null : value.ToString().Trim()
    };

    /// <summary>
    /// A DateTime contributes its time of day; anything else, including null, gives no time.
    /// </summary>
    private static TimeSpan? TimeOf(object value) => value switch
    {
        DateTime dt => dt.TimeOfDay,
        TimeSpan ts => ts,
        _ => null
    };

    /// <summary>The planner's bookkeeping columns stay out of the detail line.</summary>
    private static readonly HashSet<string> TechnicalColumns =
        new(StringComparer.OrdinalIgnoreCase)
        {
            "DATEFROM_0200", "TIMESTART_0200",
            "TIMEEND_0200", "KEY_0023", "NAME_0023", "DATE_0201"
        };

    /// <summary>
    /// A session without system messages gives an empty list.
    /// </summary>
    public IReadOnlyList<HomeSystemMessage> GetSystemMessages()
        => AppSession.Instance.SystemMessages
            ?.Select(m => new HomeSystemMessage(m.Key, m.Value))
            .ToList() ?? new List<HomeSystemMessage>();

    /// <summary>
    /// Each subscription attaches its own handler and receives the current list at once, then a
    /// fresh list after every change; disposing the subscription detaches the handler.
    /// </summary>
    public IObservable<IReadOnlyList<HomeNotification>> Notifications =>
        Observable.Create<IReadOnlyList<HomeNotification>>(observer =>
        {
            var manager = NotificationManager.Instance;

            // The notifications are copied with ToList before mapping, so the published list is a
            // snapshot.
            void Publish() => observer.OnNext(
                manager.Notifications.ToList()
                       .Select(n => new HomeNotification(n.Text, ToPng(n.Image), n.DateTime, n.Action))
                       .ToList());

            // The handler is attached before the first publish, so a change made in between is not
            // lost.
            manager.NotificationListChanged += OnChanged;
            Publish();
            return () => manager.NotificationListChanged -= OnChanged;

            void OnChanged(object sender, NotificationListChangedEventArgs e) => Publish();
        });

    // ---- Action handling ---------------------------------------------------

    public void OpenMessage(HomeMessage message)
    {
        // Messages that did not come from an announcement DTO are ignored.
        if (message.Source is not MessageDto dto) return;

        // The task is discarded; ShowMessagesAsync catches and shows its own exceptions.
        _ = ShowMessagesAsync([dto], canEdit: false);
    }

    public async Task ShowMessagesAsync(List<MessageDto> messages, bool canEdit)
    {
        try
        {
            // The window is shown synchronously; the awaited task is already complete, so the
            // method finishes before returning.
            MessageDetailWindow.Show(_owner, messages, DataOwner.Id, institutionId: null, personId: null, canEdit: canEdit);

            await Task.CompletedTask;
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    public void OpenLink(HomeLink link)
    {
        // Links not created by GetLinksAsync carry no LinkSource and are ignored.
        if (link.Source is not LinkSource (var typeKey, var linkVo)) return;

        try
        {
            // For reports the URL is parsed as a form type name, ignoring case; an unknown name
            // throws and is shown by the catch below.
            if (typeKey == "REPORTS")
            {
                // For reports the link's URL names the form to open.
                GuiRequestor.Instance.DemandFormDisplay(
                    Enum.Parse<GuiRequestor.FormTypes>(linkVo.Url, true));
            }
            else
            {
                OpenLink(linkVo);
            }
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    /// <summary>
    /// Opens a stored link: its standard report when it names one, otherwise its URL through the shell.
    /// </summary>
    public static void OpenLink(HPlinkVO linkVo)
    {
        // A non-empty standard report id takes precedence over the URL.
        if (linkVo.StandardReportId != Guid.Empty)
        {
            var report = AppSession.Instance.Reports.Find(linkVo.StandardReportId);
            if (report is null)
            {
                // The caption comes from the active form's title and is null when no form is
                // active.
                AppMessageBox.Show("Report not found", Form.ActiveForm?.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.RSReportFRM,
                report, LocalizationHelper.Instance.Culture);
        }
        else
        {
            ShellHelper.OpenFile(linkVo.Url);
        }
    }

    public void OpenActivity(HomeActivity activity)
    {
        if (activity.Source is not DataRow row) return;

        try
        {
            // Missing or null id columns give null, which makes the matching card decline to open.
            var personId = Value(row, "PERSON_ID") as Guid?;
            var workplaceId = Value(row, "WORKPLACE_ID") as Guid?;
            var institutionId = Value(row, "INSTITUTION_ID") as Guid?;

            // A person visit opens the person card, an institution visit the institution card and a double
            // visit both; when no card opens, the planner does.
            var opened = activity.TypeKey switch
            {
                "VISITPERS" => OpenPerson(personId, workplaceId),
                "VISITINST" => OpenInstitution(institutionId),
                "DOUBLEVISIT" =>
                    OpenPerson(personId, workplaceId) | OpenInstitution(institutionId),
                _ => false
            };

            // The non-short-circuit | makes a double visit attempt both cards even when the first
            // one opens. The planner opens for unknown types or when no card could open for lack
            // of ids.
            if (!opened) OpenPlanner(activity);
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    /// <summary>
    /// Opens the person card, which needs both the person and the workplace.
    /// </summary>
    private static bool OpenPerson(Guid? personId, Guid? workplaceId)
    {
        // Without both ids no card opens and false tells the caller to fall back to the planner.
        if (personId is null || workplaceId is null) return false;

        GuiRequestor.Instance.DemandFormDisplay(
            GuiRequestor.FormTypes.PersonDetailFRM, new PersonBO(personId.Value, workplaceId.Value));

        return true;
    }

    private static bool OpenInstitution(Guid? institutionId)
    {
        if (institutionId is null) return false;

        GuiRequestor.Instance.DemandFormDisplay(
            GuiRequestor.FormTypes.InstitutionDetailFRM,
            new InstitutionBO(new InstitutionVO(institutionId.Value)));

        return true;
    }

    /// <summary>
    /// Opens the planner, moved to the activity's day when the row carries one.
    /// </summary>
    public void OpenPlanner(HomeActivity activity)
    {
        // A null activity or a row without a day still opens the planner, just without moving it.
        try
        {
            // Moving on from the day before lands on the activity's day.
            if (activity?.Source is DataRow row
                && Value(row, "DATE_0201") is { } day)
            {
                ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).moveToNextDay(
                    new ScheduleDayBO(Convert.ToDateTime(day).AddDays(-1), null));
            }

            // The planner form is requested whether or not the schedule was moved.
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM);
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    /// <summary>Carries the original type and link, so opening the icon reaches the same routine.</summary>
    private sealed record LinkSource(string TypeKey, HPlinkVO Link);

    /// <summary>
    /// Converts an icon to PNG bytes for the views.
    /// </summary>
    private static byte[] ToPng(Image image)
    {
        // A link or notification without an icon gets null bytes.
        if (image is null) return null;
        try
        {
            using var stream = new MemoryStream();
            // A save failure is logged as a warning and yields null, so the item still appears
            // without an icon.
            image.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Unable to convert a home page icon");
            return null;
        }
    }
}
