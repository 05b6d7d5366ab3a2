/*
 * Hosts a docked web-view control that shows a signing page for one recipient. Callers pass a
 * dictionary with "Url" and an optional "Recipient" to InitializeForm, await InitializeWebView,
 * and then call RefreshData to set the caption and navigate. When the control raises its event,
 * the form closes, with DialogResult OK only for the "signed" status. The closed handler sets
 * ClosedAutoResetEvent so a waiting thread can continue.
 */
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Client.Win.Base.Services;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using DialogResult = System.Windows.Forms.DialogResult;
using FormClosedEventArgs = System.Windows.Forms.FormClosedEventArgs;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace welvolor.dalnetix.Client.Win.App.Forms.Base
{
    public class DigisignWebView2FRM : AppBaseForm
    {
        private IContainer components;
        private DigisignWebView2CTRL digisignWebView2ctrl1;
        private AutoResetEvent _closedAutoResetEvent = new AutoResetEvent(false);
        public DigisignWebView2FRM()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            if (IsDesignMode)
                return;
            localizeFormControls(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Url { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Recipient { get; set; }

        /// <summary>
        /// Set once per closing; as an AutoResetEvent it releases one waiter and then resets
        /// itself.
        /// </summary>
        public AutoResetEvent ClosedAutoResetEvent { get { return _closedAutoResetEvent; } }

        public override void InitializeForm(params object[] parameters)
        {
            foreach (var parameter in parameters)
            {
                if (parameter is System.Collections.Generic.Dictionary<string, object> values)
                {
                    // A dictionary without a "Url" key throws KeyNotFoundException here, while a
                    // missing or null "Recipient" yields null. Later dictionaries in the
                    // parameters overwrite values from earlier ones.
                    Url = values["Url"].ToString();
                    Recipient = values.TryGetValue("Recipient", out var recipientObj) && recipientObj != null ? recipientObj.ToString() : null;
                }
            }
        }

        /// <summary>
        /// Schedules initialization of the Web Browser. This should be the last call before
        /// Show().
        /// </summary>
        public async Task InitializeWebView()
        {
            await digisignWebView2ctrl1.InitializeWebBrowser().ConfigureAwait(true);
        }

        public void RefreshData()
        {
            this.Text = string.Format(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.DigisignWebView2FRM_caption, Recipient);
            // new Uri throws if Url is null or not an absolute URI, so InitializeForm must have
            // set it before this call.
            digisignWebView2ctrl1.NavigateToUri(new Uri(Url));
        }

        private void digisignWebView2ctrl1_OnDigisignEventHandler(object sender, DigisignWebView2CTRL.DigisignEventArgs e)
        {
            // Any other status still closes the form but does not set DialogResult here.
            if (e.Status == "signed")
            {
                this.DialogResult = DialogResult.OK;
            }
            Close();
        }

        private void DigisignWebView2FRM_FormClosed(object sender, FormClosedEventArgs e)
        {
            _closedAutoResetEvent.Set();
        }

        /// <summary>
        /// Windows Form Designer generated code
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            digisignWebView2ctrl1 = new DigisignWebView2CTRL();
            SuspendLayout();
            // 
            // digisignWebView2ctrl1
            // 
            digisignWebView2ctrl1.AutoSize = true;
            digisignWebView2ctrl1.Dock = System.Windows.Forms.DockStyle.Fill;
            digisignWebView2ctrl1.IGStyleSetName = "";
            digisignWebView2ctrl1.Location = new Point(0, 0);
            digisignWebView2ctrl1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            digisignWebView2ctrl1.Name = "digisignWebView2ctrl1";
            digisignWebView2ctrl1.Size = new Size(953, 612);
            digisignWebView2ctrl1.TabIndex = 0;
            digisignWebView2ctrl1.Uri = null;
            digisignWebView2ctrl1.OnDigisignEventHandler += digisignWebView2ctrl1_OnDigisignEventHandler;
            // 
            // DigisignWebView2FRM
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new Size(953, 612);
            Controls.Add(digisignWebView2ctrl1);
            Name = "DigisignWebView2FRM";
            Text = @"Digisign signing page for...";
            FormClosed += DigisignWebView2FRM_FormClosed;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
