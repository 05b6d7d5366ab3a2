/*
 * Shows one message's content either in an embedded WebView2 browser, when the content contains an
 * XHTML html tag, or otherwise in a formatted link label. SetMessage stores the message and awaits
 * refreshData. refreshData enables and shows one of the two views and disables and hides the
 * other, so the Enabled flags record which view is in use. GetPlainText relies on those flags to
 * decide where to read from, and double-clicks on the label are re-raised as TextDoubleClicked.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dalnetix.Core.Dto;
using Dalnetix.Social.Service.Contract.Dto;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win.FormattedLinkLabel;
using welvolor.dalnetix.Client.Win.Base.Controls;

namespace TelsaVio.Client.Win.App.Controls.HPMessages
{
    public class HPMessageDetailCTRL : AppBaseUserControl
    {
        #region Designer Members definition
        private System.ComponentModel.IContainer components;
        private UltraFormattedLinkLabel ultraFormattedLinkLabelHPmessage;
        private WebView2CTRL webView2Ctrl;
        private Panel plHtml;
        #endregion

        #region Data Members
        private MessageDto _hpMessage;
        #endregion

        #region Change Events
        public event EventHandler TextDoubleClicked;
        #endregion Change Events

        #region Proprties 
        public MessageDto hpMessage => _hpMessage;
        #endregion

        #region Actopms / Functions 
        public async Task<string> GetPlainText()
        {
            // Before any message is set the label is still enabled by default, so its empty text
            // is returned.
            if (ultraFormattedLinkLabelHPmessage.Enabled)
            {
                return ultraFormattedLinkLabelHPmessage.Text;
            }
            else if (webView2Ctrl.Enabled)
            {
                // Returns the page's outer HTML as markup, not stripped text.
                return await webView2Ctrl.GetOuterHTML();
            }
            // Reached only when both views are disabled.
            return null;
        }
        public async Task SetMessage(MessageDto hpMessage)
        {
            _hpMessage = hpMessage;
            await refreshData();
        }
        #endregion

        #region Constructors
        public HPMessageDetailCTRL()
        {
            InitializeComponent();
            // The browser stays hidden until an HTML message arrives, so the label is shown by
            // default.
            webView2Ctrl.Visible = false;
        }
        #endregion

        #region Clean Up
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        public Size GetContentSize()
        {
            // The preferred size of the panel that holds both views.
            return plHtml.PreferredSize;
        }

        #region Data Setup
        public async Task refreshData()
        {
            if (_hpMessage == null)
            {
                return;
            }
            // A null Content falls to the label branch through ?? false.
            if (_hpMessage.Content?.Contains("<html xmlns=\"http://www.w3.org/1999/xhtml\">") ?? false)
            {
                webView2Ctrl.Enabled = true;
                webView2Ctrl.Visible = true;
                ultraFormattedLinkLabelHPmessage.Enabled = false;
                ultraFormattedLinkLabelHPmessage.Visible = false;
                // Clears the previous message's text from the now hidden label.
                ultraFormattedLinkLabelHPmessage.Value = $"<div style=\"font-family: {"Arial"}; font-size: {"12pt"};\"><p>{string.Empty}</p></div>";
                // Removes every "&edsp;" occurrence, and a null Content becomes an empty page.
                var html = _hpMessage.Content?.Replace("&edsp;", "") ?? "";
                await webView2Ctrl.NavigateToString(html);
            }
            else
            {
                webView2Ctrl.Enabled = false;
                webView2Ctrl.Visible = false;
                ultraFormattedLinkLabelHPmessage.Enabled = true;
                ultraFormattedLinkLabelHPmessage.Visible = true;
                // Content without the XHTML tag is handed to the label as it is.
                ultraFormattedLinkLabelHPmessage.Value = _hpMessage.Content;
            }
        }
        #endregion

        #region Inner UI EventHandlers
        private void UltraFormattedLinkLabelHPmessageOnDoubleClick(object sender, EventArgs e)
        {
            // A new EventArgs is raised with this control as the sender.
            TextDoubleClicked?.Invoke(this, new EventArgs());
        }
        #endregion

        #region Designer generated code
        private void InitializeComponent()
        {
            ultraFormattedLinkLabelHPmessage = new UltraFormattedLinkLabel();
            plHtml = new Panel();
            webView2Ctrl = new WebView2CTRL();
            plHtml.SuspendLayout();
            SuspendLayout();
            // 
            // webView2Ctrl
            // 
            webView2Ctrl.Dock = DockStyle.Fill;
            webView2Ctrl.IGStyleSetName = "";
            webView2Ctrl.Location = new Point(0, 0);
            webView2Ctrl.Name = "mapViewer";
            webView2Ctrl.Size = new Size(1180, 350);
            webView2Ctrl.TabIndex = 0;
            // 
            // ultraFormattedLinkLabelHPmessage
            // 
            ultraFormattedLinkLabelHPmessage.Dock = DockStyle.Fill;
            ultraFormattedLinkLabelHPmessage.Location = new Point(0, 0);
            ultraFormattedLinkLabelHPmessage.Name = "ultraFormattedLinkLabelHPmessage";
            ultraFormattedLinkLabelHPmessage.ScrollBarDisplayStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarDisplayStyle.Never;
            ultraFormattedLinkLabelHPmessage.Size = new Size(432, 265);
            ultraFormattedLinkLabelHPmessage.TabIndex = 1;
            ultraFormattedLinkLabelHPmessage.TabStop = true;
            ultraFormattedLinkLabelHPmessage.Value = "";
            ultraFormattedLinkLabelHPmessage.DoubleClick += UltraFormattedLinkLabelHPmessageOnDoubleClick;
            // 
            // plHtml
            // 
            plHtml.Controls.Add(ultraFormattedLinkLabelHPmessage);
            plHtml.Controls.Add(webView2Ctrl);
            plHtml.Dock = DockStyle.Fill;
            plHtml.Location = new Point(93, 94);
            plHtml.Name = "plHtml";
            plHtml.Size = new Size(500, 238);
            plHtml.TabIndex = 2;
            // 
            // HPMessageDetailCTRL
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(plHtml);
            Name = "HPMessageDetailCTRL";
            Size = new Size(432, 265);
            plHtml.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }

}
