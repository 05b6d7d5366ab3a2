/*
 * Shows the session's reports for one role key, sorted and captioned in one language, and opens
 * the selected one in the report form. InitializeData stores the key and culture, then runs
 * Refresh, which rebuilds Reports from AppSession. OpenReportCommand passes the selected item's
 * report and the same culture to GuiRequestor.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reactive;
using dalnetix.Client.Presentation.Shared;
using ReactiveUI;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values.Report;

namespace TelsaVio.Client.Win.App.Forms.Reports
{
    /// <summary>
    /// Report manager: the reports the session loaded for one role definition
    /// ("ApplicationType.X,SectionType.Y,ActionType.Z[,ApplicationInstanceType.W]"), captioned in the
    /// culture given; opening one asks for the report form.
    /// </summary>
    public class ReportsViewModel : BaseViewModel
    {
        private string _reportFilter = string.Empty;
        private CultureInfo _culture = CultureInfo.CurrentUICulture;
        private ReportItem _selectedReport;

        public ReportsViewModel()
        {
            OpenReportCommand = ReactiveCommand.Create(OpenSelectedReport);
        }

        public ObservableCollection<ReportItem> Reports { get; } = new ObservableCollection<ReportItem>();

        public ReportItem SelectedReport
        {
            get => _selectedReport;
            set => this.RaiseAndSetIfChanged(ref _selectedReport, value);
        }

        public ReactiveCommand<Unit, Unit> OpenReportCommand { get; }

        /// <summary>Parameters: the role definition key (string) and the culture (CultureInfo, may be null).</summary>
        public override InitializeErrorInfo InitializeData(params object[] parameters)
        {
            var result = base.InitializeData(parameters);
            // The key is the first string among the parameters. If no string is given, the key is
            // empty and Refresh looks that key up like any other.
            _reportFilter = parameters?.OfType<string>().FirstOrDefault() ?? string.Empty;
            _culture = parameters?.OfType<CultureInfo>().FirstOrDefault() ?? CultureInfo.CurrentUICulture;
            // Refresh runs only after both fields are set, because it reads them. If the caller
            // passes no culture, the current UI culture is used.
            Refresh();
            return result;
        }

        /// <summary>Reloads the list from the session's reports.</summary>
        public void Refresh()
        {
            Reports.Clear();
            var reports = AppSession.Instance.Reports;
            // The list is cleared first. A session without reports, or without an entry for the
            // key, therefore leaves it empty.
            if (reports == null || !reports.ReportList.TryGetValue(_reportFilter, out var list))
            {
                return;
            }

            // Captions and descriptions are chosen by the culture's two-letter code, such as "de"
            // for any German culture. The region is not used.
            string lang = _culture.TwoLetterISOLanguageName;
            // Items are sorted by the caption in that language. CaptionByLang is called again when
            // each item is built.
            foreach (RSReportVO report in list.Values.OrderBy(r => r.CaptionByLang(lang)))
            {
                Reports.Add(new ReportItem(report, report.CaptionByLang(lang), report.DescriptionByLang(lang)));
            }
        }

        private void OpenSelectedReport()
        {
            if (SelectedReport == null)
            {
                return;
            }
            // Nothing happens without a selection. The culture is passed so the form can use the
            // list's language.
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.RSReportFRM, SelectedReport.Report, _culture);
        }

        public class ReportItem
        {
            public ReportItem(RSReportVO report, string caption, string description)
            {
                Report = report;
                Caption = caption;
                Description = description;
            }

            public RSReportVO Report { get; }

            public string Caption { get; }

            public string Description { get; }

            /// <summary>
            /// List controls that show items by ToString display the caption.
            /// </summary>
            public override string ToString() => Caption;
        }
    }
}
