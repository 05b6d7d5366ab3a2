/*
 * builds a user control that shows either supplied content or a grid with a record counter, with a
 * toolbar host on top, and offers helpers to add, find, enable and hide toolbar groups and items
 * by key. Clicks on items outside a fixed set of groups are re-raised as ToolClicked with the
 * item's key. A picture viewer can be laid over the content and removed again, with at most one
 * present at a time
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Controls;
using TelsaVio.Client.Win.Base.Services;

namespace dalnetix.Client.Smart.Shared;

public class ModuleGridCTRL : AppBaseUserControl
{
    public ModuleGridCTRL() : this(null, null, null)
    {
    }

    public ModuleGridCTRL(Control? content, SfMultiSortGrid? grid, SfGridCounterCTRL? counter)
    {
        // a supplied grid or counter is used as is; otherwise a default is created, and the
        // default counter is bound to whichever grid ended up in Grid
        Grid = grid ?? new SfMultiSortGrid
        {
            Dock = DockStyle.Fill,
            Font = new System.Drawing.Font("Segoe UI", 9F),
            AllowGrouping = true
        };
        Counter = counter ?? new SfGridCounterCTRL
        {
            Dock = DockStyle.Bottom,
            Height = 20,
            AsociatedGrid = Grid
        };
        Toolbars = new WpfToolbarHost { Dock = DockStyle.Top };
        // supplied content takes the place of the grid and counter in the layout, though Grid and
        // Counter are still created and exposed
        if (content != null)
        {
            content.Dock = DockStyle.Fill;
            Controls.Add(content);
        }
        else
        {
            Controls.Add(Grid);
            Controls.Add(Counter);
        }
        Controls.Add(Toolbars);
        // in the designer, localized texts and the click subscription are skipped, so ToolClicked
        // is never raised there
        if (IsDesignMode)
            return;
        Grid.GroupByBoxPrompt = SharedStringsHelper.Text("GridGroupByBoxPrompt", Grid.GroupByBoxPrompt);
        Grid.HeaderTooltipMessage = SharedStringsHelper.Text("toolHoldShiftForMultiSort", "Hold shift to add the column to multi-column sorting");
        Toolbars.ToolClick += Toolbars_ToolClick;
    }

    public SfMultiSortGrid Grid { get; }
    public SfGridCounterCTRL Counter { get; }
    public WpfToolbarHost Toolbars { get; }
    public event EventHandler<string>? ToolClicked;

    private PictureViewerCTRL? _picture;

    public ToolbarGroup AddToolbar(string key, int row, int column, string? text = null)
    {
        // the group caption is looked up by key, falling back to the given text or, when none is
        // passed, to the key itself
        return Toolbars.AddGroup(key, SharedStringsHelper.Text(key, text ?? key), row, column);
    }

    private static readonly string[] OwnHandledToolbars = { "tbColumnConfig", "tbContracts", "tbData_FSM" };

    public ToolbarItem AddButton(ToolbarGroup toolbar, string key, string caption, string? image = null, List<string>? hidden = null)
    {
        var button = toolbar.AddButton(key, SharedStringsHelper.Text(key, caption), image, ToolbarDisplay.ImageAndText);
        // a key listed in hidden yields a button that is both hidden and disabled; a null list
        // leaves every button visible and enabled
        var visible = hidden == null || !hidden.Contains(key);
        button.IsVisible = visible;
        button.IsEnabled = visible;
        return button;
    }

    public ToolbarItem AddCombo(ToolbarGroup toolbar, string key, double width)
    {
        return toolbar.AddCombo(key, width);
    }

    public ToolbarItem? Tool(string key)
    {
        return Toolbars.Item(key);
    }

    private void Toolbars_ToolClick(object? sender, ToolbarItemEventArgs e)
    {
        // clicks on items of any group in OwnHandledToolbars are not forwarded; a group that does
        // not exist counts as not containing the item
        if (!OwnHandledToolbars.Any(key => Toolbars.Group(key)?.Items.Contains(e.Item) == true))
            ToolClicked?.Invoke(this, e.Key);
    }

    public void SetToolEnabled(string key, bool enabled)
    {
        // an unknown key is ignored here and in SetToolVisible
        var tool = Tool(key);
        if (tool != null)
            tool.IsEnabled = enabled;
    }

    public void SetToolVisible(string key, bool visible)
    {
        var tool = Tool(key);
        if (tool != null)
            tool.IsVisible = visible;
    }

    public void EnableToolbars(IEnumerable<string> toolbarKeys, bool enable)
    {
        // keys with no matching group are skipped; every item of each group found gets the same
        // enabled state
        foreach (var tool in toolbarKeys.Select(Toolbars.Group).Where(g => g != null).SelectMany(g => g!.Items))
            tool.IsEnabled = enable;
    }

    public void ShowPicture()
    {
        // a repeated call while a viewer is shown does nothing, so only one viewer is ever added
        if (_picture != null) return;
        _picture = new PictureViewerCTRL { Dock = DockStyle.Fill };
        Controls.Add(_picture);
        _picture.BringToFront();
        _picture.autoShowPicture();
    }

    public void HidePicture()
    {
        if (_picture == null) return;
        Controls.Remove(_picture);
        // the viewer is disposed and the field cleared so a later ShowPicture creates a fresh one
        _picture.Dispose();
        _picture = null;
    }
}
