/*
 * Shows the rows of a DataSet in a grid so the user can confirm or cancel an export. Assigning the
 * dSet property stores the set and calls fillContracts, which binds the grid, hides detail
 * columns, localizes four headers and shows the first table's row count. The Export and Cancel
 * buttons only set DialogResult and close the form, so any exporting is left to whoever opened it.
 */
using System;
using System.Windows.Forms;
using welvolor.Common.Utils;
using Infragistics.Win.UltraWinGrid;

namespace TelsaVio.Client.Win.App.Forms {
    public partial class ExportedContractsFRM : Form {
        
        /// <summary>
        /// Runs from the constructor after InitializeComponent, so the style helper sees every
        /// control already created.
        /// </summary>
        private void InitializeComponents() {

            // aplikuje styl formu a jeho prvku (barvy, fonty....)
            WinFormStyleHelper.Instance.LoadResources(this);
        }
        
        private void ApplyGridConfig() {
        }
        
        /// <summary>
        /// Called on each assignment of dSet, so every new set rebinds the grid and reapplies the
        /// hidden columns and captions; it relies on _dSet being set and its first table having
        /// every column named below.
        /// </summary>
        public void fillContracts() {

            // DataSource
            grdData.DataSource = _dSet;

            ApplyGridConfig();

            // Skrysti nepotrebne sloupce
            UltraGridBand band = grdData.DisplayLayout.Bands[0];
            band.Columns["NameCode"].Hidden = true;
            band.Columns["Address"].Hidden = true;
            band.Columns["City"].Hidden = true;
            band.Columns["ZIP"].Hidden = true;
            band.Columns["PIN"].Hidden = true;
            band.Columns["CID"].Hidden = true;
            band.Columns["AccntNo"].Hidden = true;
            band.Columns["SpecSymb"].Hidden = true;
            band.Columns["BankCode"].Hidden = true;
            band.Columns["Type"].Hidden = true;
            band.Columns["Amount1"].Hidden = true;
            band.Columns["Amount2"].Hidden = true;
            band.Columns["Amount3"].Hidden = true;
            band.Columns["CostCenter1"].Hidden = true;
            band.Columns["CostCenter2"].Hidden = true;
            band.Columns["CostCenter3"].Hidden = true;
            band.Columns["Total"].Hidden = true;
            band.Columns["Date"].Hidden = true;
            band.Columns["Paid"].Hidden = true;

            // nastaveni caption
            band.Columns["FirstName"].Header.Caption = Seltevan.Common.Utils.LocalizationHelper.Instance.getResString(this, "dcFirstName", band.Columns["FirstName"].Header.Caption);
            // Each header gets its resource key, with the header's current caption passed as the
            // third argument.
            band.Columns["LastName"].Header.Caption = Seltevan.Common.Utils.LocalizationHelper.Instance.getResString(this, "dcLastName", band.Columns["LastName"].Header.Caption);
            band.Columns["ContractNo"].Header.Caption = Seltevan.Common.Utils.LocalizationHelper.Instance.getResString(this, "dcContractNo", band.Columns["ContractNo"].Header.Caption);
            band.Columns["Owner"].Header.Caption = Seltevan.Common.Utils.LocalizationHelper.Instance.getResString(this, "dcOwner", band.Columns["Owner"].Header.Caption);
            // aktualizace
            lblNumber.Text = _dSet.Tables[0].Rows.Count.ToString();
        }
        
        #region EventHandlers

        /// <summary>
        /// DialogResult OK is the only confirmation this form gives; a caller using ShowDialog
        /// reads it after the form closes.
        /// </summary>
        private void cmdExport_Click(object sender, System.EventArgs e) {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Wired to the Cancel button, returning Cancel so the caller can tell the two outcomes
        /// apart.
        /// </summary>
        private void cmdCancel_Click(object sender, System.EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion

    }
}
