/*
 * A user control that displays a report chooser and an area chooser for a TMReportPage and keeps
 * them in step with the page in both directions. Page property changes arrive through WhenAnyValue
 * subscriptions and are copied into the combos inside Update, while the combos' ValueChanged
 * handlers write user choices back to the page. The _updating flag keeps those two paths from
 * echoing each other. The command buttons sit in panCommands, which is not placed inside this
 * control and is handed to the host through Footer.
 */
using System;
using System.Linq;
using System.Reactive;
using dalnetix.Client.Smart.Shared;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using ReactiveUI;
using WinAppBaseForm = TelsaVio.Client.Win.Base.Services.AppBaseForm;

namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement;

public partial class TMReportLegacyHeader : System.Windows.Forms.UserControl
{
    private const string FormKey = "TelsaVio.Client.Win.Reports.Forms.TMReportFRM";
    private const int HeaderHeight = 60;
    private const int AreaHeight = 40;
    private readonly TMReportPage _page;
    private readonly Action _close;
    /// <summary>
    /// True while page values are copied into the combos, so the ValueChanged handlers ignore those
    /// programmatic changes instead of writing them back.
    /// </summary>
    private bool _updating;

    public TMReportLegacyHeader(TMReportPage page, Action close)
    {
        _page = page;
        _close = close;
        InitializeComponent();
        if (DesignMode)
            return;
        WinAppBaseForm.localizeControl(this);
        WinAppBaseForm.localizeControl(panCommands);
        cmdRunSearch.Text = Seltevan.Common.Utils.SharedStringsHelper.Text("cmdRunSearch", cmdRunSearch.Text);
        cmdPrint.Text = Seltevan.Common.Utils.SharedStringsHelper.Text("cmdPrint", cmdPrint.Text);
        // Print and export are shown or hidden together, depending on the page.
        cmdPrint.Visible = cmdExport.Visible = _page.CanPrint;
        cboArea.NullText = TMReportPage.ChooseText;
        LegacyHeaderStyle.LoadResources(this, FormKey);
        LegacyHeaderStyle.LoadResources(panCommands, FormKey);
        foreach (var report in _page.Reports) cboReport.Items.Add(report, report.Caption);
        // Matches by instance, not by record equality, so only the exact option object from the
        // page is selected; if none matches, the selection becomes null.
        _page.WhenAnyValue(p => p.SelectedReport).Subscribe(report => Update(() =>
            cboReport.SelectedItem = cboReport.Items.Cast<ValueListItem>().FirstOrDefault(i => ReferenceEquals(i.DataValue, report))));
        _page.WhenAnyValue(p => p.Areas).Subscribe(areas => Update(() =>
        {
            cboArea.Items.Clear();
            foreach (var area in areas) cboArea.Items.Add(area, area.Name);
            panArea.Visible = _page.HasAreas;
            // The control is 60 pixels tall without areas and 60 + 40 = 100 with them, so the area
            // row is collapsed when it is unused.
            Height = _page.HasAreas ? HeaderHeight + AreaHeight : HeaderHeight;
        }));
        _page.WhenAnyValue(p => p.SelectedArea).Subscribe(area => Update(() =>
            cboArea.SelectedItem = cboArea.Items.Cast<ValueListItem>().FirstOrDefault(i => ReferenceEquals(i.DataValue, area))));
    }
    
    public System.Windows.Forms.Control Footer => panCommands;

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
            // panCommands is not a child of this control, so base disposal would not reach it.
            panCommands.Dispose();
        }
        base.Dispose(disposing);
    }

    private void cboReport_ValueChanged(object sender, EventArgs e) { if (!_updating) _page.SelectedReport = cboReport.SelectedItem?.DataValue as TMReportOption; }
    private void cboArea_ValueChanged(object sender, EventArgs e) { if (!_updating) _page.SelectedArea = cboArea.SelectedItem?.DataValue as TMAreaOption; }
    /// <summary>
    /// ReactiveCommand.Execute returns a cold observable, so the command only runs once it is
    /// subscribed.
    /// </summary>
    private void cmdSearch_Click(object sender, EventArgs e) => _page.SearchCommand.Execute().Subscribe();
    private void cmdPrint_Click(object sender, EventArgs e) => _page.PrintCommand.Execute().Subscribe();
    private void cmdExport_Click(object sender, EventArgs e) => _page.ExportCommand.Execute().Subscribe();
    private void cmdCancel_Click(object sender, EventArgs e) => _close();
    /// <summary>
    /// The finally block clears the flag even if the action throws, so later user edits are not
    /// ignored.
    /// </summary>
    private void Update(Action action) { _updating = true; try { action(); } finally { _updating = false; } }
}

public sealed record TMReportOption(welvolor.dalnetix.Core.Values.SearchConfig.SearchConfigVO Config, string Caption);
public sealed record TMAreaOption(OrgUnitVO OrgUnit, string Name);
