/*
 * Builds, in code, a two-column table of labelled text editors for five contact fields, one field
 * per row. Each string property reads and writes its editor's text, and setting null clears the
 * field. Every editor's ValueChanged goes through one handler that forwards to
 * OnContactInfoChanged with the editor as sender, unless SuspendChangeNotification is set. Callers
 * set that flag while loading values so that their own changes are not reported as edits.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// Edits the contact part of an address (work phones, cell phone, fax and e-mail) beside an
    /// <see cref="AddressEditCTRL"/>; every change of a field is reported by <see cref="OnContactInfoChanged"/>.
    /// </summary>
    public class ContactInformationEditCTRL : AppBaseUserControl
    {
        private readonly TableLayoutPanel tlpMain;
        private readonly UltraTextEditor txtPhoneWork1;
        private readonly UltraTextEditor txtPhoneWork2;
        private readonly UltraTextEditor txtPhoneCell;
        private readonly UltraTextEditor txtFaxWork;
        private readonly UltraTextEditor txtEmailWork;

        public event EventHandler OnContactInfoChanged;

        public ContactInformationEditCTRL()
        {
            // The first column fits the widest label; the second takes the rest of the width for
            // the editors.
            tlpMain = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.AutoSize));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100F));
            // The order of these calls sets the row order: the first work phone is row 0 and the
            // e-mail is row 4.
            txtPhoneWork1 = AddField("lblPhoneWork1", "Phone 1");
            txtPhoneWork2 = AddField("lblPhoneWork2", "Phone 2");
            txtPhoneCell = AddField("lblPhoneCell", "Cell phone");
            txtFaxWork = AddField("lblFaxWork", "Fax");
            txtEmailWork = AddField("lblEmailWork", "E-mail");
            // The table is added after all rows are filled.
            Controls.Add(tlpMain);
        }

        /// <summary>While true, changes made in code are not reported.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SuspendChangeNotification { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PhoneWork1 { get => txtPhoneWork1.Text; set => SetText(txtPhoneWork1, value); }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PhoneWork2 { get => txtPhoneWork2.Text; set => SetText(txtPhoneWork2, value); }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PhoneCell { get => txtPhoneCell.Text; set => SetText(txtPhoneCell, value); }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FaxWork { get => txtFaxWork.Text; set => SetText(txtFaxWork, value); }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string EmailWork { get => txtEmailWork.Text; set => SetText(txtEmailWork, value); }

        /// <summary>
        /// Marks the required fields with the given style set: the first work phone always, the e-mail only
        /// when the module setting requires it.
        /// </summary>
        public void SetRedStyle(string pStyleSetName, bool emailRequired)
        {
            txtPhoneWork1.StyleSetName = pStyleSetName;
            // Calling again with emailRequired false does not clear a style set earlier on the
            // e-mail editor.
            if (emailRequired)
            {
                txtEmailWork.StyleSetName = pStyleSetName;
            }
        }

        private UltraTextEditor AddField(string labelKey, string labelDefault)
        {
            // The label text is looked up by key in the shared strings, with the given text as the
            // default.
            var label = new UltraLabel
            {
                Text = SharedStringsHelper.Text(labelKey, labelDefault),
                AutoSize = true,
                Anchor = AnchorStyles.Left
            };
            var editor = new UltraTextEditor { Dock = DockStyle.Fill };
            // Every editor shares this handler, so each text change, typed or set in code, passes
            // the suspension check.
            editor.ValueChanged += ContactInfoChangeRequested;
            // The post-increment returns the old count as this field's row index: the first call
            // gets row 0 and the count becomes 1.
            var row = tlpMain.RowCount++;
            // Adding one AutoSize style per row keeps the row styles aligned with the rows.
            tlpMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tlpMain.Controls.Add(label, 0, row);
            tlpMain.Controls.Add(editor, 1, row);
            return editor;
        }

        private static void SetText(UltraTextEditor editor, string value)
        {
            editor.Text = value ?? string.Empty;
        }

        private void ContactInfoChangeRequested(object sender, EventArgs e)
        {
            // Changes are dropped here rather than queued, so nothing is raised when the flag is
            // cleared again.
            if (SuspendChangeNotification)
            {
                return;
            }
            OnContactInfoChanged?.Invoke(sender, e);
        }
    }
}
