/*
 * Shows the units of one institution in a read-only grid, with toolbar buttons to refresh the
 * list, open a unit's details and, for permitted users, export the grid to Excel. refreshData is
 * the entry point: it stores the institution in instBO, binds the grid to that institution's unit
 * dataset, updates the record count label, reorders the columns and localizes the grid. The
 * Refresh button reuses the stored instBO, so it only works after refreshData has been called
 * once. Selected units are not read from the bound data directly; each one is rebuilt as a new
 * InstitutionUnitBO from the hidden Dept_Id cell of its grid row.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using TelsaVio.Core.Objects;
using TelsaVio.Client.Win.Base.Services;

using Infragistics.Win.UltraWinGrid;

namespace TelsaVio.Client.Win.App.Controls
{
    public partial class InstitutionUnitListCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
    {
        public InstitutionUnitListCTRL()
        {
            InitializeComponent();
            // Runs after InitializeComponent, because it works on the toolbar manager and controls
            // that InitializeComponent creates.
            InitializeComponents();
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        public void refreshData(InstitutionBO pInstitution)
        {
            instBO = pInstitution;
            // The wait cursor stays on through binding and column ordering and is switched back at
            // the end of this method.
            this.Cursor = Cursors.WaitCursor;

            // The toolbar is set up again on every load, and not only in the constructor.
            InitializeToolbarsManagers();
            this.grdData.DataSource = pInstitution.getInstitutionUnitListDS();
            // With the fallback format, a grid bound to 12 rows shows "(12 records found)".
            this.lblGridInfoFound.Text = string.Format(LocalizeKey("lblGridInfoFound", "({0} records found)"), this.grdData.Rows.Count.ToString());

            // The ten visible columns get positions 0 to 9 in the order listed below; the hidden
            // Dept_Id column is not touched here.
            int visPos = 0;

            grdData.DisplayLayout.Bands[0].Columns["Dept_Name"].Header.VisiblePosition = visPos++;

            grdData.DisplayLayout.Bands[0].Columns["Distr_Name"].Header.VisiblePosition = visPos++;

            grdData.DisplayLayout.Bands[0].Columns["Addr_SortName"].Header.VisiblePosition = visPos++;

            grdData.DisplayLayout.Bands[0].Columns["Addr_PrintName"].Header.VisiblePosition = visPos++;

            grdData.DisplayLayout.Bands[0].Columns["Addr_PhoneOffice1"].Header.VisiblePosition = visPos++;

            grdData.DisplayLayout.Bands[0].Columns["Addr_PhoneOffice2"].Header.VisiblePosition = visPos++;

            grdData.DisplayLayout.Bands[0].Columns["Addr_PhoneOffice3"].Header.VisiblePosition = visPos++;

            grdData.DisplayLayout.Bands[0].Columns["Addr_PhoneCell"].Header.VisiblePosition = visPos++;

            grdData.DisplayLayout.Bands[0].Columns["Addr_Fax"].Header.VisiblePosition = visPos++;

            grdData.DisplayLayout.Bands[0].Columns["Addr_EmailOffice"].Header.VisiblePosition = visPos++;

            this.Cursor = Cursors.Default; 
            CommonGuiServices.localizeGrid(this, grdData, grdData.DisplayLayout.Bands[0]);
        }
        public void showInstitutionUnitDetails()
        {
            // Each read of SelectedInstitutionUnit builds a new object, so this check and the call
            // below create two separate instances for the same row.
            if (SelectedInstitutionUnit != null)
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionUnitDetailFRM, new Object[] { SelectedInstitutionUnit });
            }
            else
            {
                welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(LocalizeKey("msgSelInstUnit", "Select department from the list first, please."), LocalizeKey("lblProblemNotification", "Problem"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Returns the unit for the first selected row, or null when no row is selected.
        /// </summary>
        public InstitutionUnitBO SelectedInstitutionUnit
        {
            get
            {
                if (grdData.Selected != null && grdData.Selected.Rows.Count > 0)
                {
                    return getInstitutionUnitFromRow(grdData.Selected.Rows[0]);
                }
                return null;
            }
        }
        public bool IsEmpty
        {
            get
            {
                return (grdData.Rows.Count == 0);
            }
        }
        /// <summary>
        /// Builds one InstitutionUnitBO per selected row, in selection order; when nothing is
        /// selected it returns an empty list, not null.
        /// </summary>
        public ArrayList SelectedInstitutionUnits
        {
            get
            {
                ArrayList arrayList = new ArrayList();
                if (grdData.Selected != null)
                {
                    for (int i = 0; i < grdData.Selected.Rows.Count; i++)
                    {
                        arrayList.Add(getInstitutionUnitFromRow(grdData.Selected.Rows[i]));
                    }
                }

                return arrayList;
            }
        }

        private InstitutionUnitBO getInstitutionUnitFromRow(Infragistics.Win.UltraWinGrid.UltraGridRow pRow)
        {
            // Parses the hidden Dept_Id cell's display text as a Guid, so cell text that isn't a
            // Guid fails the conversion and throws.
            return new InstitutionUnitBO(new Guid(new GuidConverter().ConvertFromString(pRow.Cells["Dept_Id"].Text).ToString()));
        }
        #region InitializeComponents
        private void InitializeComponents()
        {
            // Returns early inside the designer, so the session, image list and localization
            // lookups below don't run there.
            if (IsDesignMode)
            {
                return;
            }

            InitializeToolbarsManagers();
            localizeUserControlControls(this);
        }
        private void InitializeToolbarsManagers()
        {
            try
            {
                tbmMain.ImageListSmall = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.CommonImageListSmall;

                Infragistics.Win.UltraWinToolbars.UltraToolbar tbMain = tbmMain.Toolbars["tbMain"];

                addMenuItem(tbmMain, tbMain, "tbMain_Refresh", "Refresh",
                    dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));

                addMenuItem(tbmMain, tbMain, "tbMain_ShowDetail", "Show detail...",
                    dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("User.png"));

                // The Export button is added only when the session user holds the Institution
                // export role; otherwise its key never reaches the click handler.
                if (AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.Institution,
                    welvolor.dalnetix.Core.Values.ActionType.ExportToExcel))
                {
                    addMenuItem(tbmMain, tbMain, "tbMain_Export", "Export",
                        dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
                }
            }
            catch { }
        }
        #endregion
        #region EventHandlers

        #region ToolbarItemsClick
        /// <summary>
        /// Chooses the action by the clicked tool's key; any other key shows a message built from
        /// the tool's Tag.
        /// </summary>
        private void tbmMain_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (e.Tool.Key.Equals("tbMain_ShowDetail"))
            {
                showInstitutionUnitDetails();
            }
            else if (e.Tool.Key.Equals("tbMain_Refresh"))
            {
                refreshInstUnits();
            }
            else if (e.Tool.Key.Equals("tbMain_Export"))
            {
                AppBaseUserControl.ExportToExcel(grdData);
            }
            else
            {
                welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(e.Tool.Tag + " - not implemented yet!");
            }
        }
        private void refreshInstUnits()
        {
            // If refreshData has not run yet, instBO is null and Refresh does nothing.
            if (instBO == null)
            {
                return;
            }

            refreshData(instBO);
        }
        #endregion
        private void grdData_DoubleClick(object sender, EventArgs e)
        {
            // Hit-tests the current mouse position, turned into grid coordinates, to find out what
            // was double-clicked.
            Infragistics.Win.UIElement elemUI = grdData.DisplayLayout.UIElement.ElementFromPoint(grdData.PointToClient(Cursor.Position));
            if (elemUI == null)
            {
                return;
            }

            // Ignores double-clicks that are not inside a data row, such as clicks on a column
            // header or an empty area.
            if (elemUI.GetAncestor(typeof(Infragistics.Win.UltraWinGrid.RowUIElement)) == null)
            {
                return;
            }

            if (SelectedInstitutionUnit == null)
            {
                welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(LocalizeKey("msgSelInstUnit", "Select department from the list first, please."), LocalizeKey("lblProblemNotification", "Problem"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.DemandFormDisplay(TelsaVio.Client.Win.Base.Services.GuiRequestor.FormTypes.InstitutionUnitDetailFRM, new Object[] { SelectedInstitutionUnit });
        }
        #endregion
    }
}
