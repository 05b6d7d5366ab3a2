/*
 * Shows a borderless, styled replacement for the standard message box and returns the chosen
 * DialogResult. The public static Show maps the caller's button and image enums onto the shared
 * Dialogs.StyledDialog types, lets StyledDialog.Show display them, and turns a click on the custom
 * button into a call of the caller's handler. ShowInternal instead fills this form's own designer
 * controls, adds UltraButtons to tlpButtons and shows the form modally. It shares okClicked with
 * btnOK_Click and the FormClosing handler, so that closing by the user can be held back until an
 * OK button has been pressed.
 */
using welvolor.Common.Utils;
using dalnetix.Client.Win.SharedStrings.Resources;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win.Misc;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.Base.Forms
{
    /// <summary>
    /// Dialog-Fenster für MessageBox-Ersatz
    /// Verwendung für "parametrierbare" Platzierungsmöglichkeiten
    /// </summary>
    public partial class StyledMessageBoxFRM : AppBaseForm
    {
        #region public enums/structs

        /// <summary>
        /// Button sets a caller can ask for; Show and ShowInternal turn each value into one or two
        /// buttons.
        /// </summary>
        public enum StyledMessageBoxButton
        {
            Ok,
            OkCancel,
            YesNo,
            OkPlusCustom,
            OkRetry
        };

        /// <summary>
        /// Numbering starts at 1 because ShowInternal uses the numeric value as the resource name
        /// of the picture, so Security loads "1" and Locked loads "6"; Show maps 0 or any undefined
        /// value to the Information image.
        /// </summary>
        public enum StyledMessageBoxImage
        {
            Security = 1, // Gelbes - Zahnrad im Zentrum
            Exclamation, // Gelbes Warndreieck mit !
            Ok, // Grünes OK im Kreis
            QuestionMark, // Gelbes ? im Kreis
            Denied, // Rotes X im Kreis
            Locked, // Gelbes Schloss
        };

        #endregion

        #region ctor

        /// <summary>
        /// Private, so instances can only be created inside this class; the designer layout is
        /// built first, then the shared style helper applies its resources to the finished
        /// controls.
        /// </summary>
        private StyledMessageBoxFRM()
        {
            InitializeComponent();

            /// <summary>
            /// Styling
            /// </summary>
            var styleHelper = WinFormStyleHelper.Instance;
            styleHelper.LoadResources(this);
        }

        #endregion

        #region public static methods + members

        /// <summary>
        /// Ersatz-Aufruf für MessageBox
        /// </summary>
        public static DialogResult Show(string pHeader, string pText, StyledMessageBoxButton pButtons, StyledMessageBoxImage pImage, IWin32Window owner = null, bool disableClosing = false, bool checkForIllegalCrossThreadCalls = false, string customButtonLabel = null, EventHandler customButtonEventHandler = null)
        {
            // Locked and Security both map to the Security image; any value not listed, including
            // an undefined cast value, falls back to Information.
            var image = pImage switch
            {
                StyledMessageBoxImage.Security => Dialogs.StyledDialogImage.Security,
                StyledMessageBoxImage.Locked => Dialogs.StyledDialogImage.Security,
                StyledMessageBoxImage.Exclamation => Dialogs.StyledDialogImage.Warning,
                StyledMessageBoxImage.Ok => Dialogs.StyledDialogImage.Success,
                StyledMessageBoxImage.QuestionMark => Dialogs.StyledDialogImage.Question,
                StyledMessageBoxImage.Denied => Dialogs.StyledDialogImage.Error,
                _ => Dialogs.StyledDialogImage.Information,
            };

            // Used alone for Ok and any unknown button value, and as the second button of
            // OkPlusCustom; flagged both IsDefault and IsCancel, so either way the dialog picks
            // it, the answer is OK.
            var okButton = new Dialogs.StyledDialogButton(Strings.cmdOk, DialogResult.OK, IsDefault: true, IsCancel: true);
            // The cancel-flagged option comes first and the default one last. In OkRetry it is OK
            // that carries the cancel flag and Retry that is the default.
            Dialogs.StyledDialogButton[] buttons = pButtons switch
            {
                StyledMessageBoxButton.OkCancel =>
                    [
                        new Dialogs.StyledDialogButton(Strings.cmdCancel, DialogResult.Cancel, IsCancel: true),
                        new Dialogs.StyledDialogButton(Strings.cmdOk, DialogResult.OK, IsDefault: true)
                    ],
                StyledMessageBoxButton.YesNo =>
                    [
                        new Dialogs.StyledDialogButton(Strings.cmdNo, DialogResult.No, IsCancel: true),
                        new Dialogs.StyledDialogButton(Strings.cmdYes, DialogResult.Yes, IsDefault: true)
                    ],
                StyledMessageBoxButton.OkPlusCustom =>
                    [
                        new Dialogs.StyledDialogButton(customButtonLabel, DialogResult.Yes, IsDefault: false),
                        okButton
                    ],
                StyledMessageBoxButton.OkRetry =>
                    [
                        new Dialogs.StyledDialogButton(Strings.cmdOk, DialogResult.OK, IsDefault: false, IsCancel: true),
                        new Dialogs.StyledDialogButton(Strings.dlgRetry, DialogResult.Retry, IsDefault: true)
                    ],
                _ => [okButton],
            };

            var result = Dialogs.StyledDialog.Show(owner, pHeader, pText, image, buttons);

            // For the custom button, Yes serves only as a marker: the caller's handler runs with a
            // null sender and empty args and OK is returned instead, so an OkPlusCustom caller
            // never receives Yes.
            if (pButtons == StyledMessageBoxButton.OkPlusCustom && result == DialogResult.Yes)
            {
                customButtonEventHandler?.Invoke(null, EventArgs.Empty);

                return DialogResult.OK;
            }

            return result;
        }

        /// <summary>
        /// Fills this instance's controls and shows it modally; per-showing state is reset first
        /// because the same instance may be shown more than once.
        /// </summary>
        private DialogResult ShowInternal(string pHeader, string pText, StyledMessageBoxButton pButtons, StyledMessageBoxImage pImage, IWin32Window owner, bool disableClosing, bool checkForIllegalCrossThreadCalls, string customButtonLabel, EventHandler customButtonEventHandler)
        {
            // Cleared so that an OK click from an earlier showing does not let the closing guard
            // pass.
            okClicked = false;

            if (checkForIllegalCrossThreadCalls)
            {
                CheckForIllegalCrossThreadCalls = false;
            }

            // With disableClosing, StyledMessageBoxFRM_FormClosing vetoes user-initiated closing
            // until an OK button has set okClicked.
            if (disableClosing)
            {
                FormClosing += StyledMessageBoxFRM_FormClosing;
            }

            this.Text = pHeader;

            /// <summary>
            /// Kontrollleeren um Buttons, die noch von alten Öffnung der Instanz vorhanden sind zu löschen
            /// </summary>
            this.tlpButtons.Controls.Clear();

            this.lblHeader.Text = pHeader;
            this.lblInfo.Text = pText;

            ComponentResourceManager resources = new(typeof(StyledMessageBoxFRM));
            // The pictures are stored under the numeric enum value as name: Exclamation (2) loads
            // the resource object named "2".
            this.picBox.Image = (Image)resources.GetObject(((int)pImage).ToString());

            // tlpButtons grows by columns (GrowStyle AddColumns in the designer), so each added
            // button takes the next column to the right, in the order added; an undefined value
            // adds no button.
            switch (pButtons)
            {
                case StyledMessageBoxButton.Ok:
                    {
                        UltraButton b = new UltraButton();
                        b.Text = base.LocalizeKey("cmdOk", "OK");
                        b.Size = new Size(150, 35);
                        b.DialogResult = DialogResult.OK;
                        b.StyleSetName = IGStyleSetName;
                        // The single OK button gets an 80-pixel left margin to move it away from
                        // the left edge of the panel.
                        b.Margin = new Padding(80, 3, 3, 3);
                        tlpButtons.Controls.Add(b);
                        // Only OK buttons are wired to btnOK_Click; that flag is what lets the
                        // closing guard allow the close.
                        b.Click += btnOK_Click;
                    }
                    break;
                case StyledMessageBoxButton.OkCancel:
                    {
                        UltraButton b = new UltraButton();
                        b.Text = base.LocalizeKey("cmdOk", "OK");
                        b.Size = new Size(150, 35);
                        b.StyleSetName = IGStyleSetName;
                        b.DialogResult = DialogResult.OK;
                        b.Dock = DockStyle.Top;
                        tlpButtons.Controls.Add(b);
                        b.Click += this.btnOK_Click;

                        UltraButton b1 = new UltraButton();
                        b1.Text = base.LocalizeKey("cmdCancel", "Cancel");
                        b1.Size = new Size(150, 35);
                        b1.StyleSetName = IGStyleSetName;
                        b1.DialogResult = DialogResult.Cancel;
                        b1.Dock = DockStyle.Top;
                        tlpButtons.Controls.Add(b1);
                    }
                    break;
                case StyledMessageBoxButton.YesNo:
                    {
                        UltraButton b = new UltraButton();
                        b.Text = base.LocalizeKey("cmdYes", "Yes");
                        b.Size = new Size(150, 35);
                        b.StyleSetName = IGStyleSetName;
                        b.DialogResult = DialogResult.Yes;
                        b.Dock = DockStyle.Top;
                        tlpButtons.Controls.Add(b);

                        UltraButton b1 = new UltraButton();
                        b1.Text = base.LocalizeKey("cmdNo", "No");
                        b1.Size = new Size(150, 35);
                        b1.StyleSetName = IGStyleSetName;
                        b1.DialogResult = DialogResult.No;
                        b1.Dock = DockStyle.Top;
                        tlpButtons.Controls.Add(b1);
                    }
                    break;
                case StyledMessageBoxButton.OkPlusCustom:
                    {
                        UltraButton b = new UltraButton();
                        b.Text = base.LocalizeKey("cmdOk", "OK");
                        b.Size = new Size(150, 35);
                        b.StyleSetName = IGStyleSetName;
                        b.DialogResult = DialogResult.OK;
                        b.Dock = DockStyle.Top;
                        tlpButtons.Controls.Add(b);
                        b.Click += btnOK_Click;

                        UltraButton b1 = new UltraButton();
                        // The custom button is sized to its caller-supplied label and also returns
                        // OK, so the dialog result cannot tell it apart from OK; the caller's
                        // handler runs on its Click, and it does not set okClicked.
                        b1.Text = customButtonLabel;
                        b1.AutoSize = true;
                        b1.StyleSetName = IGStyleSetName;
                        b1.DialogResult = DialogResult.OK;
                        b1.Dock = DockStyle.Top;
                        tlpButtons.Controls.Add(b1);
                        b1.Click += customButtonEventHandler;
                    }
                    break;
                case StyledMessageBoxButton.OkRetry:
                    {
                        UltraButton b = new UltraButton();
                        b.Text = base.LocalizeKey("cmdOk", "OK");
                        b.Size = new Size(150, 35);
                        b.StyleSetName = IGStyleSetName;
                        b.DialogResult = DialogResult.OK;
                        b.Dock = DockStyle.Top;
                        tlpButtons.Controls.Add(b);
                        b.Click += btnOK_Click;

                        UltraButton b1 = new UltraButton();
                        b1.Text = base.LocalizeKey("cmdRetry", "Retry");
                        b1.Size = new Size(150, 35);
                        b1.StyleSetName = IGStyleSetName;
                        b1.DialogResult = DialogResult.Retry;
                        b1.Dock = DockStyle.Top;
                        tlpButtons.Controls.Add(b1);
                    }
                    break;
            }
            // Centred on the screen even when an owner is passed.
            this.StartPosition = FormStartPosition.CenterScreen;

            return this.ShowDialog(owner);
        }

        #endregion

        #region private event-handling

        /// <summary>
        /// Records that an OK button was pressed so the closing guard lets the form close.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            okClicked = true;
        }

        /// <summary>
        /// Cancels only closes the user starts, such as Alt+F4, while no OK button has been
        /// clicked; closes for any other reason pass.
        /// </summary>
        private void StyledMessageBoxFRM_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            e.Cancel = e.CloseReason == CloseReason.UserClosing && !okClicked;
        }

        #endregion

        #region private members

        /// <summary>
        /// Set by btnOK_Click, read by the closing guard and reset by ShowInternal for each
        /// showing.
        /// </summary>
        private bool okClicked = false;

        #endregion
    }
}
