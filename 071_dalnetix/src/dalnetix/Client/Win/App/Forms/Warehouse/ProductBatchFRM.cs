/*
 * Edits one product batch in a two-column grid of captions and editors, with OK and Cancel
 * buttons. InitializeForm chooses the batch and fills the editors from it. cmdOK_Click copies the
 * editors back into that batch, checks it, saves it as the current user and closes with
 * DialogResult.OK. Both methods share _batch, so the save writes to whichever batch InitializeForm
 * chose last.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.Warehouse;

namespace dalnetix.Client.Win.App.Forms.Warehouse
{
    /// <summary>
    /// Creates a product batch (no parameter) or edits the one passed to InitializeForm; saves it when
    /// it is unique for its product (same batch, SAP number, expiration and checkpoint date).
    /// </summary>
    public class ProductBatchFRM : AppBaseForm
    {
        private readonly TableLayoutPanel tblEdit;
        private readonly ComboBox cboProduct;
        private readonly TextBox txtBatch;
        private readonly TextBox txtSAPNumber;
        private readonly DateTimePicker dtpExpiration;
        private readonly DateTimePicker dtpCheckpoint;
        private readonly NumericUpDown numPrice;
        private readonly Button cmdOK;
        private readonly Button cmdCancel;
        /// <summary>
        /// Starts as a new empty batch, so cmdOK_Click has values to write into even if
        /// InitializeForm is never called.
        /// </summary>
        private ProductBatchBO _batch = new ProductBatchBO(new ProductBatchVO());

        public ProductBatchFRM()
        {
            tblEdit = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            cboProduct = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
            txtBatch = new TextBox { Width = 260 };
            txtSAPNumber = new TextBox { Width = 260 };
            // With the check box shown, an unchecked picker stands for no date: SetDate and
            // cmdOK_Click map unchecked to null and back.
            dtpExpiration = new DateTimePicker { ShowCheckBox = true, Checked = false };
            dtpCheckpoint = new DateTimePicker { ShowCheckBox = true, Checked = false };
            numPrice = new NumericUpDown { DecimalPlaces = 2, Maximum = decimal.MaxValue, Width = 120 };
            // TableLayoutPanel has two columns, so each AddRow call fills one row: caption on the
            // left, editor on the right. The order of these calls is the order of the rows.
            AddRow("Product", cboProduct);
            AddRow("Batch", txtBatch);
            AddRow("SAP number", txtSAPNumber);
            AddRow("Expiration date", dtpExpiration);
            AddRow("Checkpoint date", dtpCheckpoint);
            AddRow("Price", numPrice);

            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // Cancel closes the form through its DialogResult. OK has none, so the form stays open
            // until cmdOK_Click sets OK after a save.
            cmdCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cmdOK = new Button { Text = "OK" };
            cmdOK.Click += cmdOK_Click;
            pnlButtons.Controls.Add(cmdCancel);
            pnlButtons.Controls.Add(cmdOK);
            Controls.Add(tblEdit);
            Controls.Add(pnlButtons);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Product batch";
            Width = 440;
            Height = 300;
        }

        /// <summary>A ProductBatchVO among the parameters is edited; without one a new batch is created.</summary>
        public override void InitializeForm(params object[] parameters)
        {
            base.InitializeForm(parameters);
            // Parameters that are not a ProductBatchVO are skipped and only the first batch is
            // used. Null or no parameters leave batch null, which starts a new batch.
            var batch = parameters?.OfType<ProductBatchVO>().FirstOrDefault();
            _batch = new ProductBatchBO(batch ?? new ProductBatchVO());
            if (batch != null)
            {
                // Only a passed batch is loaded. A new one is filled from the empty VO.
                _batch.ensureLoaded();
            }
            FillControls();
        }

        private void AddRow(string caption, Control editor)
        {
            tblEdit.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            tblEdit.Controls.Add(editor);
        }

        private void FillControls()
        {
            var values = _batch.Values;
            cboProduct.DataSource = ProductBO.ListActive();
            if (values.Product != null)
            {
                // The cast relies on the list that ListActive returned at 307. The product is
                // matched by Id, not by reference; if no active product has that Id, nothing is
                // selected.
                cboProduct.SelectedItem = ((System.Collections.Generic.List<ProductVO>)cboProduct.DataSource)
                    .FirstOrDefault(p => p.Id == values.Product.Id);
            }
            // The product of a stored batch stays fixed.
            cboProduct.Enabled = values.Product == null;
            txtBatch.Text = values.Batch;
            txtSAPNumber.Text = values.SAPNumber;
            SetDate(dtpExpiration, values.ExpirationDate);
            SetDate(dtpCheckpoint, values.CheckpointDate);
            numPrice.Value = values.Price;
        }

        private static void SetDate(DateTimePicker picker, DateTime? value)
        {
            // When value is null the picker is only unchecked and keeps whatever date it showed
            // before.
            picker.Checked = value.HasValue;
            if (value.HasValue)
            {
                picker.Value = value.Value;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                var values = _batch.Values;
                // ??= keeps the batch's existing product, so the combo choice counts only for a
                // new batch, matching the combo being disabled otherwise.
                values.Product ??= cboProduct.SelectedItem as ProductVO;
                if (values.Product == null)
                {
                    MessageBox.Show(this, "Select a product.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                values.Batch = txtBatch.Text;
                values.SAPNumber = txtSAPNumber.Text;
                // .Date drops the picker's time of day, so the stored dates carry no time part.
                values.ExpirationDate = dtpExpiration.Checked ? dtpExpiration.Value.Date : null;
                values.CheckpointDate = dtpCheckpoint.Checked ? dtpCheckpoint.Value.Date : null;
                values.Price = numPrice.Value;

                // Runs after all editor values are copied, so the check sees the edited batch.
                if (!_batch.IsUnique())
                {
                    MessageBox.Show(this, "The product already has a batch with these values.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Saved only after the uniqueness check passes. Setting DialogResult then tells
                // the caller the batch was stored.
                _batch.Save(AppSession.Instance.CurrentUser.Values);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Any failure while copying, checking or saving is shown to the user, and the form
                // stays open for another try.
                AppSession.showErrorMessage(ex);
            }
        }
    }
}
