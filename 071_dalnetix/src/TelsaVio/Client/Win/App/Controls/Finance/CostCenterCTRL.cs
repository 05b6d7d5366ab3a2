/*
 * Lets the user pick any number of cost centers from a checked list in a dialog and shows the
 * chosen names, one per line, in a read-only text box. The selection map is built on the first
 * browse from CostCenterSL.Instance.List, keyed by each cost center's Id, with every entry
 * unchecked. Browse copies the map into the dialog's list and, on OK, writes the check states back
 * through each row's Tag and redraws the text box. Clear unchecks every entry and redraws, and
 * SelectedCostCenter reads the checked entries out of the same map.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using TelsaVio.Client.Win.Base.Forms;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values.Finance;

namespace TelsaVio.Client.Win.App.Controls.Finance
{
    public class CostCenterCTRL : System.Windows.Forms.UserControl
    {
        #region Designer Members definition
        private Infragistics.Win.Misc.UltraGroupBox grpCostCenter;
        private Infragistics.Win.Misc.UltraButton cmdClear;
        private Infragistics.Win.Misc.UltraButton cmdBrowse;
        private System.ComponentModel.Container components;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtCostCenter;
        #endregion
        #region Data members definition
        /// <summary>
        /// Keyed by cost center Id with CostCenterSelection values; it stays null until the first
        /// browse, so every reader checks for null first.
        /// </summary>
        ListDictionary _costCenterSelection;
        #endregion


        #region Construstor / Destructor
        public CostCenterCTRL()
        {
            InitializeComponent();
            // Replaces the designer's group box caption.
            grpCostCenter.Text = "Cost Center";
        }
        #endregion
        #region Clean-up code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Designer generated code
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CostCenterCTRL));
            grpCostCenter = new Infragistics.Win.Misc.UltraGroupBox();
            cmdClear = new Infragistics.Win.Misc.UltraButton();
            cmdBrowse = new Infragistics.Win.Misc.UltraButton();
            txtCostCenter = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)grpCostCenter).BeginInit();
            grpCostCenter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtCostCenter).BeginInit();
            SuspendLayout();
            // 
            // grpCostCenter
            // 
            grpCostCenter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpCostCenter.Controls.Add(cmdClear);
            grpCostCenter.Controls.Add(cmdBrowse);
            grpCostCenter.Controls.Add(txtCostCenter);
            grpCostCenter.Location = new System.Drawing.Point(0, 0);
            grpCostCenter.Name = "grpCostCenter";
            grpCostCenter.Size = new System.Drawing.Size(201, 65);
            grpCostCenter.TabIndex = 0;
            grpCostCenter.Text = "Contract Cost Center";
            // 
            // cmdClear
            // 
            cmdClear.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            appearance1.Image = resources.GetObject("appearance1.Image");
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            cmdClear.Appearance = appearance1;
            cmdClear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdClear.Location = new System.Drawing.Point(175, 38);
            cmdClear.Name = "cmdClear";
            cmdClear.Size = new System.Drawing.Size(22, 22);
            cmdClear.TabIndex = 3;
            cmdClear.Click += cmdClear_Click;
            // 
            // cmdBrowse
            // 
            cmdBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdBrowse.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cmdBrowse.Location = new System.Drawing.Point(175, 15);
            cmdBrowse.Name = "cmdBrowse";
            cmdBrowse.Size = new System.Drawing.Size(22, 22);
            cmdBrowse.TabIndex = 2;
            cmdBrowse.Text = "»";
            cmdBrowse.Click += cmdBrowse_Click;
            // 
            // txtCostCenter
            // 
            txtCostCenter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtCostCenter.CausesValidation = false;
            txtCostCenter.Location = new System.Drawing.Point(7, 16);
            txtCostCenter.Multiline = true;
            txtCostCenter.Name = "txtCostCenter";
            txtCostCenter.ReadOnly = true;
            txtCostCenter.Size = new System.Drawing.Size(167, 44);
            txtCostCenter.TabIndex = 1;
            txtCostCenter.TabStop = false;
            // 
            // CostCenterCTRL
            // 
            Controls.Add(grpCostCenter);
            Name = "CostCenterCTRL";
            Size = new System.Drawing.Size(201, 65);
            ((System.ComponentModel.ISupportInitialize)grpCostCenter).EndInit();
            grpCostCenter.ResumeLayout(false);
            grpCostCenter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)txtCostCenter).EndInit();
            ResumeLayout(false);
        }
        #endregion

        #region Properties
        [System.ComponentModel.Browsable(false)]
        public ArrayList SelectedCostCenter
        {
            get
            {
                // A new list is built on each read and is empty when nothing has been loaded or
                // nothing is checked.
                ArrayList costCenters = new ArrayList();

                if (_costCenterSelection != null)
                {
                    foreach (DictionaryEntry selection in _costCenterSelection)
                    {
                        if (((CostCenterSelection) selection.Value).Selected)
                            costCenters.Add(((CostCenterSelection) selection.Value).CostCenterVo);
                    }
                }
                return costCenters;
            }
        }
        #endregion

        #region Private methods
        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            // Loads only once, so later browses reuse the same map and earlier check states carry
            // over.
            if (_costCenterSelection == null)
                LoadCostCenterSelection();

            ContractSelectorFRM frm = new ContractSelectorFRM("Cost Center", "Code");
            System.Windows.Forms.ListView list = frm.MainList;

            foreach (DictionaryEntry selection in _costCenterSelection)
            {
                // The first cell is an empty string, and the display name and No fill the next two
                // cells, matching the "Cost Center" and "Code" headings passed to the dialog.
                System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(
                    new string[] {
                        "",
                        ((CostCenterSelection) selection.Value).CostCenterVo.DisplayName,
                        ((CostCenterSelection) selection.Value).CostCenterVo.No
                    });
                // The Id in Tag is the map key that the OK branch uses to find this entry again.
                item.Tag = ((CostCenterSelection) selection.Value).CostCenterVo.Id;
                item.Checked = ((CostCenterSelection) selection.Value).Selected;

                list.Items.Add(item);
            }
            // On cancel the map is left as it was and the rows' check changes are dropped.
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Each row's Tag is a key in the map because the rows were built from it.
                for (int i = 0; i < list.Items.Count; i++)
                {
                    ((CostCenterSelection) _costCenterSelection[list.Items[i].Tag]).Selected = list.Items[i].Checked;
                }
                ViewSelected();
            }
        }
        private void LoadCostCenterSelection()
        {
            _costCenterSelection = new ListDictionary();

            foreach (CostCenterVO vo in CostCenterSL.Instance.List)
            {
                CostCenterSelection sel = new CostCenterSelection(vo, false);
                // ListDictionary.Add throws on a duplicate key, so two cost centers with the same
                // Id would make loading fail.
                _costCenterSelection.Add(vo.Id, sel);
            }
        }
        private void ViewSelected()
        {
            int lines = 0;
            // Rebuilds the text from scratch and appends one line per checked entry, each ending
            // in a newline.
            txtCostCenter.Clear();
            foreach (DictionaryEntry selection in _costCenterSelection)
            {
                if (((CostCenterSelection) selection.Value).Selected)
                {
                    txtCostCenter.AppendText(((CostCenterSelection)selection.Value).CostCenterVo.DisplayName + Environment.NewLine);
                    lines++;
                }
            }
            txtCostCenter.Scrollbars = System.Windows.Forms.ScrollBars.None;
            // Allows one line more than the entry count. For example, with a font height of 13 and
            // 3 entries, 13 * 4 = 52 exceeds the designer height of 44, so the vertical scrollbar
            // is shown.
            if (txtCostCenter.Font.Height * (lines + 1) > txtCostCenter.Height)
                txtCostCenter.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
        }
        private void cmdClear_Click(object sender, EventArgs e)
        {
            Reset();
        }
        #endregion
        #region Public methods
        public void Reset()
        {
            // With no map loaded nothing can be checked, so the text box is left untouched.
            if (_costCenterSelection == null)
                return;

            foreach (DictionaryEntry selection in _costCenterSelection)
            {
                ((CostCenterSelection) selection.Value).Selected = false;
            }
            ViewSelected();
        }
        #endregion

        #region Utils
        /// <summary>
        /// A mutable pair whose Selected flag is changed in place through the map.
        /// </summary>
        private class CostCenterSelection
        {
            internal CostCenterVO CostCenterVo;
            internal bool Selected;

            internal CostCenterSelection(CostCenterVO pCostCenterVo, bool pSelected)
            {
                CostCenterVo = pCostCenterVo;
                Selected = pSelected;
            }
        }
        #endregion
    }
}
