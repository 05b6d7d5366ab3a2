using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement
{
    /// <summary>
    /// Page for the Territory Management report family. The user chooses a report and an area and runs the
    /// search; a report with a single area is shown at once.
    /// </summary>
    public sealed class TMReportPage : ModulePage
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<TMReportPage>();

        // The fixed columns of the territory management report: the column, the shared string key of its
        // caption, the english caption and the format.
        static readonly (string Field, string SharedStringKey, string EnglishCaption, string Format)[] ReportColumns =
        [
            ("USER_PRINTNAME", "Rep", "Representative", null),
            ("USER_AM_NAME", "AreaMan", "Area Manager", null),
            ("TOPCL_PERSON_COUNT", "TOPCL_PERSON_COUNT", "Targeted persons count", "N0"),
            ("TOPCL_INSTITUTION_COUNT", "TOPCL_INSTITUTION_COUNT", "Targeted institutions count", "N0"),
            ("USER_LAST_SYNC", "User_Last_Sync", "User Last Sync", "dd-MMM-yyyy"),
            ("USER_LAST_CHECKIN", "User_Last_Checkin", "User Last Checkin", "dd-MMM-yyyy"),
            ("ORGUNIT_NAME", "OrgUnit", "Org. unit", null),
        ];

        public TMReportPage(IWin32Window owner, string caption)
            : base(owner, caption)
        {
            // The person is loaded before its org units are read by LoadAreas on a worker thread.
            new PersonBO(AppSession.Instance.DataOwnerUser.Values.Person).ensureLoaded(false, false, false);

            Grid = new SfMultiSortGrid { Dock = DockStyle.Fill, Font = new Font("Segoe UI", 9), AllowEditing = false };
            Counter = new SfGridCounterCTRL { Dock = DockStyle.Bottom, Height = 20, AsociatedGrid = Grid };
            Body = new Panel { Dock = DockStyle.Fill };
            Body.Controls.Add(Grid);
            Body.Controls.Add(Counter);

            // Person and institution configurations are merged into one list, so a config shared
            // by both appears once per org unit pairing.
            _configs = [.. AppSession.Instance.TMGridConfigsPerson.Concat(AppSession.Instance.TMGridConfigsInstitution)];
            _configs.Sort(new SearchConfigOrgUnitVO.ConfigCaptionComparer());

            // Distinct keeps one option per configuration even when several org units carry it.
            Reports = [.. _configs.Select(c => c.Config).Distinct().Select(c => new TMReportOption(c, c.Caption))];

            CanPrint = AppSession.Instance.IsUserInRole(SectionType.TerritoryManagement, ActionType.Print);
            SearchCommand = ReactiveCommand.Create(Search);
            PrintCommand = ReactiveCommand.Create(Print);
            ExportCommand = ReactiveCommand.Create(() => Grid.ExportToExcel());
        }

        readonly List<SearchConfigOrgUnitVO> _configs;
        Dictionary<SearchConfigVO, List<OrgUnitVO>> _areas = [];
        bool _areasLoaded;
        DataTable _data;
        TMReportOption _selectedReport;
        TMAreaOption _selectedArea;

        /// <summary>The layout of the report: the grid and its row counter</summary>
        public Panel Body { get; }
        /// <summary>The grid showing the report</summary>
        public SfMultiSortGrid Grid { get; }
        /// <summary>The row counter</summary>
        public SfGridCounterCTRL Counter { get; }

        /// <summary>The report definitions the user can choose from</summary>
        public IReadOnlyList<TMReportOption> Reports { get; }
        /// <summary>Tells the view whether there is something to offer</summary>
        public bool HasReports { get => Reports.Count > 0; }
        /// <summary>The report currently displayed or chosen</summary>
        public TMReportOption SelectedReport
        {
            get => _selectedReport;
            set
            {
                this.RaiseAndSetIfChanged(ref _selectedReport, value);
                ReportChanged();
            }
        }

        /// <summary>The areas the user can choose from for the selected report</summary>
        public IReadOnlyList<TMAreaOption> Areas { get; private set; } = [];
        /// <summary>Tells the view whether more than one area is available</summary>
        public bool HasAreas { get => Areas.Count > 1; }
        /// <summary>The area currently chosen. <c>null</c> if no report is chosen or no area fits it</summary>
        public TMAreaOption SelectedArea
        {
            get => _selectedArea;
            set => this.RaiseAndSetIfChanged(ref _selectedArea, value);
        }

        /// <summary>Tells the view whether the user may print the report</summary>
        public bool CanPrint { get; }

        /// <summary>Command raised when the user wants to run the search</summary>
        public ReactiveCommand<Unit, Unit> SearchCommand { get; }
        /// <summary>Command raised when the user wants to print the report</summary>
        public ReactiveCommand<Unit, Unit> PrintCommand { get; }
        /// <summary>Command raised when the user wants to export the report to Excel</summary>
        public ReactiveCommand<Unit, Unit> ExportCommand { get; }

        public static string ReportLabel { get => SharedStringsHelper.Text("Report_lblCaption", "Report").Trim().TrimEnd(':').Trim(); }
        public static string AreaLabel { get => SharedStringsHelper.Text("lblArea", "Area").Trim().TrimEnd(':').Trim(); }
        public static string ChooseText { get => SharedStringsHelper.Text("choose", "(Choose)"); }
        //cmdRunSearch's text ends with an ellipsis as it opens a dialog
        public static string SearchText { get => Strings.cmdRunSearch.TrimEnd('.', ' ', '…'); }
        public static string PrintText { get => SharedStringsHelper.Text("cmdPrint", "Print"); }
        public static string ExportText { get => SharedStringsHelper.Text("cmdExport", "Export"); }

        protected override async Task LoadDataAsync()
        {
            // The area tree is walked off the UI thread because each level loads child org units.
            _areas = await Task.Run(() => LoadAreas(_configs));
            _areasLoaded = true;
            // A report may have been chosen before the areas were loaded
            if (SelectedReport is not null)
                ReportChanged();
        }

        #region Logic
        /// <summary>
        /// The areas of every configuration. Users outside the HQ only get the areas of their own org units.
        /// </summary>
        static Dictionary<SearchConfigVO, List<OrgUnitVO>> LoadAreas(IEnumerable<SearchConfigOrgUnitVO> configs)
        {
            bool isHq = false;
            var owned = new List<OrgUnitVO>();
            // Membership of an org unit named "HQ" lifts the area filter entirely and stops the
            // scan; org units that are neither an area nor HQ contribute every area below them.
            foreach (BEOrgUnitVO ownerOrgUnit in AppSession.Instance.DataOwnerUser.Values.Person.OrgUnits)
            {
                if (ownerOrgUnit.OrgUnit.Type == OrgUnitVO.OrgUnitType.Area)
                    owned.Add(ownerOrgUnit.OrgUnit);
                else if (ownerOrgUnit.OrgUnit.OrgUnitName == "HQ")
                { isHq = true; break; }
                else
                    owned.AddRange(AreasWithin(ownerOrgUnit.OrgUnit));
            }

            // Areas reached through several org units of the same configuration are kept once and
            // sorted by display name; a configuration left with no allowed area maps to an empty
            // list.
            return configs
                .GroupBy(c => c.Config)
                .ToDictionary(
                    g => g.Key,
                    g => g.SelectMany(c => AreasWithin(c.OrgUnit))
                        .Where(o => isHq || owned.Contains(o))
                        .Distinct()
                        .OrderBy(o => o.DisplayName)
                        .ToList());
        }

        /// <summary>The org units of type Area in and below <paramref name="orgUnit"/></summary>
        static List<OrgUnitVO> AreasWithin(OrgUnitVO orgUnit)
        {
            var areas = new List<OrgUnitVO>();
            // An area also counts as within itself, so the recursion keeps areas nested under
            // other areas.
            if (orgUnit.Type == OrgUnitVO.OrgUnitType.Area)
                areas.Add(orgUnit);
            foreach (OrgUnitVO area in new OrgUnitBO(orgUnit).getChildOrgUnits(false))
                areas.AddRange(AreasWithin(area));
            return areas;
        }

        void ReportChanged()
        {
            // Clearing first means a report without an entry in _areas, including before
            // LoadDataAsync finishes, offers no area.
            Areas = [];
            SelectedArea = null;

            if (SelectedReport is not null && _areas.TryGetValue(SelectedReport.Config, out var areas))
                Areas = [.. areas.Select(a => new TMAreaOption(a, a.OrgUnitName))];
            this.RaisePropertyChanged(nameof(Areas));
            this.RaisePropertyChanged(nameof(HasAreas));

            // The area lists are refreshed before this return so that deselecting a report also
            // hides the area chooser.
            if (SelectedReport is null || !_areasLoaded)
                return;

            switch (Areas.Count)
            {
                // Setting the backing field rather than the property avoids calling ReportChanged
                // again while the selection is undone.
                case 0:
                    _ = AppMessageBox.Show(SharedStringsHelper.Text("noAreaFound", "There is no Area for this report!"), Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _selectedReport = null;
                    this.RaisePropertyChanged(nameof(SelectedReport));
                    break;
                // With two or more areas nothing runs until the user picks one and searches.
                case 1:
                    //Only one area, no need to ask
                    SelectedArea = Areas[0];
                    ShowReport();
                    break;
            }
        }

        void Search()
        {
            if (SelectedReport is null)
            {
                _ = AppMessageBox.Show(SharedStringsHelper.Text("chooseReport", "Please select Report first!"));
                return;
            }
            if (SelectedArea is null)
            {
                _ = AppMessageBox.Show(SharedStringsHelper.Text("chooseArea", "Please select Area first!"));
                return;
            }
            ShowReport();
        }

        /// <summary>Runs the report of the chosen report and area and shows it in the grid</summary>
        void ShowReport()
        {
            var config = SelectedReport.Config;

            // Every Start is paired with Done in the finally block, so a failing report still ends
            // the progress display.
            GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.ShowBusy);
            try
            {
                var result = new SearchConfigBO(config).TMReportSearch(SelectedArea.OrgUnit);

                var table = result.Tables[0];
                // The formula columns are added before binding so they get the same configuration,
                // formats and sums as the loaded columns.
                new TMFormulaEvaluator(config).AddColumns(table);

                // _data must be set before ApplyConfig, which reads the column types from it.
                _data = table;
                Grid.DataSource = table;
                ApplyConfig(config);
                Counter.RefreshLabels();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "The territory management report failed");
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
            }
        }

        /// <summary>
        /// Applies <paramref name="config">the configuration</paramref> to the grid, shows the fixed columns of
        /// the report with their captions and formats and adds sums to the numeric columns.
        /// </summary>
        void ApplyConfig(SearchConfigVO config)
        {
            var bo = new SearchConfigBO(config);
            SfGridConfig.ApplyConfig(Grid, config);

            // Old sums are removed so that repeated runs or a print do not stack summaries.
            Grid.ClearSummaries();

            // The columns keep their order in ReportColumns; ORGUNIT_NAME is made visible but
            // keeps the place the configuration gives it.
            int position = 0;
            foreach (var (field, key, englishCaption, format) in ReportColumns)
            {
                if (!Grid.ColumnExists(field))
                    continue;

                Grid.SetColumnVisible(field, true);
                Grid.SetColumnCaption(field, SharedStringsHelper.Text(key, englishCaption));
                if (format is not null)
                    Grid.SetColumnFormat(field, format);

                if (field != "ORGUNIT_NAME")
                    Grid.SetColumnPosition(field, position++);
            }

            // The caption is quoted as a literal in the summary format, so its own apostrophes are
            // stripped to keep the quoting intact; "Sum" gives "'Sum='".
            string sum = "'" + SharedStringsHelper.Text("grdSummarySum", "Sum").Replace("'", "") + "='";
            // ToList takes a snapshot because the loop changes formats and summaries of the grid.
            foreach (var col in Grid.Columns.Where(c => !c.IsHidden).ToList())
            {
                string columnName = col.MappingName;

                if (_data is null || !_data.Columns.Contains(columnName))
                    continue;

                // The type-based formats override the fixed formats set above, so a numeric fixed
                // column always ends up as N0 or N2.
                switch (_data.Columns[columnName].DataType)
                {
                    case var t when t == typeof(int) || t == typeof(long):
                        Grid.SetColumnFormat(columnName, "N0");
                        Grid.AddSummary(columnName, SfGridSummaryKind.Sum, sum + "#,##0", true);
                        break;
                    case var t when t == typeof(decimal) || t == typeof(double):
                        Grid.SetColumnFormat(columnName, "N2");
                        Grid.AddSummary(columnName, SfGridSummaryKind.Sum, sum + "#,##0.00", true);
                        break;
                    case var t when t == typeof(DateTime):
                        // Only date columns the configuration knows are reformatted; others keep
                        // their fixed format such as dd-MMM-yyyy.
                        if (bo.getFieldByKey(columnName) is not null)
                            Grid.SetColumnFormat(columnName, "d");
                        break;
                }
            }
        }

        void Print()
        {
            if (_data is null || SelectedReport is null)
                return;

            //The columns are printed with their print names
            var bo = new SearchConfigBO(SelectedReport.Config);
            // Header texts are overwritten only for the print, and only where a non-empty print
            // name exists.
            foreach (var col in Grid.Columns.Where(c => !c.IsHidden))
            {
                var field = bo.getFieldByKey(col.MappingName);
                if (field?.PrintName is string printName and not "")
                    col.HeaderText = printName;
            }

            try
            {
                Grid.Grid.PrintSettings.PrintPageOrientation = Syncfusion.UI.Xaml.Grid.PrintOrientation.Landscape;
                Grid.Grid.PrintSettings.AllowColumnWidthFitToPrintPage = true;
                Grid.Grid.ShowPrintPreview();
            }
            finally
            {
                //Putting the captions back
                ApplyConfig(SelectedReport.Config);
            }
        }
        #endregion
    }
}
