using System;
using System.ComponentModel;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// A web address field: while editing is enabled it is a text box; otherwise it is a link that
    /// opens the address with the associated program.
    /// </summary>
    public class LinkLabelWithEditorCTRL : AppBaseUserControl
    {
        private readonly TextBox txtUrl;
        private readonly LinkLabel lnkUrl;

        public LinkLabelWithEditorCTRL()
        {
            txtUrl = new TextBox { Dock = DockStyle.Fill, Name = "txtUrl" };
            lnkUrl = new LinkLabel { Dock = DockStyle.Fill, Name = "lnkUrl", AutoEllipsis = true, Visible = false };
            txtUrl.TextChanged += txtUrl_TextChanged;
            lnkUrl.LinkClicked += lnkUrl_LinkClicked;
            Controls.Add(lnkUrl);
            Controls.Add(txtUrl);
            Height = txtUrl.PreferredHeight;
        }

        /// <summary>Caption shown beside the control.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control LabelControl { get; set; }

        /// <summary>The address; kept by the text box and shown by the link.</summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return txtUrl.Text; }
            set { txtUrl.Text = value ?? ""; }
        }

        /// <summary>Raised when the address changes.</summary>
        public new event EventHandler TextChanged;

        /// <summary>Shows the text box when editing is enabled, otherwise the link.</summary>
        public void SetEnabled(bool pEnableEditor)
        {
            txtUrl.Visible = pEnableEditor;
            lnkUrl.Visible = !pEnableEditor;
            lnkUrl.Enabled = !string.IsNullOrWhiteSpace(txtUrl.Text);
        }

        /// <summary>True while the address can be edited.</summary>
        public bool GetEnabled()
        {
            return txtUrl.Visible;
        }

        private void txtUrl_TextChanged(object sender, EventArgs e)
        {
            lnkUrl.Text = txtUrl.Text;
            lnkUrl.Enabled = !string.IsNullOrWhiteSpace(txtUrl.Text);
            TextChanged?.Invoke(this, e);
        }

        private void lnkUrl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string url = txtUrl.Text.Trim();
            if (url.Length == 0)
            {
                return;
            }
            // An address without a scheme is opened as a web address.
            if (!url.Contains("://") && !url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                url = "http://" + url;
            }
            try
            {
                ShellHelper.OpenFile(url);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
    }
}
