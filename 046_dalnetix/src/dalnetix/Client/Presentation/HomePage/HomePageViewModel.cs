using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using dalnetix.Client.Presentation.Shared;
using ReactiveUI;
using Serilog;

namespace dalnetix.Client.Presentation.HomePage
{
    /// <summary>
    /// Viewmodel of the home page: a header (greeting/date/user) plus one viewmodel per
    /// visible section, laid out on the responsive grid from <see cref="Layout"/>.
    /// </summary>
    public sealed class HomePageViewModel : BaseViewModel, IDisposable
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<HomePageViewModel>();
        private readonly IHomePageBackend _backend;
        private readonly IScheduler _scheduler;
        private readonly string _language;
        private IDisposable? _notifications;

        /// <summary>
        /// Location key of the mandatory messages: every message with this key that must be
        /// notified and is not yet confirmed is passed to <see cref="ConfirmMandatoryMessages"/>
        /// when the home page loads.
        /// </summary>
        public const string MandatoryDecisionKey = "MAND_DECISION";

        public Interaction<IReadOnlyList<HomeMessage>, Unit> ConfirmMandatoryMessages { get; }
            = new Interaction<IReadOnlyList<HomeMessage>, Unit>();

        public HomePageViewModel(IHomePageBackend backend, IScheduler? scheduler = null, string? language = null)
        {
            _backend = backend;
            _scheduler = scheduler ?? RxApp.MainThreadScheduler;
            _language = language ?? CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // A null layout from the backend falls back to the built-in default grid.
            Layout = backend.GetLayout(_language) ?? HomeLayout.Default;
            // The header is created before the sections because the Header section wraps this same
            // instance.
            Header = new HomeHeaderViewModel(backend.GetUser(), _scheduler);
            Sections = CreateSections(Layout);
            RefreshActivitiesCommand = ReactiveCommand.CreateFromTask(RefreshActivitiesAsync);
        }

        public HomeLayout Layout { get; }

        public HomeHeaderViewModel Header { get; }

        /// <summary>
        /// One view per visible section, in layout order. The <see cref="HomeSectionKind.Header"/>
        /// section wraps the shared <see cref="Header"/>.
        /// </summary>
        public IReadOnlyList<HomeSectionViewModel> Sections { get; }

        /// <summary>
        /// Refreshes the header and reloads the agenda for the current day.
        /// </summary>
        public ReactiveCommand<Unit, Unit> RefreshActivitiesCommand { get; }

        /// <summary>
        /// Local date of the home page.
        /// </summary>
        private DateTime Today => _scheduler.Now.LocalDateTime.Date;

        public T? Section<T>() where T : HomeSectionViewModel => Sections.OfType<T>().FirstOrDefault();

        private IReadOnlyList<HomeSectionViewModel> CreateSections(HomeLayout layout)
        {
            var sections = new List<HomeSectionViewModel>();
            foreach (var placement in layout.Sections)
            {
                // Only the first placement of each kind gets a viewmodel; later duplicates are
                // skipped, so Section<T>() finds one per kind.
                if (sections.Any(s => s.Kind == placement.Kind))
                    continue;
                var caption = HomeSectionViewModel.CaptionOf(placement.Kind, layout.Captions);
                sections.Add(placement.Kind switch
                {
                    HomeSectionKind.Header => new HeaderSectionViewModel(placement, Header),
                    HomeSectionKind.Activities => new AgendaSectionViewModel(placement, caption, _backend),
                    HomeSectionKind.News or HomeSectionKind.Seminars or HomeSectionKind.ImportantInfo => new MessageSectionViewModel(placement, caption, _backend),
                    HomeSectionKind.Reports or HomeSectionKind.OnlineReports => new LinksSectionViewModel(placement, caption, _backend),
                    HomeSectionKind.Notifications => new NotificationsSectionViewModel(placement, caption),
                    HomeSectionKind.SystemInfo => new SystemInfoSectionViewModel(placement, caption),
                    _ => new DashboardSectionViewModel(placement, caption),
                });
            }
            return sections;
        }

        /// <summary>
        /// Initial load of every section. Link and agenda failures are isolated per section, so
        /// each tile keeps its empty state. Activities is loaded for today, messages are
        /// distributed to the tiles of their kind, and notifications are subscribed to
        /// <see cref="IHomePageBackend.Notifications"/>.
        /// </summary>
        public async Task LoadAsync()
        {
            SetBusy();
            try
            {
                // One date is taken for the whole load so all tiles agree even if midnight passes
                // during the awaits.
                var today = Today;
                // Link tiles load one after another; each failure is logged and the next tile
                // still loads.
                foreach (var reports in Sections.OfType<LinksSectionViewModel>())
                    await Guard(reports.LoadAsync(_language), reports.Kind);

                if (Section<AgendaSectionViewModel>() is { } agenda)
                    await Guard(agenda.LoadAsync(today), agenda.Kind);

                Section<SystemInfoSectionViewModel>()?.SetMessages(_backend.GetSystemMessages(), today);

                if (Section<NotificationsSectionViewModel>() is { } notifications)
                {
                    // A second LoadAsync replaces the earlier subscription instead of adding a
                    // duplicate.
                    _notifications?.Dispose();
                    // Notifications are observed on the viewmodel scheduler, the main thread by
                    // default, before reaching the tile.
                    _notifications = _backend.Notifications.ObserveOn(_scheduler).Subscribe(
                        notifications.SetNotifications,
                        ex => Log.Error(ex, "Notifications of the home page failed"));
                }

                // A failed message load leaves an empty list, so message tiles still get
                // SetMessages and no confirmation is asked.
                IReadOnlyList<HomeMessage> messages = Array.Empty<HomeMessage>();
                try
                {
                    messages = await _backend.GetMessagesAsync();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Unable to load the home page messages");
                }
                foreach (var section in Sections.OfType<MessageSectionViewModel>())
                    section.SetMessages(messages, today);

                // Unconfirmed mandatory messages have to be confirmed, see MandatoryDecisionKey.
                var mandatory = messages.Where(m => m.MustNotify && !m.Confirmed && m.LocationKey == MandatoryDecisionKey).ToList();
                if (mandatory.Count > 0)
                    await ConfirmMandatoryMessages.Handle(mandatory);
            }
            finally
            {
                // The busy state is cleared even when the confirmation handler throws.
                SetIdle();
            }
        }

        /// <summary>
        /// Refreshes the greeting/subtitle and reloads the agenda for the current day.
        /// </summary>
        private async Task RefreshActivitiesAsync()
        {
            // The header is refreshed too, so the greeting and date follow the reloaded agenda
            // day.
            Header.Refresh();
            if (Section<AgendaSectionViewModel>() is { } agenda)
                await Guard(agenda.LoadAsync(Today), agenda.Kind);
        }

        // A failing section is logged without aborting the remaining independent sections.
        private static async Task Guard(Task load, HomeSectionKind kind)
        {
            try
            {
                await load;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to load the home page section {Section}", kind);
            }
        }

        public void Dispose()
        {
            // Disposing stops the notification subscription and the header tick chain.
            _notifications?.Dispose();
            Header.Dispose();
        }
    }
}
