using System;
using System.Collections.Generic;
using ReactiveUI;

namespace dalnetix.Client.Presentation.HomePage
{
    /// <summary>
    /// One section tile of the home page: its grid placement, its caption (from
    /// <see cref="HomeLayout.Captions"/>, with a built-in localized fallback per kind) and an
    /// empty flag so empty sections can be hidden. Subclasses expose their content (reports,
    /// agenda, ...).
    /// </summary>
    public abstract class HomeSectionViewModel : ReactiveObject
    {
        /// <summary>
        /// Sections start empty until their content is loaded.
        /// </summary>
        private bool _isEmpty = true;

        protected HomeSectionViewModel(HomeSectionPlacement placement, string caption)
        {
            Placement = placement;
            Caption = caption;
        }

        public HomeSectionPlacement Placement { get; }

        public HomeSectionKind Kind => Placement.Kind;

        public string Caption { get; }

        public bool IsEmpty
        {
            get => _isEmpty;
            protected set => this.RaiseAndSetIfChanged(ref _isEmpty, value);
        }

        // The layout caption when set, otherwise the built-in localized title of the kind.
        public static string CaptionOf(HomeSectionKind kind, IReadOnlyDictionary<HomeSectionKind, string>? layoutCaptions)
        {
            // A blank or whitespace layout caption counts as absent and uses the built-in title.
            if (layoutCaptions != null && layoutCaptions.TryGetValue(kind, out var caption) && !string.IsNullOrWhiteSpace(caption))
                return caption.Trim();
            var resource = kind switch
            {
                HomeSectionKind.Activities => Win.SharedStrings.Resources.Strings.lblTodayActivities,
                HomeSectionKind.News => Win.SharedStrings.Resources.Strings.lblEzenNews,
                HomeSectionKind.Seminars => Win.SharedStrings.Resources.Strings.lblSeminars,
                HomeSectionKind.ImportantInfo => Win.SharedStrings.Resources.Strings.lblImportantInformation,
                HomeSectionKind.Notifications => Win.SharedStrings.Resources.Strings.lblNotifications,
                HomeSectionKind.SystemInfo => Win.SharedStrings.Resources.Strings.lblSystemInformation,
                HomeSectionKind.Reports => Win.SharedStrings.Resources.Strings.lblQuickAccessItems,
                HomeSectionKind.OnlineReports => Win.SharedStrings.Resources.Strings.lblWeblinks,
                HomeSectionKind.Dashboard => Win.SharedStrings.Resources.Strings.lblDashBoardPanel,
                _ => string.Empty,
            };
            // The resource is trimmed the same way as layout captions.
            return resource?.Trim();
        }
    }
}
