/*
 * Builds the filter header for the Gross To Net list and a separate paging bar that the hosting
 * form shows as its Footer. Filter controls are read into a DiscountSearchDto only when the page
 * invokes the FillSearch delegate it receives in the constructor. Saved user-filter presets are
 * written back onto the same controls by LoadSearch. Paging is two-way reactive binding: page
 * properties drive the buttons, label and page-size combo, and combo changes write PageSize back
 * to the page, with a flag that stops the feedback loop.
 */
namespace Dalnetix.Client.Win.GrossToNet;

using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using welvolor.dalnetix.Core.Values.SearchObjects;
using welvolor.dalnetix.Shared;
using Dalnetix.Core;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using dalnetix.Client.Smart.Shared;
using TelsaVio.Client.Win.App.Forms.Controls;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using ReactiveUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using dalnetix.Client.Win.App;
using dalnetix.Client.Win.App.Controls.Logistics;
using welvolor.dalnetix.Core.Objects.StaticLists;

/// <summary>
/// WinForms search header for the Gross To Net list, plus its Footer
/// (paging bar). There is no "New" button on this screen.
/// </summary>
public class GrossToNetListLegacyHeader : UserControl
{
    /// <summary>
    /// Resource key passed to LegacyHeaderStyle.LoadResources for both this control and the
    /// detached paging bar, so both share one resource set.
    /// </summary>
    private const string FormKey = "Dalnetix.Client.Win.GrossToNet.GrossToNetListFRM";

    private readonly GrossToNetListPage _page;
    private readonly WpfUserFilterToolbar _userFilter;
    /// <summary>
    /// True while the PageSize subscription is setting the combo's selection, so the combo's
    /// SelectionChanged handler does not write that value back to the page.
    /// </summary>
    private bool _updating;

    private IContainer components;
    private ImprovedPanelCTRL panTop;
    private ImprovedPanelCTRL panPaging;
    private UltraButton btnSearch;
    private UltraButton cmdBasicReset;
    private UltraTextEditor teInstSearch;
    private UltraLabel lblInstitutionOrG2NNameSearch;
    private UltraLabel lblDateTo;
    private UltraLabel lblDateFrom;
    private UltraDateTimeEditor dteTo;
    private UltraDateTimeEditor dteFrom;
    private UltraTextEditor ultraTextEditor1;
    private SearchTypeCTRL searchStateCTRL1;
    private SearchTypeCTRL searchTypeCTRL1;
    private SearchUserCTRL searchUserCTRL1;
    private UltraLabel lblG2NTitle;
    private UltraPictureBox picLogo;
    private ProductSelectorCTRL productSelectorCTRL1;
    private UltraButton prev;
    private UltraButton next;
    private UltraComboEditor cmbPageSize;
    private UltraLabel lblItemsInfo;
    private UltraGroupBox grpInstitutionOrG2NNameSearch;

    public ImprovedPanelCTRL panCombo { get; set; }

    public GrossToNetListLegacyHeader(GrossToNetListPage page)
    {
        _page = page;
        InitializeComponent();

        // In the designer, only the layout is built; the runtime wiring below needs the page.
        if (DesignMode)
        {
            return;
        }

        // The paging bar becomes the hosting form's Footer.
        Controls.Remove(panPaging);
        // Once removed from Controls, the paging bar is no longer disposed with this control's
        // children, so it is disposed here when the header is.
        Disposed += (_, _) => panPaging.Dispose();
        panPaging.ParentChanged += (_, _) => FitPaging();
        panPaging.FontChanged += (_, _) => FitPaging();
        panPaging.DpiChangedAfterParent += (_, _) => FitPaging();

        AppBaseForm.localizeControl(this);
        AppBaseForm.localizeControl(panPaging);

        lblG2NTitle.Text = _page.Caption;
        LegacyHeaderStyle.LoadResources(this, FormKey);
        LegacyHeaderStyle.LoadResources(panPaging, FormKey);
        ResetSearchConditions();

        // Hands FillSearch to the page as a delegate; the filter controls are read only when the
        // page calls it, not on every edit.
        _page.LegacySearch = FillSearch;

        // Shows or hides the institution text box and its label together, following the page's
        // ShowInstitutionSearch value.
        _page.WhenAnyValue(p => p.ShowInstitutionSearch)
            .Subscribe(v => teInstSearch.Visible = lblInstitutionOrG2NNameSearch.Visible = v);

        BindPaging();

        // The column-configuration toolbar group hosts the user-filter presets.
        _userFilter = new WpfUserFilterToolbar(_page.Grid.Toolbars.Group("tbColumnConfig"),
            UserFilterToolbar.FilterType.UserFilterGrossToNet);
        _userFilter.OnFilterChangedMessageHandler += UserFilter_FilterChanged;
        _userFilter.OnSaveRequestMessageHandler += UserFilter_SaveRequest;
    }

    // --- Footer (paging bar) ---

    public Control Footer => panPaging;

    private void FitPaging()
    {
        // Sizes the bar to its tallest child. For example, buttons preferring 23 and a combo
        // preferring 21 plus panCombo's 3+3 padding (27) give 27 plus the bar's own vertical
        // padding.
        var buttonHeight = Math.Max(prev.GetPreferredSize(Size.Empty).Height,
            next.GetPreferredSize(Size.Empty).Height);
        var comboHeight = cmbPageSize.GetPreferredSize(Size.Empty).Height + panCombo.Padding.Vertical;
        var desired = Math.Max(buttonHeight, comboHeight) + panPaging.Padding.Vertical;
        if (panPaging.Height != desired)
        {
            panPaging.Height = desired;
        }
    }

    /// <summary>
    /// Enter pressed anywhere inside the header starts a search, and returning true stops further
    /// processing of the key.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
        if (keyData == Keys.Enter)
        {
            Search();
            return true;
        }

        return base.ProcessDialogKey(keyData);
    }

    // --- Search header ---

    private void Search() => AsyncHelper.LogExceptions(_page.SearchAsync(true));

    private void btnSearch_Click(object sender, EventArgs e)
    {
        Search();
    }

    private void cmdBasicReset_Click(object sender, EventArgs e)
    {
        ResetSearchConditions();
    }

    /// <summary>
    /// Restores the defaults and returns the product tree's reload task, so LoadSearch can select
    /// products only after the tree has loaded.
    /// </summary>
    private Task ResetSearchConditions()
    {
        searchTypeCTRL1.Reset();
        searchStateCTRL1.Reset();
        searchUserCTRL1.SetDefault();
        var productsLoaded = productSelectorCTRL1.RefreshData(true);

        dteFrom.DateTime = DateTime.Today.AddDays(-DateTime.Today.Day + 1);
        dteTo.DateTime = DateTime.Today.AddDays(-DateTime.Today.Day + 1).AddMonths(1).AddDays(-1);

        teInstSearch.Text = string.Empty;
        return productsLoaded;
    }

    private DiscountSearchDto FillSearch()
    {
        // With no representatives chosen, every allowed user is sent as an owner. With no products
        // selected, every known product id is sent.
        var search = new DiscountSearchDto
        {
            Owners = (searchUserCTRL1.Representatives.Count > 0
                    ? searchUserCTRL1.Representatives
                    : searchUserCTRL1.AllowedUsers)
                .Select(x => x.Id)
                .ToList(),
            States = searchStateCTRL1.SelectedTypes.Cast<TypeVO>().Select(x => x.Id).ToList(),
            Types = searchTypeCTRL1.SelectedTypes.Cast<TypeVO>().Select(x => x.Id).ToList(),
            DateFrom = dteFrom.DateTime.ToUtcDate(),
            DateTo = dteTo.DateTime.ToUtcDate(),
            InstitutionSearch = teInstSearch.Text,
            Products = productSelectorCTRL1.Selected.Count > 0
                ? productSelectorCTRL1.Selected
                : Products.ET.Select(x => x.Id).ToList()
        };

        // When nothing is selected, ship every known type/state so the
        // service never sees an empty filter.
        if (search.Types.Count == 0)
        {
            search.Types = AppSession.Instance.GrossToNetTypes.Select(x => x.Id).ToList();
        }
        if (search.States.Count == 0)
        {
            search.States = DramerexTypeSL<G2NDiscountStateTypeVO>.Instance.List.Select(x => x.Id).ToList();
        }

        return search;
    }

    /// <summary>
    /// Applies a (possibly user-filter provided) search back onto the
    /// controls.
    /// </summary>
    private void LoadSearch(DiscountSearchDto? search)
    {
        // Resets first, so any field the saved search leaves null keeps its default. A null search
        // therefore just resets the header.
        var productsLoaded = ResetSearchConditions();
        if (search is null)
        {
            return;
        }

        if (search.Owners is not null)
        {
            // Saved owner ids that are not among AllowedUsers are dropped.
            searchUserCTRL1.Representatives = searchUserCTRL1.AllowedUsers
                .Where(x => search.Owners.Contains(x.Id)).ToList();
        }
        if (search.States is not null)
        {
            searchStateCTRL1.SelectedTypes = new ArrayList(
                DramerexTypeSL<G2NDiscountStateTypeVO>.Instance.List.Where(x => search.States.Contains(x.Id)).ToList());
        }
        if (search.Types is not null)
        {
            searchTypeCTRL1.SelectedTypes = new ArrayList(
                DramerexTypeSL<G2NDiscountTypeVO>.Instance.List.Where(x => search.Types.Contains(x.Id)).ToList());
        }
        if (search.DateFrom.HasValue)
        {
            dteFrom.DateTime = search.DateFrom.Value;
        }
        if (search.DateTo.HasValue)
        {
            dteTo.DateTime = search.DateTo.Value;
        }
        teInstSearch.Text = search.InstitutionSearch;
        // The reset reloads the product tree, so the saved products are checked once it has loaded.
        if (search.Products is not null)
        {
            // The continuation runs on the UI synchronization context because it sets a control
            // property; any exception from it is logged.
            AsyncHelper.LogExceptions(productsLoaded.ContinueWith(_ => productSelectorCTRL1.Selected = search.Products,
                TaskScheduler.FromCurrentSynchronizationContext()));
        }
    }

    private void UserFilter_FilterChanged(object? sender, EventArgs e)
    {
        // A missing preset, or one that is not a G2NUserFilter, becomes null, so the header is
        // only reset.
        LoadSearch((_userFilter.CurrentFilter as G2NUserFilter)?.SearchObject);
    }

    private void UserFilter_SaveRequest(object? sender, UserFilterToolbar.SaveRequestEventArgs e)
    {
        // A new G2NUserFilter is created when no preset is current. The cast below throws if the
        // current preset is of another type.
        _userFilter.CurrentFilter ??= new G2NUserFilter();
        var filter = (G2NUserFilter)_userFilter.CurrentFilter;
        filter.IsDefault = e.IsDefault;
        filter.Name = e.NewName;
        filter.SearchObject = _page.BuildSearch();
    }

    // --- Paging (footer) ---

    private void BindPaging()
    {
        // Items are added only when the combo is empty, so a repeated call does not duplicate page
        // sizes.
        if (cmbPageSize.Items.Count == 0)
        {
            foreach (var size in GrossToNetListPage.PageSizes)
            {
                cmbPageSize.Items.Add(size, GrossToNetListPage.PageSizeLabel(size));
            }
        }

        // prev's Click is wired here, while next's Click is wired in InitializeComponent.
        prev.Click += prev_Click;
        cmbPageSize.SelectionChanged += (_, _) =>
        {
            // A null selection, or an item whose DataValue is not an int, leaves the page size
            // unchanged.
            if (!_updating && cmbPageSize.SelectedItem?.DataValue is int size)
            {
                _page.PageSize = size;
            }
        };

        _page.WhenAnyValue(p => p.PageSize).Subscribe(size =>
        {
            _updating = true;
            // A page size that has no matching item makes FirstOrDefault return null, which clears
            // the selection.
            cmbPageSize.SelectedItem = cmbPageSize.Items.Cast<ValueListItem>()
                .FirstOrDefault(i => Equals(i.DataValue, size));
            _updating = false;
        });
        _page.WhenAnyValue(p => p.HasNextPage).Subscribe(v => next.Enabled = v);
        _page.WhenAnyValue(p => p.HasPreviousPage).Subscribe(v => prev.Enabled = v);
        _page.WhenAnyValue(p => p.PageText).Subscribe(text => lblItemsInfo.Text = text);
    }

    /// <summary>
    /// A ReactiveCommand's Execute does nothing until it is subscribed to, so the Subscribe call is
    /// what actually moves the page.
    /// </summary>
    private void next_Click(object sender, EventArgs e) => _page.NextPageCommand.Execute().Subscribe();

    private void prev_Click(object sender, EventArgs e) => _page.PreviousPageCommand.Execute().Subscribe();

    private void productSelectorCTRL1_Enter(object sender, EventArgs e)
    {

    }

    private void productSelectorCTRL1_Leave(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Only the designer container is disposed here; the detached paging bar is disposed by the
    /// Disposed handler set up in the constructor.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// panTop holds the filter controls and fills the header. panPaging holds the page label, both
    /// page buttons and panCombo, all docked right, and is removed from this control by the
    /// constructor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var resources = new ComponentResourceManager(typeof(GrossToNetListLegacyHeader));
        lblItemsInfo = new UltraLabel();
        panTop = new ImprovedPanelCTRL(components);
        panCombo = new ImprovedPanelCTRL(components);
        panPaging = new ImprovedPanelCTRL(components);
        lblG2NTitle = new UltraLabel();
        lblDateTo = new UltraLabel();
        lblDateFrom = new UltraLabel();
        dteTo = new UltraDateTimeEditor();
        dteFrom = new UltraDateTimeEditor();
        teInstSearch = new UltraTextEditor();
        lblInstitutionOrG2NNameSearch = new UltraLabel();
        btnSearch = new UltraButton();
        cmdBasicReset = new UltraButton();
        cmbPageSize = new UltraComboEditor();
        grpInstitutionOrG2NNameSearch = new UltraGroupBox();
        searchStateCTRL1 = new SearchTypeCTRL();
        searchTypeCTRL1 = new SearchTypeCTRL();
        searchUserCTRL1 = new SearchUserCTRL();
        picLogo = new UltraPictureBox();
        ultraTextEditor1 = new UltraTextEditor();
        productSelectorCTRL1 = new ProductSelectorCTRL();
        panTop.SuspendLayout();
        panCombo.SuspendLayout();
        panPaging.SuspendLayout();
        ((ISupportInitialize)dteTo).BeginInit();
        ((ISupportInitialize)dteFrom).BeginInit();
        ((ISupportInitialize)teInstSearch).BeginInit();
        ((ISupportInitialize)ultraTextEditor1).BeginInit();
        ((ISupportInitialize)cmbPageSize).BeginInit();
        ((ISupportInitialize)grpInstitutionOrG2NNameSearch).BeginInit();
        grpInstitutionOrG2NNameSearch.SuspendLayout();
        SuspendLayout();
        //
        // next
        //
        next = new UltraButton();
        next.Location = new Point(0, 0);
        next.Dock = DockStyle.Right;
        next.Padding = new Size(3, 3);
        next.Name = "btnNextPage";
        next.AutoSize = true;
        next.TabIndex = 0;
        next.Text = "Následující stránka";
        next.Click += next_Click;
        next.Enabled = false;
        //
        // prev
        //
        prev = new UltraButton();
        prev.Location = new Point(0, 0);
        prev.Dock = DockStyle.Right;
        prev.Padding = new Size(3, 3);
        prev.Name = "btnPrevPage";
        prev.AutoSize = true;
        prev.TabIndex = 0;
        prev.Text = "Předchozí stránka";
        prev.Enabled = false;
        //
        // panCombo
        //
        panCombo.Location = new Point(0, 0);
        panCombo.Size = new Size(100, 30);
        panCombo.Dock = DockStyle.Right;
        panCombo.Padding = new Padding(3, 3, 3, 3);
        //
        // cmbPageSize
        //
        cmbPageSize.Name = "cmbPageSize";
        cmbPageSize.Dock = DockStyle.Fill;
        cmbPageSize.DropDownStyle = DropDownStyle.DropDown;
        cmbPageSize.Margin = new Padding(3, 5, 3, 5);
        //
        // panTop
        //
        panTop.Controls.Add(productSelectorCTRL1);
        panTop.Controls.Add(lblG2NTitle);
        panTop.Controls.Add(lblDateTo);
        panTop.Controls.Add(lblDateFrom);
        panTop.Controls.Add(dteTo);
        panTop.Controls.Add(dteFrom);
        panTop.Controls.Add(grpInstitutionOrG2NNameSearch);
        panTop.Controls.Add(btnSearch);
        panTop.Controls.Add(cmdBasicReset);
        panTop.Controls.Add(searchStateCTRL1);
        panTop.Controls.Add(searchTypeCTRL1);
        panTop.Controls.Add(searchUserCTRL1);
        panTop.Controls.Add(picLogo);
        panTop.Dock = DockStyle.Fill;
        panTop.Location = new Point(0, 0);
        panTop.Name = "panTop";
        panTop.Size = new Size(1264, 160);
        panTop.TabIndex = 0;
        panCombo.Controls.Add(cmbPageSize);
        //
        // panPaging
        //
        panPaging.Controls.Add(lblItemsInfo);
        panPaging.Controls.Add(prev);
        panPaging.Controls.Add(panCombo);
        panPaging.Controls.Add(next);
        panPaging.Dock = DockStyle.Bottom;
        panPaging.Location = new Point(0, 0);
        panPaging.Name = "panPaging";
        panPaging.Size = new Size(1264, 25);
        panPaging.TabIndex = 0;
        //
        // lblG2NTitle
        //
        lblG2NTitle.Font = new Font("Arial", 14F, FontStyle.Regular, GraphicsUnit.Point, 0);
        lblG2NTitle.Location = new Point(73, 24);
        lblG2NTitle.Name = "lblG2NTitle";
        lblG2NTitle.Size = new Size(100, 44);
        lblG2NTitle.TabIndex = 7;
        lblG2NTitle.Text = "Gross To Net";
        lblG2NTitle.Appearance.TextVAlign = VAlign.Middle;
        //
        // lblDateTo
        //
        lblDateTo.AutoSize = true;
        lblDateTo.Location = new Point(183, 53);
        lblDateTo.Name = "lblDateTo";
        lblDateTo.Size = new Size(49, 15);
        lblDateTo.TabIndex = 6;
        lblDateTo.Text = "Date To";
        //
        // lblDateFrom
        //
        lblDateFrom.AutoSize = true;
        lblDateFrom.Location = new Point(183, 5);
        lblDateFrom.Name = "lblDateFrom";
        lblDateFrom.Size = new Size(64, 15);
        lblDateFrom.TabIndex = 5;
        lblDateFrom.Text = "Date From";
        //
        // dteTo
        //
        dteTo.Location = new Point(183, 68);
        dteTo.Name = "dteTo";
        dteTo.Size = new Size(144, 22);
        dteTo.TabIndex = 4;
        //
        // dteFrom
        //
        dteFrom.Location = new Point(183, 20);
        dteFrom.Name = "dteFrom";
        dteFrom.Size = new Size(144, 22);
        dteFrom.TabIndex = 3;
        //
        // teInstSearch
        //
        teInstSearch.Location = new Point(0, 15);
        teInstSearch.Name = "teInstSearch";
        teInstSearch.Size = new Size(315, 22);
        teInstSearch.TabIndex = 2;
        //
        // grpInstitutionOrG2NNameSearch
        //
        grpInstitutionOrG2NNameSearch.Controls.Add(teInstSearch);
        grpInstitutionOrG2NNameSearch.Location = new Point(12, 113);
        grpInstitutionOrG2NNameSearch.Name = "lblInstitutionOrG2NNameSearch";
        grpInstitutionOrG2NNameSearch.Size = new Size(320, 40);
        grpInstitutionOrG2NNameSearch.TabIndex = 2;
        grpInstitutionOrG2NNameSearch.Text = "Institution";
        //
        // btnSearch
        //
        btnSearch.Location = new Point(1050, 101);
        btnSearch.Name = "btnSearch";
        btnSearch.Size = new Size(150, 50);
        btnSearch.TabIndex = 0;
        btnSearch.Text = "Search";
        btnSearch.Click += btnSearch_Click;
        //
        // cmdBasicReset
        //
        cmdBasicReset.Location = new Point(1050, 61);
        cmdBasicReset.Name = "cmdBasicReset";
        cmdBasicReset.Size = new Size(150, 30);
        cmdBasicReset.TabIndex = 0;
        cmdBasicReset.Text = "Reset Conditions";
        cmdBasicReset.Click += cmdBasicReset_Click;
        //
        // searchStateCTRL1
        //
        searchStateCTRL1.BackColor = Color.Transparent;
        searchStateCTRL1.IGStyleSetName = "";
        searchStateCTRL1.Location = new Point(343, 80);
        searchStateCTRL1.Name = "searchStateCTRL1";
        searchStateCTRL1.SelectedTypes = (ArrayList)resources.GetObject("searchStateCTRL1.SelectedTypes");
        searchStateCTRL1.Size = new Size(200, 74);
        searchStateCTRL1.TabIndex = 4;
        searchStateCTRL1.Type = TypeTypeEnum.GrossToNetStates;
        //
        // searchTypeCTRL1
        //
        searchTypeCTRL1.BackColor = Color.Transparent;
        searchTypeCTRL1.IGStyleSetName = "";
        searchTypeCTRL1.Location = new Point(343, 4);
        searchTypeCTRL1.Name = "searchTypeCTRL1";
        searchTypeCTRL1.SelectedTypes = (ArrayList)resources.GetObject("searchTypeCTRL1.SelectedTypes");
        searchTypeCTRL1.Size = new Size(200, 74);
        searchTypeCTRL1.TabIndex = 4;
        searchTypeCTRL1.Type = TypeTypeEnum.GrossToNetTypes;
        //
        // searchUserCTRL1
        //
        searchUserCTRL1.AllowedUsers = null;
        searchUserCTRL1.BackColor = Color.Transparent;
        searchUserCTRL1.IGStyleSetName = "";
        searchUserCTRL1.Location = new Point(544, 3);
        searchUserCTRL1.MaxSelectedUsers = int.MaxValue;
        searchUserCTRL1.Name = "searchUserCTRL1";
        searchUserCTRL1.Representatives = (List<UserVO>)resources.GetObject("searchUserCTRL1.Representatives");
        searchUserCTRL1.SelectedOrgUnits = (List<OrgUnitVO>)resources.GetObject("searchUserCTRL1.SelectedOrgUnits");
        searchUserCTRL1.ShowChecked = false;
        searchUserCTRL1.ShowVisible = false;
        searchUserCTRL1.Size = new Size(150, 152);
        searchUserCTRL1.TabIndex = 3;
        searchUserCTRL1.Type = UserTypeEnum.GrossToNet;
        //
        // picLogo
        //
        picLogo.BorderShadowColor = Color.Empty;
        picLogo.Image = resources.GetObject("picLogo.Image");
        picLogo.Location = new Point(6, 6);
        picLogo.Name = "picLogo";
        picLogo.Size = new Size(75, 75);
        picLogo.TabIndex = 8;
        //
        // ultraTextEditor1
        //
        ultraTextEditor1.Location = new Point(79, 26);
        ultraTextEditor1.Name = "ultraTextEditor1";
        ultraTextEditor1.Size = new Size(147, 21);
        ultraTextEditor1.TabIndex = 2;
        //
        // productSelectorCTRL1
        //
        productSelectorCTRL1.BackColor = Color.Transparent;
        productSelectorCTRL1.EnableGroupByBrand = false;
        productSelectorCTRL1.EnableGroupByProduct = false;
        productSelectorCTRL1.Grouping = LogisticsSearchVO.ProductGrouping.None;
        productSelectorCTRL1.IGStyleSetName = "";
        productSelectorCTRL1.Location = new Point(691, 3);
        productSelectorCTRL1.Name = "productSelectorCTRL1";
        productSelectorCTRL1.ShowOnlyBrands = false;
        productSelectorCTRL1.Size = new Size(350, 158);
        productSelectorCTRL1.TabIndex = 9;
        productSelectorCTRL1.Enter += productSelectorCTRL1_Enter;
        productSelectorCTRL1.Leave += productSelectorCTRL1_Leave;
        //
        // GrossToNetListLegacyHeader
        //
        Size = new Size(1264, 160);
        Controls.Add(panTop);
        Controls.Add(panPaging);
        Name = "GrossToNetListLegacyHeader";
        panTop.ResumeLayout(false);
        panTop.PerformLayout();
        panCombo.ResumeLayout(false);
        panCombo.PerformLayout();
        panPaging.ResumeLayout(false);
        panPaging.PerformLayout();
        grpInstitutionOrG2NNameSearch.ResumeLayout(false);
        grpInstitutionOrG2NNameSearch.PerformLayout();
        ((ISupportInitialize)grpInstitutionOrG2NNameSearch).EndInit();
        ((ISupportInitialize)dteTo).EndInit();
        ((ISupportInitialize)dteFrom).EndInit();
        ((ISupportInitialize)teInstSearch).EndInit();
        ((ISupportInitialize)ultraTextEditor1).EndInit();
        ((ISupportInitialize)cmbPageSize).EndInit();
        ResumeLayout(false);
    }
}
