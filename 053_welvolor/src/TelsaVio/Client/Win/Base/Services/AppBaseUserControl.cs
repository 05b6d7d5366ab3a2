/*
 * Base user control for the client's Windows Forms screens: it turns on double-buffered custom
 * painting and a fixed Verdana font, and pushes an Infragistics style set through the whole child
 * tree. Toolbar docking and visibility are kept in the user's client settings under keys built
 * from the control's Name, and loadToolbarPositions raises a flag that makes the ToolbarModified
 * overload ignore events until the restore ends. On disposal, toolbar managers held in fields of
 * the concrete subclass are found by reflection and disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalnetix.Shared;
using Seltevan.Common.Utils;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using welvolor.dalnetix.Client.Win.Base.Services;
using Serilog;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// The base of the client's user controls, the counterpart of <see cref="AppBaseForm"/>: design-mode
    /// check, localization of the child controls, Infragistics style set, toolbar items and the saved
    /// toolbar layout (stored per control name in the user's client settings), grid export.
    /// </summary>
    public class AppBaseUserControl : UserControl
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<AppBaseUserControl>();

        /// <summary>
        /// True only while loadToolbarPositions applies saved values; the event overload of
        /// saveToolbarPositions returns early while it is set, so restoring does not write back a
        /// half-applied layout.
        /// </summary>
        private bool _isToolbarLoading;

        private string _IGStyleSetName = "";

        public AppBaseUserControl()
        {
            // UserPaint with AllPaintingInWmPaint and DoubleBuffer make the control paint into an
            // off-screen buffer and skip the separate background erase, which reduces flicker.
            SetStyle(ControlStyles.UserPaint
                     | ControlStyles.AllPaintingInWmPaint
                     | ControlStyles.DoubleBuffer
                     , true);
            Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        }

        /// <summary>
        /// The Infragistics style set; every setting is pushed at once to the Infragistics controls
        /// among the children.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string IGStyleSetName
        {
            get => _IGStyleSetName;
            set
            {
                _IGStyleSetName = value;
                // Only controls already in Controls are reached; a child added after this
                // assignment keeps its own style set until the property is set again.
                foreach (Control ctrl in Controls)
                    controlStyleSetting(ctrl, _IGStyleSetName);
            }
        }

        /// <summary>
        /// Walks the whole control tree depth first; an UltraControlBase gets the style and its own
        /// children are still visited, so controls nested inside it are covered too.
        /// </summary>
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

        protected bool IsDesignMode => WinApplicationHelper.IsDesignMode || DesignMode;

        protected string LocalizeKey(string pKey, string pDefault)
        {
            return SharedStringsHelper.Text(pKey, pDefault);
        }

        /// <summary>Localizes the captions of the control's children (not the control's own text).</summary>
        protected void localizeUserControlControls(Control pUserControl)
        {
            foreach (Control ctrl in pUserControl.Controls)
                TelsaVio.Client.Win.Base.Services.AppBaseForm.localizeControl(ctrl);
        }

        #region toolbar items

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

        /// <summary>
        /// Same as the overload above with image and separator flag in the other order, so callers
        /// may pass them either way.
        /// </summary>
        protected ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
            bool pAddSeparatorBefore, object pImage)
        {
            return addMenuItem(pManager, pParentItem, pKey, pCaption, pImage, Shortcut.None, pAddSeparatorBefore);
        }

        protected ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
            object pImage, Shortcut pShortCut)
        {
            return addMenuItem(pManager, pParentItem, pKey, pCaption, pImage, pShortCut, false);
        }

        protected ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
            object pImage, Shortcut pShortCut, bool pAddSeparatorBefore)
        {
            // The shared helper reuses a tool already registered under pKey, localizes the caption
            // by that key with pCaption as fallback, and adds it only to a PopupMenuTool or
            // UltraToolbar parent.
            return CommonGuiServices.addMenuItem(pManager, pParentItem, pKey, pCaption, pImage, pShortCut,
                pAddSeparatorBefore);
        }

        #endregion

        #region toolbar layout

        /// <summary>
        /// Restores the toolbars' docking and visibility saved for this control
        /// ("Controls\&lt;control Name&gt;\&lt;toolbar key&gt;.&lt;property&gt;").
        /// </summary>
        protected void loadToolbarPositions(UltraToolbarsManager tbm)
        {
            _isToolbarLoading = true;
            try
            {
                var lClient = AppSession.Instance.WinClientUserSetting;

                foreach (var lToolbar in tbm.Toolbars)
                {
                    var lValue = lClient.GetWinClientUserSetting($"Controls\\{Name}\\{lToolbar.Key}.DockedRow");
                    if (!string.IsNullOrEmpty(lValue))
                        lToolbar.DockedRow = int.Parse(lValue);

                    lValue = lClient.GetWinClientUserSetting($"Controls\\{Name}\\{lToolbar.Key}.DockedColumn");
                    if (!string.IsNullOrEmpty(lValue))
                        lToolbar.DockedColumn = int.Parse(lValue);

                    lValue = lClient.GetWinClientUserSetting($"Controls\\{Name}\\{lToolbar.Key}.Visible");
                    if (!string.IsNullOrEmpty(lValue))
                        lToolbar.Visible = bool.Parse(lValue);
                }
            }
            catch (Exception e)
            {
                // A malformed value makes int.Parse or bool.Parse throw; the loop stops there, so
                // later toolbars keep their designer layout.
                Log.Warning(e, "Unable to load the toolbar layout of {Control}", Name);
            }
            finally
            {
                // Cleared in finally so that a parse error does not leave later toolbar events
                // ignored for good.
                _isToolbarLoading = false;
            }
        }

        protected void saveToolbarPositions(UltraToolbarsManager tbm)
        {
            try
            {
                var lClient = AppSession.Instance.WinClientUserSetting;

                foreach (var lToolbar in tbm.Toolbars)
                {
                    // Values are stored with ToString, and the True or False written for Visible
                    // is what bool.Parse in loadToolbarPositions reads back.
                    lClient.UpdateWinClientUserSetting($"Controls\\{Name}\\{lToolbar.Key}.DockedRow",
                        lToolbar.DockedRow.ToString());
                    lClient.UpdateWinClientUserSetting($"Controls\\{Name}\\{lToolbar.Key}.DockedColumn",
                        lToolbar.DockedColumn.ToString());
                    lClient.UpdateWinClientUserSetting($"Controls\\{Name}\\{lToolbar.Key}.Visible",
                        lToolbar.Visible.ToString());
                }

                // All updated keys are persisted in one call after the loop; a failure here or
                // above is logged and not passed to the caller.
                lClient.SaveDirty(AppSession.Instance.CurrentUser.Values);
            }
            catch (Exception e)
            {
                Log.Warning(e, "Unable to save the toolbar layout of {Control}", Name);
            }
        }

        protected void saveToolbarPositions(UltraToolbarsManager tbmData, ToolbarModifiedEventArgs e)
        {
            // Events raised while a layout is being restored are ignored.
            if (_isToolbarLoading) return;

            if (e.ToolbarChangeType == ToolbarChangeType.Visible)
            {
                // At least one toolbar always stays visible.
                if (tbmData.Toolbars.Count(tlb => tlb.Visible) == 0)
                    e.Toolbar.Visible = true;
                // The toolbar turned back on is e.Toolbar, the one whose hiding raised the event,
                // so this path does not store a layout with every toolbar hidden.
                saveToolbarPositions(tbmData);
            }
            else if (e.ToolbarChangeType == ToolbarChangeType.Docking
                     || e.ToolbarChangeType == ToolbarChangeType.UpdateLayout)
            {
                saveToolbarPositions(tbmData);
            }
        }

        #endregion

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
            // Toolbar manager fields, designer-generated private ones included, are disposed explicitly.
            var lType = GetType();
            // GetType() is the concrete subclass, so its private designer fields are found;
            // private fields declared on intermediate base classes are not returned by GetFields
            // and are skipped.
            var lFields = lType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => typeof(UltraToolbarsManager).IsAssignableFrom(f.FieldType));

            foreach (var lField in lFields)
            {
                // Each field is disposed in its own try so one failing manager does not stop the
                // others; a field still null is passed over.
                try
                {
                    ((UltraToolbarsManager)lField.GetValue(this))?.Dispose();
                }
                catch (Exception e)
                {
                    Log.Error(e, "Unable to dispose {Field}", lField.Name);
                }
            }
        }

        public static void ExportToExcel(UltraGrid grid)
        {
            try
            {
                // Rows plus one header row must fit 1,048,576 and visible columns 16,384; a grid
                // of 1,048,576 rows gives 1,048,577 and ends in the warning below.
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
                // Any other failure of the export is shown through the session's error message, so
                // nothing propagates to the caller.
                AppSession.showErrorMessage(ex);
            }
        }
    }
}
