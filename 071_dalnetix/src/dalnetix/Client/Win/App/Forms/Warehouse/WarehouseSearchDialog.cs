using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using dalnetix.Client.Presentation.Shared;
using welvolor.dalnetix.Client.Win.App.Themes;
using welvolor.dalnetix.Client.Win.Base.Forms.Login;
using welvolor.dalnetix.Client.Win.Base.Themes;
using dalnetix.Client.Win.SharedStrings.Resources;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using Seltevan.Common.Utils;
using ReactiveUI;

namespace dalnetix.Client.Win.App.Forms.Warehouse;

/// <summary>
/// Raktár kiválasztó dialógus — a fastruktúra felépítése, a
/// <see cref="WarehouseSearchWindow"/> megnyitása és a választás visszaadása.
/// </summary>
public static class WarehouseSearchDialog
{
    /// <summary>Egy raktár választása; választás nélkül null.</summary>
    public static WarehouseVO ShowSingle(System.Windows.Forms.IWin32Window owner, WarehouseVO warehouse, bool isAdmin)
    {
        var picked = Show(owner, warehouse, isAdmin, multiple: false);
        // A null result from Show falls through as null.
        return picked?.FirstOrDefault();
    }

    /// <summary>Több raktár választása pipákkal.</summary>
    public static List<WarehouseVO> ShowMultiple(System.Windows.Forms.IWin32Window owner, WarehouseVO warehouse, bool isAdmin)
    {
        return Show(owner, warehouse, isAdmin, multiple: true);
    }

    private static List<WarehouseVO> Show(
        System.Windows.Forms.IWin32Window owner, WarehouseVO warehouse, bool isAdmin, bool multiple)
    {
        var roots = new WarehouseTreeBuilder(WarehouseBO.listOrgUnitTree(), isAdmin).Build();
        // This runs before the view model is built, which additionally opens every root.
        ExpandTo(roots, warehouse);

        var viewModel = new WarehouseSearchViewModel(roots, multiple);
        var window = new WarehouseSearchWindow(viewModel, SharedStringsHelper.Text("whSearchFRM", "Warehouse Search"));
        window.SetOwner(WindowOwner.TopLevelHandle(owner));

        if (window.ShowDialog() != true) return null;
        var picked = viewModel.GetSelected();
        // Cancel and an empty selection both come back as null, never as an empty list.
        return picked.Count == 0 ? null : picked;
    }

    /// <summary>A megadott raktárig kinyitja a szülő csomópontokat.</summary>
    private static void ExpandTo(List<WarehouseTreeNode> roots, WarehouseVO warehouse)
    {
        if (warehouse == null) return;
        // Org unit nodes have no warehouse, so they never match. Only the first node with this Id
        // is expanded to.
        var node = roots.SelectMany(r => r.DescendantsAndSelf())
            .FirstOrDefault(n => n.Warehouse?.Id == warehouse.Id);
        node?.ExpandParents();
    }
}

// ---------------------------------------------------------------------------
// Nézetmodell — a dialógus állapota.
// ---------------------------------------------------------------------------

/// <summary>
/// A raktár kiválasztó dialógus nézetmodellje: a fastruktúra, a keresőszöveg
/// és a kijelölés. Csak raktár csomópont választható; egyválasztós módban az
/// <see cref="ActivateCommand"/> azonnal választ, és a
/// <see cref="ConfirmRequested"/> eseményen a dialógus Ok-ként zár.
/// A többválasztós mód pipákkal jelöl, ott nincs azonnali választás.
/// </summary>
public sealed class WarehouseSearchViewModel : ReactiveObject
{
    private WarehouseTreeNode _selectedNode;
    private string _searchText = "";

    public WarehouseSearchViewModel(List<WarehouseTreeNode> roots, bool isMultiple)
    {
        Roots = roots;
        IsMultiple = isMultiple;
        ActivateCommand = ReactiveCommand.Create<WarehouseTreeNode>(Activate);
        foreach (var node in roots.SelectMany(r => r.DescendantsAndSelf()))
        {
            // In checkbox mode, HasSelection depends on every node's check state. Each node
            // therefore notifies here when its check changes; no other code raises it.
            node.CheckedChanged = () => this.RaisePropertyChanged(nameof(HasSelection));
        }
        foreach (var root in roots)
        {
            root.IsExpanded = true;   // a gyökerek nyitva
        }
    }

    public IReadOnlyList<WarehouseTreeNode> Roots { get; }
    public bool IsMultiple { get; }

    /// <summary>Sikeres választás az <see cref="ActivateCommand"/>-tól — a dialógus ezen zár Ok-ként.</summary>
    public event EventHandler ConfirmRequested;

    /// <summary>Azonnali választás egyválasztós módban.</summary>
    public ReactiveCommand<WarehouseTreeNode, Unit> ActivateCommand { get; }

    private void Activate(WarehouseTreeNode node)
    {
        // Org units are never chosen, and in checkbox mode Enter and double-click do nothing. The
        // node can be null when the command fires with no parameter.
        if (IsMultiple || node == null || !node.IsUser) return;   // pipás módban nincs azonnali választás
        SelectedNode = node;
        ConfirmRequested?.Invoke(this, EventArgs.Empty);
    }

    // ----- Kijelölés (egyválasztós mód) -----

    public WarehouseTreeNode SelectedNode
    {
        get => _selectedNode;
        set
        {
            // This guard stops a feedback loop: setting IsSelected triggers SelectedItemChanged,
            // which assigns the same node back.
            if (ReferenceEquals(_selectedNode, value)) return;
            // IsSelected is bound TwoWay to the TreeViewItem. Clearing the old node first leaves
            // at most one node marked selected.
            if (_selectedNode != null) _selectedNode.IsSelected = false;
            _selectedNode = value;
            if (_selectedNode != null) _selectedNode.IsSelected = true;
            this.RaisePropertyChanged(nameof(SelectedNode));
            this.RaisePropertyChanged(nameof(HasSelection));
        }
    }

    /// <summary>Van-e választás (az Ok csak ekkor zár).</summary>
    public bool HasSelection => IsMultiple ? GetSelected().Count > 0 : SelectedNode != null;

    /// <summary>A választás raktárai: egyválasztós módban a kiválasztott raktár, pipásban a bejelöltek.</summary>
    public List<WarehouseVO> GetSelected()
    {
        if (!IsMultiple)
        {
            var node = SelectedNode;
            // The IsUser check is repeated here, so an org unit that was set directly is never
            // returned.
            return node != null && node.IsUser ? new List<WarehouseVO> { node.Warehouse } : new List<WarehouseVO>();
        }
        return Roots.SelectMany(r => r.DescendantsAndSelf())
            .Where(n => n.IsUser && n.IsChecked == true)
            .Select(n => n.Warehouse)
            .ToList();
    }

    // ----- Keresőszöveg (szűrés) -----

    public string SearchText
    {
        get => _searchText;
        set
        {
            // The binding may push null. Treating it as "" keeps Normalize and Trim from failing.
            value ??= "";
            // This skips re-filtering the whole tree when the text has not changed.
            if (_searchText == value) return;
            this.RaiseAndSetIfChanged(ref _searchText, value);
            ApplyFilter();
        }
    }

    /// <summary>
    /// Szűrés: a csomópont látható, ha a saját, egy ősének vagy egy
    /// leszármazottjának nevében ott van a szöveg; az illeszkedő ágak
    /// kinyílnak. Üres szövegnél minden csomópont látható.
    /// </summary>
    private void ApplyFilter()
    {
        // Leading and trailing spaces are ignored, so a search of only spaces counts as empty.
        string text = Normalize(SearchText.Trim());
        foreach (var root in Roots)
        {
            Filter(root, text, parentMatches: false);
        }
    }

    private static bool Filter(WarehouseTreeNode node, string text, bool parentMatches)
    {
        // With empty text, every node is shown again and IsExpanded is left unchanged.
        if (text.Length == 0)
        {
            node.IsVisible = true;
            foreach (var child in node.Children) Filter(child, text, false);
            return true;
        }
        // Both sides are normalised before the ordinal comparison. For example, "Győr" becomes
        // "gyor", so the search "GYOR" (normalised to "gyor") matches it.
        bool ownMatch = Normalize(node.Name ?? "").Contains(text, StringComparison.Ordinal);
        bool childMatch = false;
        foreach (var child in node.Children)
        {
            // A matching ancestor keeps its whole subtree visible. The |= always runs Filter on
            // every child, so each child gets its IsVisible set even after one has matched.
            childMatch |= Filter(child, text, parentMatches || ownMatch);
        }
        node.IsVisible = parentMatches || ownMatch || childMatch;
        // This opens the path down to a matching descendant, and opens a matching node so its
        // children show. Expansion is never closed here; nodes opened by a filter stay open after
        // it is cleared.
        if (childMatch || (ownMatch && node.Children.Count > 0)) node.IsExpanded = true;   // útvonal nyitva
        return node.IsVisible;
    }

    /// <summary>Kisbetűs, ékezet nélküli alak (szűréshez).</summary>
    private static string Normalize(string s)
    {
        var sb = new StringBuilder(s.Length);
        // FormD splits an accented letter into its base letter plus a combining mark. Those marks
        // are NonSpacingMark characters and are dropped below.
        var normalized = s.Normalize(NormalizationForm.FormD);
        foreach (var c in normalized)
        {
            if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
            {
                sb.Append(char.ToLowerInvariant(c));
            }
        }
        return sb.ToString();
    }
}

// ---------------------------------------------------------------------------
// A dialógus ablaka (code-behind a gombokhoz, a billentyűzethez és az egérhez).
// ---------------------------------------------------------------------------

public partial class WarehouseSearchWindow : DialogWindowBase
{
    private readonly WarehouseSearchViewModel _vm;

    public WarehouseSearchWindow(WarehouseSearchViewModel viewModel, string title)
    {
        InitializeComponent();
        Title = title;
        btnOk.Content = LoginViewModel.OkText;
        btnCancel.Content = Mnemonic.ToWpf(Strings.cmdCancel);
        FieldHelper.SetPlaceholder(txtSearch, $"{Mnemonic.Strip(Strings.btnSearch)}...");
        _vm = viewModel;
        // Activate has already set SelectedNode, so HasSelection is true and Ok_Click closes the
        // dialog. The null event args are fine because Ok_Click does not read them.
        _vm.ConfirmRequested += (_, _) => Ok_Click(this, null);   // sikeres választás → Ok
        DataContext = _vm;
        Loaded += (_, _) => Keyboard.Focus(txtSearch);
    }

    /// <summary>
    /// A dialógust a hívó top-level ablakához köti, és fölötte középre nyitja.
    /// ShowDialog előtt hívandó.
    /// </summary>
    public void SetOwner(nint ownerHandle)
    {
        // Without an owner handle, the window keeps its default startup location and is not
        // centred.
        if (ownerHandle == IntPtr.Zero) return;
        new System.Windows.Interop.WindowInteropHelper(this).Owner = ownerHandle;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
    }

    // ----- Gombok -----

    /// <summary>Ok: csak választás esetén zár.</summary>
    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        if (_vm.HasSelection)
        {
            DialogResult = true;
        }
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
    }

    // ----- Keresőszöveg -----

    /// <summary>Nyíl le a mezőből → a fa kapja a fókuszt.</summary>
    private void Search_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Focus moves to the tree only when there is something in it to move to.
        if (e.Key == Key.Down && tree.Items.Count > 0)
        {
            tree.Focus();
            e.Handled = true;
        }
    }

    // ----- Kiválasztás a fastruktúrán -----

    /// <summary>Egyválasztós módban a kijelölt raktár lesz a kiválasztott; pipás módban nincs hatása.</summary>
    private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        if (!_vm.IsMultiple && e.NewValue is WarehouseTreeNode node && node.IsUser)
        {
            _vm.SelectedNode = node;
        }
    }

    /// <summary>
    /// Billentyű a fán — Enter: egyválasztós módban azonnali választás
    /// (Activate → ConfirmRequested → Ok); Space: pipás módban a pipa váltása.
    /// </summary>
    private void Tree_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (tree.SelectedItem is not WarehouseTreeNode node)
        {
            return;
        }
        switch (e.Key)
        {
            case Key.Enter:
                if (!_vm.IsMultiple && node.IsUser)
                {
                    _vm.ActivateCommand.Fire(node);
                    e.Handled = true;
                }
                break;
            case Key.Space:
                if (_vm.IsMultiple)
                {
                    // A null check state counts as unchecked, so Space turns it on.
                    node.IsChecked = !node.IsChecked.GetValueOrDefault();
                    e.Handled = true;
                }
                break;
        }
    }

    /// <summary>
    /// Egér a fán: a gombok (pipa, lenyíló) kattintását nem kezeli; az OrgUnit
    /// csomópont egy kattintásra nyílik/csukódik, dupla kattintásra nem választ;
    /// a raktár csomópont dupla kattintásra azonnal választ.
    /// </summary>
    private void Tree_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (e.OriginalSource is not DependencyObject src) return;
        // The checkbox and the expander toggle are ButtonBase. Leaving their clicks to the control
        // stops the row's own toggle below from firing as well.
        if (FindAncestor<ButtonBase>(src) != null) return;   // pipa / lenyílás kattintás
        var node = FindAncestor<TreeViewItem>(src)?.DataContext as WarehouseTreeNode;
        if (node == null) return;

        if (node.IsOrgUnit)
        {
            // The first press toggles an org unit. On the second press of a double-click the event
            // is marked handled, so the TreeViewItem does not react to it.
            if (e.ClickCount == 1)
            {
                node.IsExpanded = !node.IsExpanded;   // a névre kattintás is nyit/csuk
                return;
            }
            e.Handled = true;   // az OrgUnit nem választ
        }
        else if (e.ClickCount == 2)
        {
            _vm.ActivateCommand.Fire(node);
            e.Handled = true;
        }
    }

    private static T FindAncestor<T>(DependencyObject d) where T : DependencyObject
    {
        while (d != null && d is not T)
        {
            // Elements such as a Run inside a TextBlock are not Visual. For them
            // VisualTreeHelper.GetParent cannot be used, so the logical parent is taken instead.
            d = d is Visual or System.Windows.Media.Media3D.Visual3D
                ? VisualTreeHelper.GetParent(d)
                : LogicalTreeHelper.GetParent(d);
        }
        return d as T;
    }
}
