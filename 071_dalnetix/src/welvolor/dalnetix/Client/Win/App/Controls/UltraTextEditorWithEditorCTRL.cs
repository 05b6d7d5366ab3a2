/*
 * Pairs a multiline text box with an edit button. The button opens an external editor of the
 * CtrlDisplayType given to the constructor. The editor gets the text, Value, enabled state and an
 * optional title in a dictionary, plus a fresh token. A DialogListener subscribed to
 * GuiRequestor's completion event keeps the result that carries that token. Afterwards the click
 * handler copies the returned "Text" and "Value" back into the control. Control characters typed
 * or pasted into the text box are replaced with spaces before TextChanged is raised.
 */
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win.Misc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using dalnetix.Client.Win.SharedResources;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public partial class UltraTextEditorWithEditorCTRL : AppBaseUserControl
    {
        public override string Text { get { return txtPicker.Text; } set { txtPicker.Text = value; } }

        /// <summary>
        /// Hidden from designer serialization and only held here. The external editor receives it
        /// under "Value" and may replace it.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new object Value { get; set; }

        public GuiRequestor.CtrlDisplayTypes CtrlDisplayType { get; private set; }

        public UltraTextEditorWithEditorCTRL(GuiRequestor.CtrlDisplayTypes ctrlDisplayTypes)
        {
            // Set before InitializeComponent, so it is in place before the designer wires any
            // handlers.
            this.CtrlDisplayType = ctrlDisplayTypes;
            this.InitializeComponent();
            this.InitializeComponents();

        }

        /// <summary>
        /// Etichet akona pored kontrole
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.Control LabelControl { get; set; }

        private void InitializeComponents()
        {
            if (this.IsDesignMode)
                return;

            // TextEditor
            this.btnDetail.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Edit.png");
            this.ttManager.SetUltraToolTip(this.btnDetail, new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(this.LocalizeKey("tbMain_Edit", "Edit..."), Infragistics.Win.ToolTipImage.Info, "", Infragistics.Win.DefaultableBoolean.True));
            // The button starts disabled, and only SetEnabled turns it on.
            this.btnDetail.Enabled = false;

            _textEditorDL.EventExtHandler = TextEditor_DialogCompletedExt;
        }

        GuiRequestor.DialogListener _textEditorDL = new GuiRequestor.DialogListener();
        /// <summary>
        /// Completions with another token, or with no token, belong to other dialogs and are
        /// skipped. A matching completion stores its result and unsubscribes, so the handler
        /// handles one dialog at a time.
        /// </summary>
        private void TextEditor_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            if (e == null)
                return;
            if (e.Token == null)
                return;
            if (!e.Token.Equals(_textEditorDL.Token))
                return;

            _textEditorDL.Parameters = e.Parameters;
            _textEditorDL.DialogResult = e.DialogResult;
            GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _textEditorDL.EventExtHandler;
        }

        private void btnDetail_Click(object sender, EventArgs e)
        {
            // A new token and a reset to None keep an OK result from an earlier dialog from being
            // applied again.
            _textEditorDL.NewToken();
            _textEditorDL.DialogResult = DialogResult.None;
            GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _textEditorDL.EventExtHandler;

            Dictionary<string, object> d = new Dictionary<string, object>() { { "dlgtoken", _textEditorDL.Token }, { "Text", this.txtPicker.Text }, { "enabled", this.txtPicker.Enabled }, { "Value", this.Value } };
            if (this.LabelControl != null)
            {
                d.Add("title", this.LabelControl.Text);
            }
            GuiRequestor.Instance.DemandCtrlDisplay(this.CtrlDisplayType, new Object[] { d });

            // The result is read right after DemandCtrlDisplay returns. Only a completion event
            // raised before that return is seen here; otherwise DialogResult stays None and
            // nothing changes.
            if (_textEditorDL.DialogResult == DialogResult.OK)
            {
                // The editor is expected to return its output dictionary as the first parameter. A
                // missing "Text" or "Value" key leaves that part unchanged.
                Dictionary<string, object> editorOut = (Dictionary<string, object>)_textEditorDL.Parameters[0];
                if (editorOut != null)
                {
                    object o;
                    if (editorOut.TryGetValue("Text", out o))
                    {
                        this.txtPicker.Text = o as string;
                    }
                    if (editorOut.TryGetValue("Value", out o))
                    {
                        this.Value = o;
                    }
                }
            }
        }

        public void SetEnabled(bool pEnableEditor)
        {
            this.txtPicker.Enabled = pEnableEditor;
            // The currency picker's text box is made read-only on any call to this method.
            if (this.CtrlDisplayType == GuiRequestor.CtrlDisplayTypes.CCurrPicker)
            {
                this.txtPicker.ReadOnly = true;
            }
            // The button is enabled whatever the argument is. The editor receives the text box's
            // enabled state under "enabled" instead.
            this.btnDetail.Enabled = true;
        }

        private void txtPicker_TextChanged(object sender, EventArgs e)
        {
            // Any control character except line breaks becomes a space. Setting Text raises this
            // handler again, so events are raised only once the text is clean.
            string newText = ControlCharsRegex().Replace(txtPicker.Text, " ");
            // The designer wires this handler to both ValueChanged and TextChanged, so it can run
            // more than once for one change. For example, "a\t\tb" becomes "a b", because a run of
            // control characters becomes a single space.
            if (newText != txtPicker.Text)
            {
                txtPicker.Text = newText;
                return;
            }
            // The button's tooltip shows the full text, which may be cut off in the small box.
            this.ttManager.GetUltraToolTip(this.btnDetail).ToolTipText = this.txtPicker.Text;
            TextChanged?.Invoke(sender, e);
        }
        public event EventHandler TextChanged;

        public event EventHandler Validated;
        private void txtPicker_Validated(object sender, EventArgs e)
        {
            if (this.Validated != null)
            {
                this.Validated(sender, e);
            }
        }

        public bool GetEnabled()
        {
            return this.txtPicker.Enabled;
        }

        /// <summary>
        /// Matches runs of characters in Unicode category C (control, format, private-use,
        /// unassigned), leaving out CR and LF.
        /// </summary>
        [GeneratedRegex("[^\\P{C}\\r\\n]+")]
        private static partial Regex ControlCharsRegex();
    }
}
