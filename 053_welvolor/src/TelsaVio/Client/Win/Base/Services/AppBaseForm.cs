/*
 * A base WinForms form for other forms to derive from. On construction it turns on double-buffered
 * user painting, builds a small default layout and has dependencies injected. It localizes control
 * captions recursively, applies an Infragistics style set to each descendant Ultra control, and
 * offers helpers that add buttons, labels, combo boxes and submenus to an UltraToolbarsManager. It
 * stores toolbar and tool layout per form Name in the session's user-setting store. Loading sets
 * _isToolbarLoading so the toolbar-modified overload of saveToolbarPositions skips saving while
 * tools are being rebuilt. On disposal it finds toolbar manager fields by reflection and disposes
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Windows.Forms;
using Welvolor.Dalnetix.Common;
using Dalnetix.Shared;
using PRIVONOR.Auth.Client;
using Welvolor.Helper.Utils;
using Seltevan.Common.Utils;
using Infragistics.Documents.Excel;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using PRIVONOR.Configuration;
using dalnetix.Client.Win.Base.Interfaces;
using welvolor.dalnetix.Client.Win.App.Controls.Base;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Issues.Dao.Contract;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.Validation.Service.Contract;
using Serilog;
using Frm = System.Windows.Forms.Form;

namespace TelsaVio.Client.Win.Base.Services;

public class AppBaseForm : Form, IAuditingContainer, IModuleSpecifier, IQuickCustomizerControlReference
{
    /// <summary>
    /// Per-class Serilog logger; the only shown use is logging a toolbar manager that fails to
    /// dispose.
    /// </summary>
    private static readonly ILogger Log = Serilog.Log.ForContext<AppBaseForm>();
    private IContainer components;
    private PopupControlBase _popup;

    /// <summary>
    /// True while toolbar layout is being restored; the event-driven saveToolbarPositions overload
    /// returns at once while it is set.
    /// </summary>
    private bool _isToolbarLoading;

    private string _IGStyleSetName = "";

    public AppBaseForm()
    {
        // Together these flags make the form paint itself in WM_PAINT into an off-screen buffer,
        // which reduces flicker.
        SetStyle(ControlStyles.UserPaint
                 | ControlStyles.AllPaintingInWmPaint
                 | ControlStyles.DoubleBuffer
                 , true);
        InitializeComponent();
        // Runs after InitializeComponent, so injection sees the form with its components already
        // created.
        WinClient.Core.SpringObjectAttribute.InjectObject(this);
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string IGStyleSetName
    {
        get => _IGStyleSetName;
        // The setter pushes the style set to the controls that exist now; controls added later
        // keep their own StyleSetName until the property is set again.
        set
        {
            _IGStyleSetName = value;
            ApplyStyleSetName(this, _IGStyleSetName);
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PopupControlBase QuickCustomizerControlReference
    {
        get => _popup;
        set
        {
            // Assigning the same popup again does nothing, so its Disposed handler is never
            // attached twice.
            if (!ReferenceEquals(_popup, value))
            {
                _popup = value;

                if (value != null)
                {
                    _popup.Disposed += _popup_Disposed;
                }
            }
        }
    }

    /// <summary>
    /// The handler detaches itself and then clears the reference through the property; null passes
    /// the reference check and attaches no handler. Only after that are derived forms told through
    /// OnQuickCustomiserClose.
    /// </summary>
    private void _popup_Disposed(object sender, EventArgs e)
    {
        ((PopupControlBase)sender).Disposed -= _popup_Disposed;
        QuickCustomizerControlReference = null;
        OnQuickCustomiserClose();
    }

    /// <summary>
    /// Empty hook for derived forms, called after the quick customizer popup has been disposed and
    /// the reference cleared.
    /// </summary>
    protected virtual void OnQuickCustomiserClose()
    {
    }

    protected bool IsDesignMode => WinApplicationHelper.IsDesignMode;

    protected string LocalizeKey(string pKey, string pDefault)
    {
        return SharedStringsHelper.Text(pKey, pDefault);
    }

    protected void localizeFormControls(Form pForm)
    {
        foreach (Control ctrl in pForm.Controls)
            localizeControl(ctrl);
    }

    protected void localizeFormControls(Control.ControlCollection pControls)
    {
        foreach (Control ctrl in pControls)
            localizeControl(ctrl);
    }

    /// <summary>
    /// The caption is looked up by the control's Name, with its current Text as the fallback.
    /// Recursion runs into every child whether or not the parent matched, so a Panel keeps its own
    /// text while the labels inside it are localized.
    /// </summary>
    public static void localizeControl(Control pControl)
    {
        //** localize labels, buttons, group boxes, check editors, combos and user controls
        if (pControl is Label || pControl is Button || pControl is RadioButton || pControl is CheckBox ||
            pControl is GroupBox
            || pControl is UltraGroupBox || pControl is UltraLabel || pControl is UltraButton ||
            pControl is UltraGroupBox
            || pControl is UltraCheckEditor || pControl is UltraCombo || pControl is UserControl)
            pControl.Text = SharedStringsHelper.Text(pControl.Name, pControl.Text);

        foreach (Control childControl in pControl.Controls)
        {
            localizeControl(childControl);
        }
    }

    /// <summary>
    /// Starts from the form's direct controls and walks the whole tree. Only UltraControlBase
    /// instances receive the name, but every control is descended into.
    /// </summary>
    protected static void ApplyStyleSetName(Form pForm, string styleName)
    {
        foreach (Control ctrl in pForm.Controls)
            controlStyleSetting(ctrl, styleName);
    }

    private static void controlStyleSetting(Control pControl, string styleName)
    {
        if (pControl is UltraControlBase ultraControlBase)
        {
            ultraControlBase.StyleSetName = styleName;
        }

        foreach (Control childControl in pControl.Controls)
        {
            controlStyleSetting(childControl, styleName);
        }
    }

    /// <summary>
    /// The addMenuItem overloads fill in defaults (no image, Shortcut.None, no separator) and
    /// forward to the seven-argument overload, which delegates to CommonGuiServices.
    /// </summary>
    protected ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption)
    {
        return addMenuItem(pManager, pParentItem, pKey, pCaption, null, Shortcut.None, false);
    }

    protected ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
        object pImage)
    {
        return addMenuItem(pManager, pParentItem, pKey, pCaption, pImage, Shortcut.None, false);
    }

    protected ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
        object pImage, bool pAddSeparatorBefore)
    {
        return addMenuItem(pManager, pParentItem, pKey, pCaption, pImage, Shortcut.None, pAddSeparatorBefore);
    }

    protected ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
        Shortcut pShortCut)
    {
        return addMenuItem(pManager, pParentItem, pKey, pCaption, null, pShortCut, false);
    }

    protected ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
        object pImage, Shortcut pShortCut)
    {
        return addMenuItem(pManager, pParentItem, pKey, pCaption, pImage, pShortCut, false);
    }

    /// <summary>
    /// The two overloads that take hiddenToolbarKeys call CommonGuiServices directly rather than
    /// going through the seven-argument overload.
    /// </summary>
    protected ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
        object pImage, List<string> hiddenToolbarKeys)
    {
        return CommonGuiServices.addMenuItem(pManager, pParentItem, pKey, pCaption, pImage, Shortcut.None, false,
            hiddenToolbarKeys);
    }

    protected ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
        List<string> hiddenToolbarKeys)
    {
        return CommonGuiServices.addMenuItem(pManager, pParentItem, pKey, pCaption, null, Shortcut.None, false,
            hiddenToolbarKeys);
    }

    protected ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
        object pImage, Shortcut pShortCut, bool pAddSeparatorBefore)
    {
        return CommonGuiServices.addMenuItem(pManager, pParentItem, pKey, pCaption, pImage, pShortCut,
            pAddSeparatorBefore);
    }

    /// <summary>
    /// pParentItem must be an UltraToolbar, or the cast throws InvalidCastException. The label is
    /// registered in the manager's Tools first and only then placed on the toolbar, and its caption
    /// is localized with pCaption as the fallback.
    /// </summary>
    protected LabelTool addLabelItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
        bool pAddSeparatorBefore)
    {
        var lLabel = new LabelTool(pKey);
        lLabel.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;
        lLabel.SharedProps.Caption = LocalizationHelper.Instance.getResString(this, pKey, pCaption);
        pManager.Tools.Add(lLabel);
        ((UltraToolbar)pParentItem).Tools.Add(lLabel);
        // The separator is set on the instance props of this placement, found by key on the
        // toolbar, so other placements of the same tool are unaffected.
        if (pAddSeparatorBefore)
            ((UltraToolbar)pParentItem).Tools[pKey].InstanceProps.IsFirstInGroup = true;
        return lLabel;
    }

    protected ComboBoxTool addMenuComboBox(UltraToolbarsManager pManager, object pParentItem, string pKey,
        ValueList pValueList, int pSelectedIndex, int pWidth)
    {
        var lCmb = new ComboBoxTool(pKey);
        lCmb.ValueList = pValueList;

        // The selection is applied only when the index exists in the list; for example, index 3
        // with three items is ignored and SelectedIndex is left unset.
        if (pSelectedIndex >= 0 && pValueList != null && pValueList.ValueListItems.Count > pSelectedIndex)
            lCmb.SelectedIndex = pSelectedIndex;

        pManager.Tools.Add(lCmb);

        // These are exact type checks, so a parent of any other type, including a subclass, gets
        // the tool registered in the manager but not placed anywhere. Width is applied only to
        // toolbar placements, and only when positive.
        if (pParentItem.GetType() == typeof(PopupMenuTool))
        {
            ((PopupMenuTool)pParentItem).Tools.Add(lCmb);
        }
        else if (pParentItem.GetType() == typeof(UltraToolbar))
        {
            ((UltraToolbar)pParentItem).Tools.Add(lCmb);
            if (pWidth > 0)
                ((UltraToolbar)pParentItem).Tools[pKey].InstanceProps.Width = pWidth;
        }

        return lCmb;
    }

    protected PopupMenuTool addSubMenu(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption)
    {
        return addSubMenu(pManager, pParentItem, pKey, pCaption, null, false, null, null);
    }

    protected PopupMenuTool addSubMenu(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
        string pSideStripCaption)
    {
        return addSubMenu(pManager, pParentItem, pKey, pCaption, null, false, pSideStripCaption, null);
    }

    protected PopupMenuTool addSubMenu(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
        object pImage, bool pAddSeparatorBefore, string pSideStripCaption, object pSideStripImage)
    {
        var lPopup = new PopupMenuTool(pKey);
        lPopup.SharedProps.Caption = LocalizationHelper.Instance.getResString(this, pKey, pCaption);
        if (pImage != null)
            lPopup.SharedProps.AppearancesSmall.Appearance.Image = pImage;
        pManager.Tools.Add(lPopup);

        // Same exact-type placement rule as addMenuComboBox; the separator is honoured only when
        // the parent is a PopupMenuTool.
        if (pParentItem.GetType() == typeof(PopupMenuTool))
        {
            var lPopupTmp = (PopupMenuTool)pParentItem;
            lPopupTmp.Tools.Add(lPopup);
            if (pAddSeparatorBefore)
                lPopupTmp.Tools[pKey].InstanceProps.IsFirstInGroup = true;
        }
        else if (pParentItem.GetType() == typeof(UltraToolbar))
        {
            var lUltraToolbar = (UltraToolbar)pParentItem;
            lUltraToolbar.Tools.Add(lPopup);
        }

        return lPopup;
    }

    /// <summary>
    /// Setting keys have the form Forms\{Name}\{toolbarKey}.DockedRow; for a form named frmMain and
    /// a toolbar Edit this reads Forms\frmMain\Edit.DockedRow. An empty or missing value keeps the
    /// current property, while a non-numeric value makes Parse throw into the empty catch, and the
    /// remaining toolbars are left unrestored.
    /// </summary>
    protected void loadToolbarPositions(UltraToolbarsManager tbm)
    {
        // Set before anything changes, so the modified events raised during the restore are not
        // saved back as a new layout.
        _isToolbarLoading = true;
        try
        {
            var lClient = AppSession.Instance.WinClientUserSetting;

            foreach (var lToolbar in tbm.Toolbars)
            {
                var lValue = lClient.GetWinClientUserSetting($"Forms\\{Name}\\{lToolbar.Key}.DockedRow");

                if (!string.IsNullOrEmpty(lValue))
                    lToolbar.DockedRow = int.Parse(lValue);

                lValue = lClient.GetWinClientUserSetting($"Forms\\{Name}\\{lToolbar.Key}.DockedColumn");

                if (!string.IsNullOrEmpty(lValue))
                    lToolbar.DockedColumn = int.Parse(lValue);

                lValue = lClient.GetWinClientUserSetting($"Forms\\{Name}\\{lToolbar.Key}.Visible");

                if (!string.IsNullOrEmpty(lValue))
                    lToolbar.Visible = bool.Parse(lValue);

                // Tool order and visibility are restored per toolbar after the toolbar's own
                // docking and visibility.
                loadToolsPositions(tbm, lToolbar, lClient);
            }
        }
        catch
        {
        }
        finally
        {
            // Cleared in finally, so a failed restore does not leave saving switched off.
            _isToolbarLoading = false;
        }
    }

    /// <summary>
    /// Rebuilds one toolbar's tool order and visibility from the keys that saveToolbarPositions
    /// writes under Forms\{Name}\{toolbarKey}\{toolKey}.
    /// </summary>
    protected void loadToolsPositions(UltraToolbarsManager tbm, UltraToolbar tlb, WinClientUserSettingBO set)
    {
        // Clearing and re-adding tools raises toolbar change events; the flag makes the save
        // handler ignore them so a half-rebuilt layout is not written back. The previous flag value
        // is restored in finally, so the outer loadToolbarPositions loop stays flagged.
        var lWasLoading = _isToolbarLoading;
        _isToolbarLoading = true;
        try
        {
            // The tools are copied out before Clear, because the list is the only source for
            // re-adding them.
            var lTools = new List<ToolBase>();

            foreach (var lToolItem in tlb.Tools)
            {
                lTools.Add(lToolItem);
            }

            // Load tool indices and Visible
            tlb.Tools.Clear();
            var toolIndices = new Dictionary<string, int>();
            var toolVisible = new Dictionary<string, bool>();

            foreach (var tool in lTools)
            {
                var key = tool.Key;

                // Load index
                var value = set.GetWinClientUserSetting($"Forms\\{Name}\\{tlb.Key}\\{key}.Index");
                // A missing or unparsable index is skipped, leaving that tool without an entry.
                if (int.TryParse(value, out var index))
                    toolIndices[key] = index;

                // Load Visible
                value = set.GetWinClientUserSetting($"Forms\\{Name}\\{tlb.Key}\\{key}.Visible");
                // Visibility is read as an integer because it is saved as 1 or 0; any other value
                // leaves the tool at the default.
                if (int.TryParse(value, out var visible))
                    toolVisible[key] = visible == 1;
            }

            // Add back tools in order of saved index (tools without a saved index get index 0)
            foreach (var lTool in from lTool in lTools
                     let index = toolIndices.Count == 0
                         ? lTools.IndexOf(lTool)
                         : toolIndices.TryGetValue(lTool.Key, out var value)
                             ? value
                             : 0
                     orderby index
                     select lTool)
            {
                // Tools without a saved visibility are shown.
                var isVisible = true;
                if (toolVisible.TryGetValue(lTool.Key, out var visible))
                    isVisible = visible;

                tlb.Tools.Add(lTool);
                tlb.Tools[lTool.Key].CustomizedVisible =
                    isVisible ? DefaultableBoolean.True : DefaultableBoolean.False;
            }
        }
        catch
        {
        }
        finally
        {
            // Restores the caller's flag instead of clearing it, so the outer loadToolbarPositions
            // loop stays flagged.
            _isToolbarLoading = lWasLoading;
        }
    }

    /// <summary>
    /// Writes the same keys the loaders read. Toolbar visibility is stored as bool text, which
    /// bool.Parse reads back, and tool visibility as 1 or 0 from VisibleResolved. Every setting is
    /// written before SaveDirty is called once, and any exception is swallowed.
    /// </summary>
    protected void saveToolbarPositions(UltraToolbarsManager tbm)
    {
        try
        {
            var lClient = AppSession.Instance.WinClientUserSetting;

            foreach (var lToolbar in tbm.Toolbars)
            {
                lClient.UpdateWinClientUserSetting($"Forms\\{Name}\\{lToolbar.Key}.DockedRow",
                    lToolbar.DockedRow.ToString());
                lClient.UpdateWinClientUserSetting($"Forms\\{Name}\\{lToolbar.Key}.DockedColumn",
                    lToolbar.DockedColumn.ToString());
                lClient.UpdateWinClientUserSetting($"Forms\\{Name}\\{lToolbar.Key}.Visible",
                    lToolbar.Visible.ToString());

                foreach (var lTool in lToolbar.Tools)
                {
                    lClient.UpdateWinClientUserSetting($"Forms\\{Name}\\{lToolbar.Key}\\{lTool.Key}.Index",
                        lTool.Index.ToString());
                    lClient.UpdateWinClientUserSetting($"Forms\\{Name}\\{lToolbar.Key}\\{lTool.Key}.Visible",
                        (lTool.VisibleResolved ? 1 : 0).ToString());
                }
            }

            lClient.SaveDirty(AppSession.Instance.CurrentUser.Values);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Handler for toolbar modifications: it does nothing during a restore, and only Visible,
    /// Docking and UpdateLayout changes cause a save.
    /// </summary>
    protected void saveToolbarPositions(UltraToolbarsManager tbmData, ToolbarModifiedEventArgs e)
    {
        if (_isToolbarLoading) return;

        if (e.ToolbarChangeType == ToolbarChangeType.Visible)
        {
            // If hiding a toolbar left none visible, that toolbar is shown again before saving, so
            // at least one toolbar always remains.
            if (tbmData.Toolbars.Count(tlb => tlb.Visible) == 0)
                e.Toolbar.Visible = true;
            saveToolbarPositions(tbmData);
        }
        else if (e.ToolbarChangeType == ToolbarChangeType.Docking)
        {
            saveToolbarPositions(tbmData);
        }
        else if (e.ToolbarChangeType == ToolbarChangeType.UpdateLayout)
        {
            saveToolbarPositions(tbmData);
        }
    }

    /// <summary>
    /// Only direct children are searched. A form that is not an MDI container has no MdiClient and
    /// gets InvalidOperationException.
    /// </summary>
    public MdiClient GetMDIClient()
    {
        foreach (Control ctl in Controls)
            if (ctl is MdiClient)
                return (MdiClient)ctl;
        throw new InvalidOperationException("No MDIClient !!!");
    }


    /// <summary>
    /// Minimal designer-style setup. The Name set here is part of every toolbar setting key unless
    /// a derived form assigns another.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(AppBaseForm));

        SuspendLayout();
        AutoScaleBaseSize = new Size(6, 14);
        ClientSize = new Size(197, 202);
        Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);

        Name = "AppBaseForm";
        Text = "Inception";
        ResumeLayout(false);
    }

    /// <summary>
    /// This method allow Background thread to perform UI controls without any Threading exception related to Cross thread operation
    /// </summary>
    [Obsolete("Use directly SetPropertyAsync method")]
    public void SetTextThreadSafe(Control pControl, string pText)
    {
        if (pControl == null) return;
        pControl.SetPropertyAsync(() => pControl.Text, pText);
    }

    /// <summary>
    /// Empty virtual hook that takes arbitrary parameters, for derived forms to override.
    /// </summary>
    public virtual void InitializeForm(params object[] parameters)
    {
    }

    #region IAuditingContainer Members

    /// <summary>
    /// Explicit interface member that exposes the control's Name to IAuditingContainer.
    /// </summary>
    string IAuditingContainer.Name => Name;

    /// <summary>
    /// All three AuditUIAction overloads have empty bodies, so audit calls on this form have no
    /// effect.
    /// </summary>
    public void AuditUIAction(Control pSender, AuditActionEnum auditAction)
    {
    }

    public void AuditUIAction(UltraToolbarsManager pToolbarMananager, ToolBase pTool, AuditActionEnum auditAction)
    {
    }

    public void AuditUIAction(UltraTabControl pTabControl, UltraTab pTab, AuditActionEnum auditAction)
    {
    }

    /// <summary>
    /// A null sender yields null. The search begins at the sender's parent, so the sender itself is
    /// never tested, and it returns the first IModuleSpecifier ancestor. Reaching this form, or
    /// running out of parents, returns the form itself.
    /// </summary>
    private IModuleSpecifier getModuleSpecifier(Control pSender)
    {
        if (pSender == null)
            return null;

        Control lParentControl = pSender.Parent;
        while (lParentControl != null)
        {
            if (lParentControl is IModuleSpecifier)
                return (IModuleSpecifier)lParentControl;
            else
            {
                lParentControl = lParentControl.Parent;
                if (lParentControl == this)
                    break;
            }
        }

        return this;
    }

    public virtual ApplicationType GetApplicationType()
    {
        // In design mode ApplicationType.Other is returned without touching AppSession.Instance.
        if (IsDesignMode)
            return ApplicationType.Other;

        return AppSession.Instance.ApplicationType;
    }

    /// <summary>
    /// Default for forms that do not override it.
    /// </summary>
    public virtual SectionType GetSectionType()
    {
        return SectionType.Other;
    }

    #endregion

    /// <summary>
    /// Toolbar managers are disposed only on the disposing path, and before base.Dispose runs.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            DisposeToolbarManager();
        }

        base.Dispose(disposing);
    }

    private void DisposeToolbarManager()
    {
        // Reflection covers public and non-public instance fields visible on the runtime type, and
        // keeps those whose declared type is a subclass of UltraToolbarsManager. A null field
        // throws inside the try and is logged, so the other fields are still disposed.
        var lType = GetType();
        var lFields = lType.GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Union(lType.GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            .Where(f => f.FieldType.IsSubclassOf(typeof(UltraToolbarsManager)));

        foreach (var lField in lFields)
        {
            try
            {
                ((UltraToolbarsManager)lField.GetValue(this)).Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "Unable to dispose {Field}", lField.Name);
            }
        }
    }

    /// <summary>
    /// Nothing propagates. A grid too large for a sheet gets a localized warning, and any other
    /// failure goes to AppSession.showErrorMessage.
    /// </summary>
    protected static void ExportToExcel(UltraGrid grid)
    {
        try
        {
            CommonGuiServices.ExportGridToExcel(grid);
        }
        catch (ExcelOutOfRangeException)
        {
            MessageDialog.Show(SharedStringsHelper.Text("msgExcelOutOfRange",
                    "Exported grid doesn't fit into Excel sheet, please export less data."),
                SharedStringsHelper.Text("AppContainer_frmCaption", "Dalnetix"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning
            );
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }
}
