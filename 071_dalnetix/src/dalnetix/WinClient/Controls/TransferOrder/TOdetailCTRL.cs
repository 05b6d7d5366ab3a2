/*
 * A partial WinForms user control for editing a transfer order instance. It declares the control's
 * state flags, its designer-created widgets, accessors for module settings, and typed selection
 * properties over several combo boxes. Each selection setter returns early while TOinstance is
 * null. Otherwise it looks for an existing combo item that matches the value, or adds one, and
 * selects it with the combo's ValueChanged handler detached, so setting a value in code does not
 * run the user-edit handler. Setting FilterTemplates rebuilds the template list for the order's
 * date, and setting DisplayType re-lays out the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Core.Objects.TransferOrder;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.TOrder.Service.Contract;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolTip;
using UltraButton = Infragistics.Win.Misc.UltraButton;
using UltraLabel = Infragistics.Win.Misc.UltraLabel;
using WinClient.Core;


namespace Dalnetix.WinClient.Controls.TransferOrder;

public partial class TOdetailCTRL : AppBaseUserControl
{
    private bool _dateChanged;
    /// <summary>
    /// Highlight colours for product rows; readonly, so they can only be assigned in a constructor
    /// or initializer.
    /// </summary>
    private readonly Color highlightedNewProductColor;
    private readonly Color highlightedTopProductColor;
    private readonly Color highlightedMixProductColor;
    private bool _institutionChanged;
    private bool _payDayDisabled;
    private bool _isResetting;
    private bool _isRefreshing;
    private bool _delayedFormulasRecalculationInProgress;
    private bool _refreshSummariesIsRunning;
    private UltraGridCell _forcedFormulasRecalculationForCell;
    private bool _isDistributorCodeEditable;
    private StateMachineToolbar _stateMachineToolbar;
    private bool _canEdit;
    private bool _ratioSelectedManually;
    private ButtonTool _OpenItemButton;
    private string _profileValueForEnablingDisabledDiscount2;
    private bool _canChangeTemplate;
    private DisplayTypes _displayType;
    private TOtemplateFSMTypeVO _FilterTemplates;
    /// <summary>
    /// Nullable flag with three states: null, true and false.
    /// </summary>
    private bool? _pcsInPackageDoubleClick;
    private bool _trackGlobalDiscount_Reseting;
    /// <summary>
    /// Paired with isCollapsed to hold a height for restoring the control after it has been
    /// collapsed.
    /// </summary>
    private int originalHeight;
    private bool isCollapsed;

    /// <summary>
    /// Designer container for components created by the form designer; the fields below it are the
    /// designer-created widgets.
    /// </summary>
    private IContainer components;
    private ImprovedPanelCTRL panHeaderBody;
    private ImprovedPanelCTRL panTop;
    private ImprovedPanelCTRL panBody;
    private ImprovedPanelCTRL panBody_Fill_Panel;
    private UltraToolbarsDockArea _panBody_Toolbars_Dock_Area_Left;
    private UltraToolbarsManager tbmMain;
    private UltraToolbarsDockArea _panBody_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _panBody_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _panBody_Toolbars_Dock_Area_Bottom;
    private TelsaVio.Client.Win.App.Controls.InstitutionViewCTRL institutionViewCTRL1;
    private UltraLabel lblSelectDistributor;
    private UltraLabel lblSelectTemplate;
    private UltraLabel lblNote;
    private UltraTextEditor teNote;
    private UltraComboEditor cmbDistributor;
    private UltraComboEditor cmbTemplate;
    private MultiSortGrid grdMain;
    private BindingSource bsTOvalueForGrid;
    private UltraCalcManager calcManager;
    private UltraComboEditor cmbWarehouse;
    private UltraLabel lblSelectWarehouse;
    private UltraCheckEditor chkUseWarehouse;
    private UltraLabel lblSelectDate;
    private UltraDateTimeEditor dteDate;
    private ImprovedPanelCTRL panInstitutionDetail;
    private AsociatedTOListCTRL asociatedTOListCTRL1;
    private UltraToolTipManager ttManager;
    private ImprovedTableLayoutPanelCTRL tlpEditors;
    private ImprovedPanelCTRL panLeft;
    private PersInstQuickSelectorCTRL persInstQuickSelectorCTRL1;
    private UltraLabel lblParentTO;
    private UltraLabel lblProfile;
    private UltraLabel lblCollect;
    private UltraLabel lblMotivation;
    private UltraLabel lblIncident;
    private UltraCheckEditor chkCollect;
    private UltraComboEditor cmbMotivation;
    private UltraComboEditor cmbIncident;
    private UltraComboEditor cmbParentTO;
    private UltraLabel lblToNum;
    private UltraLabel lblProfileValue;
    private PersInstQuickSelectorCTRL persInstQuickSelectorCTRL2;
    private ImprovedPanelCTRL panHeader;
    private ImprovedPanelCTRL panSplitter;
    private UltraLabel lblTONumber;
    private UltraLabel lblStateValue;
    private UltraLabel lblTOState;
    private ImprovedTableLayoutPanelCTRL tlpSummaries;
    private UltraLabel lblSum1;
    private UltraLabel lblSum2;
    private UltraLabel lblSum3;
    private UltraLabel lblPaymentType;
    private UltraComboEditor cmbPaymentType;
    private UltraComboEditor cmbPayDay;
    private UltraLabel lblPayDate;
    private UltraLabel lblSum5;
    private UltraLabel lblSum4;
    private UltraLabel lblSum6;
    private SplitContainer splitTop;
    private UltraLabel lblSum9;
    private UltraLabel lblSum8;
    private UltraLabel lblSum7;
    private UltraGrid grdLastNTOs;
    private UltraLabel lblBillToAddress;
    private UltraLabel lblShippingDate;
    private UltraDateTimeEditor dteShipping;
    private UltraComboEditor cmbBillToAddress;
    private UltraLabel lblTOExternalID;
    private UltraTextEditor teExternalID;
    private BindingSource tOValueHistoricalSalesVOBindingSource;
    private UltraLabel lblDistributorEmail;
    private UltraComboEditor teDistributorCode;
    private UltraLabel lblTemplateHeader;
    private UltraComboEditor cmbDistributorsEmail;
    private UltraLabel lblDistributorCode;
    private UltraLabel lblSum10;
    private UltraLabel lblSum11;
    private UltraLabel lblSum12;
    private UltraLabel lblSum13;
    private UltraLabel lblSum14;
    private UltraLabel lblSum15;
    private UltraLabel lblSum16;
    private UltraLabel lblGlobalDiscount;
    private Panel panGlobalDiscount;
    private UltraTrackBar trackGlobalDiscount;
    private UltraComboEditor cmbPharmacist;
    private UltraLabel lblPharmacist;
    private UltraComboEditor cmbSecondDistributor;
    private UltraLabel lblSecondDistributor;
    private UltraTextEditor teSecondDistrCode;
    private UltraLabel lblSecondDistributorCode;
    private UltraNumericEditor numGlobalDiscountValue;
    private UltraLabel lblNote2;
    private UltraTextEditor teNote2;
    private UltraButton ultraSplitter1;
    private UltraLabel lblPromoPackage;
    private UltraComboEditor cmbPromoPackage;
    private UltraLabel lblStockInfoDate;
    private UltraLabel lblStockInfoDateValue;
    private UltraLabel lblDistributorOC;
    private UltraLabel lblDistributorOCValue;
    private UltraLabel lblPriority;
    private UltraComboEditor cmbPriority;
    private UltraCheckEditor chkDeffered;
    private UltraLabel lblDeffered;
    private UltraLabel lblTOChannelType;
    private UltraComboEditor cmbChannelType;
    private UltraLabel lblSequenceLength;
    private UltraLabel lblSequenceLengthValue;
    private UltraComboEditor cmbSequenceLength;
    private UltraCheckEditor chkNegativePlatform;
    private UltraLabel lblNegativePlatform;
    private UltraLabel lblPlatformType;
    private UltraComboEditor cmbPlatformType;
    private RatingsGridCTRL grdRatings;

    /// <summary>
    /// Fetches the transfer order module settings from the session on every read rather than
    /// caching them, so changes in the session are seen at once.
    /// </summary>
    public static TransferOrdersModuleSetting MS
    {
        get { return AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>(); }
    }

    public static ProductMixHighlightModuleSetting MS_ProductMix
    {
        get { return AppSession.Instance.GetModuleSetting<ProductMixHighlightModuleSetting>(); }
    }

    /// <summary>
    /// Unlike the static settings accessors, this one is a per-instance settable property and does
    /// not query AppSession.
    /// </summary>
    private welvolor.dalnetix.Core.Objects.TransferOrder.Validation.DisableProductByWholesalerModuleSetting
        MS_DisableProductByWholesalerModuleSetting { get; set; }

    public static StockMinimalWhiteListModuleSetting MS_StockWhiteList
    {
        get { return AppSession.Instance.GetModuleSetting<StockMinimalWhiteListModuleSetting>(); }
    }

    /// <summary>
    /// Delegates to the associated-orders child control, so it returns that control's live list
    /// rather than a copy.
    /// </summary>
    public List<TOtemplateInstanceVO> TOinstanceList => asociatedTOListCTRL1.TOinstanceList;

    /// <summary>
    /// Hidden from the designer so that runtime business objects are never serialized into
    /// designer-generated code.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TOtemplateInstanceBO TOinstance { get; set; }

    /// <summary>
    /// The attribute names the service object to inject; designer serialization is hidden so the
    /// injected instance is not written into designer code.
    /// </summary>
    [SpringObject("ManageOrderService")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IManageOrderService OrderService { get; set; }

    [SpringObject("MaintainDistributorService")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IMaintainDistributorService DistributorService { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TOtemplateFSMTypeVO FilterTemplates
    {
        get { return _FilterTemplates; }
        set
        {
            _FilterTemplates = value;
            // Uses the order's date with its time part dropped, or today's date when the order
            // date is still default(DateTime). TOinstance must therefore be assigned before this
            // setter runs. For example, an order whose Date was never set filters templates by
            // today.
            var toDate = TOinstance.Values.Date != default(DateTime) ? TOinstance.Values.Date.Date : DateTime.Now.Date;

            // Keeps templates valid on toDate, with both bounds inclusive. When FilterTemplates is
            // null, no type filter is applied. The lambda reads the property getter, which already
            // returns the value just stored.
            var templates = AppSession.Instance.TransferOrderTemplates
                .Where(p => p.ValidFrom <= toDate && p.ValidTo >= toDate)
                .Where(q => FilterTemplates == null || q.TOtemplateFSMType.Equals(FilterTemplates)).ToList();
            // ToList yields a list even when no template matches, so the combo may be repopulated
            // with an empty list.
            if (templates != null)
                populateTemplateCombo(templates);
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TOtemplateVO SelectedTemplate
    {
        // Returns null when nothing is selected, because of the null-conditional on SelectedItem.
        get { return (TOtemplateVO)cmbTemplate.SelectedItem?.DataValue; }
        set
        {
            // Ignored until an order instance is attached.
            if (TOinstance == null)
                return;
            if (value == null)
            {
                // Clearing the selection leaves the ValueChanged handler attached, unlike the
                // non-null branch, and does not update the header label.
                cmbTemplate.SelectedIndex = -1;
            }
            else
            {
                // Detached so that selecting in code does not run cmbTemplate_ValueChanged as if
                // the user had chosen a template.
                cmbTemplate.ValueChanged -= cmbTemplate_ValueChanged;
                // Matches items by Equals on the TOtemplateVO. When no item matches, Items.Add
                // appends a new item with the template's name and returns it, and that item
                // becomes the selection.
                cmbTemplate.SelectedItem = cmbTemplate.Items.Cast<ValueListItem>()
                                               .Select(i => new {i, dv = (TOtemplateVO)i.DataValue})
                                               .Where(a => a.dv.Equals(value)).Select(a => a.i).FirstOrDefault() ??
                                           cmbTemplate.Items.Add(value, value.Name);
                cmbTemplate.ValueChanged += cmbTemplate_ValueChanged;
                // Localized prefix, with the given default text, followed by the name of the
                // template just selected; it is read back through the getter.
                lblTemplateHeader.Text = SharedStringsHelper.Text("lblTemplateHeader", "Selected template: ") +
                                         (SelectedTemplate != null ? SelectedTemplate.Name : "");
            }
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public dalnetix.Core.Values.Warehouse.WarehouseVO SelectedWarehouse
    {
        get
        {
            // Null when nothing is selected; otherwise the selected item's DataValue cast to
            // WarehouseVO.
            return cmbWarehouse.SelectedItem != null ? (dalnetix.Core.Values.Warehouse.WarehouseVO) cmbWarehouse.SelectedItem.DataValue : null;
        }
        set
        {
            if (TOinstance == null)
                return;
            if (value == null)
            {
                cmbWarehouse.SelectedIndex = -1;
            }
            else
            {
                // Matches warehouses by Id rather than by reference. The first match is selected
                // with the handler detached, and the loop stops there.
                foreach (ValueListItem curr in cmbWarehouse.Items)
                {
                    if (((dalnetix.Core.Values.Warehouse.WarehouseVO) curr.DataValue).Id == value.Id)
                    {
                        cmbWarehouse.ValueChanged -= cmbWarehouse_ValueChanged;
                        cmbWarehouse.SelectedItem = curr;
                        cmbWarehouse.ValueChanged += cmbWarehouse_ValueChanged;
                        break;
                    }
                }
                // True when no item matched the Id in the loop above. A new item is then added and
                // selected.
                if (SelectedWarehouse == null || SelectedWarehouse.Id != value.Id)
                {
                    ValueListItem item = new ValueListItem();
                    // The value is wrapped in a business object and loaded so that its Owner is
                    // available. The new item's display text is the owner's user name, not a
                    // warehouse name.
                    var warehouse = new dalnetix.Core.Objects.Warehouse.WarehouseBO(value);
                    warehouse.ensureLoaded(); 

                    item.DisplayText = warehouse.Values.Owner.UserName;
                    item.DataValue = value;
                    // The handler is detached across both the Add and the selection so that
                    // neither runs cmbWarehouse_ValueChanged.
                    cmbWarehouse.ValueChanged -= cmbWarehouse_ValueChanged;
                    cmbWarehouse.Items.Add(item);
                    cmbWarehouse.SelectedItem = item;
                    cmbWarehouse.ValueChanged += cmbWarehouse_ValueChanged;
                }
            }
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DistributorVO SelectedDistributor
    {
        // Null when nothing is selected.
        get {  return (DistributorVO)cmbDistributor.SelectedItem?.DataValue; }
        set
        {
            if (TOinstance == null)
                return;
            if (value == null)
            {
                cmbDistributor.SelectedIndex = -1;
            }
            else
            {
                // Matches distributors by Id. Only the first matching item is used.
                foreach (ValueListItem curr in cmbDistributor.Items)
                    if (((DistributorVO)curr.DataValue).Id == value.Id)
                    {
                        // Stock is reloaded only when the matching item differs from the current
                        // selection, and the call is made before the selection changes.
                        // Re-assigning the already selected distributor does not reload. The
                        // add-new branch below does not call ReloadStockAsync.
                        if (curr != cmbDistributor.SelectedItem)
                            ReloadStockAsync();
                        cmbDistributor.ValueChanged -= cmbDistributor_ValueChanged;
                        cmbDistributor.SelectedItem = curr;
                        cmbDistributor.ValueChanged += cmbDistributor_ValueChanged;
                        break;
                    }
                // Runs when the distributor is not yet in the list. It appends an item showing
                // value.Name and selects it with the handler detached.
                if (SelectedDistributor == null || SelectedDistributor.Id != value.Id)
                {
                    var item = new ValueListItem();
                    item.DisplayText = value.Name;
                    item.DataValue = value;
                    cmbDistributor.ValueChanged -= cmbDistributor_ValueChanged;
                    cmbDistributor.Items.Add(item);
                    cmbDistributor.SelectedItem = item;
                    cmbDistributor.ValueChanged += cmbDistributor_ValueChanged;
                }
            }
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DistributorVO SelectedSecondDistributor
    {
        // Null when nothing is selected.
        get {   return (DistributorVO)cmbSecondDistributor.SelectedItem?.DataValue; }
        set
        {
            if (TOinstance == null)
                return;
            if (value == null)
            {
                cmbSecondDistributor.SelectedIndex = -1;
            }
            else
            {
                // Same Id-based lookup as SelectedDistributor, but it never triggers a stock
                // reload.
                foreach (ValueListItem curr in cmbSecondDistributor.Items)
                    if (((DistributorVO)curr.DataValue).Id == value.Id)
                    {
                        cmbSecondDistributor.ValueChanged -= cmbSecondDistributor_ValueChanged;
                        cmbSecondDistributor.SelectedItem = curr;
                        cmbSecondDistributor.ValueChanged += cmbSecondDistributor_ValueChanged;
                        break;
                    }
                // The distributor was not in the list, so an item showing its Name is appended and
                // selected.
                if (SelectedSecondDistributor == null || SelectedSecondDistributor.Id != value.Id)
                {
                    var item = new ValueListItem();
                    item.DisplayText = value.Name;
                    item.DataValue = value;
                    cmbSecondDistributor.ValueChanged -= cmbSecondDistributor_ValueChanged;
                    cmbSecondDistributor.Items.Add(item);
                    cmbSecondDistributor.SelectedItem = item;
                    cmbSecondDistributor.ValueChanged += cmbSecondDistributor_ValueChanged;
                }
            }
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TOTemplateInstanceMotivationTypeVO SelectedMotivation
    {
        // Null when nothing is selected.
        get { return (TOTemplateInstanceMotivationTypeVO)cmbMotivation.SelectedItem?.DataValue; }
        set
        {
            if (TOinstance == null)
                return;
            if (value == null)
            {
                cmbMotivation.SelectedIndex = -1;
            }
            else
            {
                // Matches motivation types by Id and selects the first hit without raising
                // cmbMotivation_ValueChanged.
                foreach (ValueListItem curr in this.cmbMotivation.Items)
                    if (((TOTemplateInstanceMotivationTypeVO)curr.DataValue).Id == value.Id)
                    {
                        cmbMotivation.ValueChanged -= cmbMotivation_ValueChanged;
                        cmbMotivation.SelectedItem = curr;
                        cmbMotivation.ValueChanged += cmbMotivation_ValueChanged;
                        break;
                    }
                // Adds a missing motivation type. Its display text is TypeName rather than a Name
                // property.
                if (SelectedMotivation == null || SelectedMotivation.Id != value.Id)
                {
                    ValueListItem item = new ValueListItem();
                    item.DisplayText = value.TypeName;
                    item.DataValue = value;
                    cmbMotivation.ValueChanged -= cmbMotivation_ValueChanged;
                    cmbMotivation.Items.Add(item);
                    cmbMotivation.SelectedItem = item;
                    cmbMotivation.ValueChanged += cmbMotivation_ValueChanged;
                }
            }
        }
    }

    /// <summary>
    /// Hidden from designer serialization so the designer does not write this value into its
    /// generated code.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DisplayTypes DisplayType
    {
        get { return _displayType; }
        set
        {
            // The value is stored first because RefreshDisplayLayout runs on every assignment,
            // even when the value is unchanged.
            _displayType = value;
            this.RefreshDisplayLayout();
        }
    }
}
