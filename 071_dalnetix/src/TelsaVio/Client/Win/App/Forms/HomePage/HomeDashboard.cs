using System;
using System.Linq;
using System.Threading.Tasks;
using dalnetix.Client.Win.Base.Controls.Report;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values.Report;

namespace TelsaVio.Client.Win.App.Forms.HomePage;

/// <summary>
/// The report shown in the dashboard section of the home page: the first report the user's roles
/// give to the home page's report tab, in a dashboard panel run for the data owner and today.
/// </summary>
public sealed class HomeDashboard
{
    /// <summary>Role definition under which the home page's reports are listed.</summary>
    private const string ReportRoleDefinitionKey = "ApplicationType.WinClient,SectionType.HomePage,ActionType.ViewReportTab";

    private readonly RSReportVO _report;
    private readonly DashBoardPanelCTRL _panel;

    private HomeDashboard(RSReportVO report)
    {
        _report = report;
        _panel = new DashBoardPanelCTRL { Dock = System.Windows.Forms.DockStyle.Fill };
    }

    /// <summary>The Windows Forms control that shows the dashboard.</summary>
    public System.Windows.Forms.Control Control => _panel;

    /// <summary>
    /// Makes the dashboard of the user's first home page report; null when the user has none.
    /// </summary>
    public static Task<HomeDashboard> CreateAsync()
    {
        RSReportVO report = AppSession.Instance.Reports.ReportList.TryGetValue(ReportRoleDefinitionKey, out var reports)
            ? reports.Values.FirstOrDefault()
            : null;
        return Task.FromResult(report == null ? null : new HomeDashboard(report));
    }

    /// <summary>Runs the report for today and shows it.</summary>
    public async Task LoadAsync()
    {
        _panel.SelectedDate = DateTime.Today;
        await _panel.SetReport(_report);
    }
}
