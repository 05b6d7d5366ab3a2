/*
 * Shows an address record as a vertical stack of labels: the formatted address at the top, then
 * one icon-and-value row for each contact field that has a value. Assigning Address runs
 * RefreshData. It disposes the rows from the previous address, reloads the record, then adds rows
 * through the dispLoad methods, which share a running top coordinate passed by ref. Finally it
 * sizes the control to fit the rows. The dynamic rows are tracked in _customFields so they can be
 * removed later. Email and location rows are link labels whose clicks go to the shell, and
 * clicking the address opens a map URL from the configured provider.
 */
using Dalnetix.Common.Service.Contract.Maps;
using Dalnetix.Common.Service.Maps;
using Dalnetix.Core;
using dalnetix.Client.Presentation.Details;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using Infragistics.Win.FormattedLinkLabel;
using LinkClickedEventArgs = Infragistics.Win.FormattedLinkLabel.LinkClickedEventArgs;
using NetTopologySuite.Geometries;
using Point = System.Drawing.Point;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.App.Controls
{
    /// <summary>
    /// User control that lays out its contact rows in code at runtime rather than in the designer.
    /// </summary>
    public class ContactInfoViewCTRL : AppBaseUserControl
    {
        private Infragistics.Win.Misc.UltraLabel lblAddress;
        private Container components = null;

        /// <summary>
        /// Backing field for Address; it stays null until the first non-null assignment, because
        /// the setter ignores null.
        /// </summary>
        private AddressBO _addressBO;

        /// <summary>
        /// Set current address
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AddressBO Address
        {
            get { return _addressBO; }
            set
            {
                // Assigning null is ignored, so the previous address and its rows stay on screen.
                if (value != null)
                {
                    _addressBO = value;
                    RefreshData();
                }
            }
        }

        /// <summary>
        /// Passed as the first argument to the map provider's GetUrl when the address label is
        /// clicked; InitializeComponent also assigns it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Every icon and value label added by the dispLoad methods is recorded here so RefreshData
        /// and Clear can remove and dispose it.
        /// </summary>
        private List<Control> _customFields = new List<Control>();

        /// <summary>
        /// The designer setup must run first, because InitializeComponents and the row builders use
        /// lblAddress.
        /// </summary>
        public ContactInfoViewCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>
        /// Dispose items added
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds the whole view from _addressBO; the old rows are disposed before new ones are
        /// added, so rows never accumulate.
        /// </summary>
        private void RefreshData()
        {
            if (_addressBO != null)
            {
                //clear all
                foreach (Control ctrl in _customFields)
                {
                    Controls.Remove(ctrl);
                    ctrl.Dispose();
                }
                _customFields = new List<Control>();
                // The record is loaded before Values is read below.
                _addressBO.ensureLoaded();

                lblAddress.Text = _addressBO.getFormattedAddress();
                // Sets the height to 14 px per text line, counting both CRLF and LF breaks; for
                // example "A\r\nB\nC" splits into 3 parts, giving 42 px.
                lblAddress.Height = lblAddress.Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).Length * 14;
                // Rows start 3 px below the address label, and each dispLoad call moves topCoord
                // down by 15 px.
                int topCoord = lblAddress.Bottom + 3;

                // Item numbers 1 to 9 are fixed per field, so a row's name and TabIndex stay the
                // same even when earlier fields are skipped.
                if (_addressBO.Values.Location != null)
                {
                    dispLoad_Location(1, _addressBO.Values.Location, ref topCoord);
                }
                // The phone, fax and email values must be non-null, since Equals is called on
                // them; only empty strings are skipped.
                if (!_addressBO.Values.PhoneWork1.Equals(""))
                    dispLoad_Phone(2, _addressBO.Values.PhoneWork1, ref topCoord, ContactLocationType.Work);
                if (!_addressBO.Values.PhoneWork2.Equals(""))
                    dispLoad_Phone(3, _addressBO.Values.PhoneWork2, ref topCoord, ContactLocationType.Work);
                if (!_addressBO.Values.PhoneWork3.Equals(""))
                    dispLoad_Phone(4, _addressBO.Values.PhoneWork3, ref topCoord, ContactLocationType.Work);
                if (!_addressBO.Values.PhoneHome.Equals(""))
                    dispLoad_Phone(5, _addressBO.Values.PhoneHome, ref topCoord, ContactLocationType.Home);
                if (!_addressBO.Values.PhoneCell.Equals(""))
                    dispLoad_Cell(6, _addressBO.Values.PhoneCell, ref topCoord, ContactLocationType.Work);
                if (!_addressBO.Values.FaxWork.Equals(""))
                    dispLoad_Fax(7, _addressBO.Values.FaxWork, ref topCoord, ContactLocationType.Work);
                if (!_addressBO.Values.EmailWork.Equals(""))
                    dispLoad_Email(8, _addressBO.Values.EmailWork, ref topCoord, ContactLocationType.Work);
                if (!_addressBO.Values.EmailHome.Equals(""))
                    dispLoad_Email(9, _addressBO.Values.EmailHome, ref topCoord, ContactLocationType.Home);

                // After the last row, topCoord marks its bottom, so the control is exactly tall
                // enough to hold every row that was added.
                Height = topCoord;
            }
        }

        /// <summary>
        /// Removes and disposes the current rows and blanks the address text; Height is left
        /// unchanged.
        /// </summary>
        public void Clear()
        {
            lblAddress.Text = null;

            foreach (Control ctrl in _customFields)
            {
                Controls.Remove(ctrl);
                ctrl.Dispose();
            }
        }

        /// <summary>
        /// Adds one row: a 20×15 icon label at x 0 and an auto-sized value label at x 25. Both go
        /// into Controls and _customFields, then the shared top coordinate advances by 15 px.
        /// </summary>
        private void dispLoad_Phone(int pItmNo, string pValue, ref int pTopCoord, ContactLocationType pType)
        {
            var lblIco = new Infragistics.Win.Misc.UltraLabel();
            Controls.Add(lblIco);
            _customFields.Add(lblIco);
            lblIco.Location = new Point(0, pTopCoord);
            // The icon is a single character drawn in a symbol font, so Text and Font have to be
            // changed together.
            lblIco.Font = new Font("Wingdings", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lblIco.UseAppStyling = false;
            lblIco.Name = "lblItemIco" + pItmNo.ToString();
            lblIco.Size = new Size(20, 15);
            lblIco.Text = "(";
            lblIco.StyleSetName = lblAddress.StyleSetName;

            var lblAttr = new Infragistics.Win.Misc.UltraLabel();
            Controls.Add(lblAttr);
            _customFields.Add(lblAttr);
            // The value label sits 1 px lower than the icon.
            lblAttr.Location = new Point(25, pTopCoord + 1);
            lblAttr.Name = "lblItm" + pItmNo.ToString();
            lblAttr.AutoSize = true;
            lblAttr.TabIndex = pItmNo;
            lblAttr.Text = pValue;

            pTopCoord = pTopCoord + 15;
            lblAttr.StyleSetName = lblAddress.StyleSetName;
        }

        /// <summary>
        /// Same layout as dispLoad_Phone; only the icon font differs.
        /// </summary>
        private void dispLoad_Cell(int pItmNo, string pValue, ref int pTopCoord, ContactLocationType pType)
        {
            var lblIco = new Infragistics.Win.Misc.UltraLabel();
            Controls.Add(lblIco);
            _customFields.Add(lblIco);
            lblIco.Location = new Point(0, pTopCoord);
            lblIco.Font = new Font("Wingdings 2", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblIco.UseAppStyling = false;
            lblIco.Name = "lblItemIco" + pItmNo.ToString();
            lblIco.Size = new Size(20, 15);
            lblIco.Text = "(";
            lblIco.StyleSetName = lblAddress.StyleSetName;

            var lblAttr = new Infragistics.Win.Misc.UltraLabel();
            _customFields.Add(lblAttr);
            Controls.Add(lblAttr);
            lblAttr.Location = new Point(25, pTopCoord + 1);
            lblAttr.Name = "lblItm" + pItmNo.ToString();
            lblAttr.AutoSize = true;
            lblAttr.TabIndex = pItmNo;
            lblAttr.Text = pValue;

            pTopCoord = pTopCoord + 15;
            lblAttr.StyleSetName = lblAddress.StyleSetName;
        }

        /// <summary>
        /// Same layout as dispLoad_Phone, with a different icon font and character.
        /// </summary>
        private void dispLoad_Fax(int pItmNo, string pValue, ref int pTopCoord, ContactLocationType pType)
        {
            var lblIco = new Infragistics.Win.Misc.UltraLabel();
            Controls.Add(lblIco);
            _customFields.Add(lblIco);
            lblIco.Location = new Point(0, pTopCoord);
            lblIco.Font = new Font("Wingdings 2", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(2)));
            lblIco.UseAppStyling = false;
            lblIco.Name = "lblItemIco" + pItmNo.ToString();
            lblIco.Size = new Size(20, 15);
            lblIco.Text = "7";
            lblIco.StyleSetName = lblAddress.StyleSetName;

            var lblAttr = new Infragistics.Win.Misc.UltraLabel();
            Controls.Add(lblAttr);
            _customFields.Add(lblAttr);
            lblAttr.Location = new Point(25, pTopCoord + 1);
            lblAttr.Name = "lblItm" + pItmNo.ToString();
            lblAttr.AutoSize = true;
            lblAttr.TabIndex = pItmNo;
            lblAttr.Text = pValue;

            pTopCoord = pTopCoord + 15;
            lblAttr.StyleSetName = lblAddress.StyleSetName;
        }

        /// <summary>
        /// Like dispLoad_Phone, but the value is a formatted link label whose click is handled by
        /// ctrl_LinkClicked.
        /// </summary>
        private void dispLoad_Email(int pItmNo, string pValue, ref int pTopCoord, ContactLocationType pType)
        {
            var lblIco = new Infragistics.Win.Misc.UltraLabel();
            Controls.Add(lblIco);
            _customFields.Add(lblIco);
            lblIco.Location = new Point(0, pTopCoord);
            lblIco.Font = new Font("Wingdings", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(2)));
            lblIco.UseAppStyling = false;
            lblIco.Name = "lblItemIco" + pItmNo.ToString();
            lblIco.Size = new Size(20, 15);
            lblIco.Text = "*";
            lblIco.StyleSetName = lblAddress.StyleSetName;

            var lblAttr = new UltraFormattedLinkLabel();
            Controls.Add(lblAttr);
            _customFields.Add(lblAttr);
            lblAttr.Location = new Point(25, pTopCoord);
            lblAttr.Name = "lblItm" + pItmNo.ToString();
            lblAttr.AutoSize = true;
            lblAttr.TabIndex = pItmNo;
            // The address is used as the link's title, its href and its visible text.
            lblAttr.Value = "<a title=\"" + pValue + "\" href=\"" + pValue + "\">" + pValue + "</a>";
            lblAttr.LinkClicked += ctrl_LinkClicked;

            pTopCoord = pTopCoord + 15;
            lblAttr.StyleSetName = lblAddress.StyleSetName;
        }
        /// <summary>
        /// Adds a link row for a point geometry. The label shows "(Y,X)" and links to a map search
        /// whose query is Y then X.
        /// </summary>
        private void dispLoad_Location(int pItmNo, Geometry pValue, ref int pTopCoord)
        {
            var lblIco = new Infragistics.Win.Misc.UltraLabel();
            Controls.Add(lblIco);
            _customFields.Add(lblIco);
            lblIco.Location = new Point(0, pTopCoord);
            lblIco.Font = new Font("Webdings", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(2)));
            lblIco.UseAppStyling = false;
            lblIco.Name = "lblItemIco" + pItmNo.ToString();
            lblIco.Size = new Size(20, 15);
            lblIco.Text = "þ";
            lblIco.StyleSetName = lblAddress.StyleSetName;

            var lblAttr = new UltraFormattedLinkLabel();
            Controls.Add(lblAttr);
            _customFields.Add(lblAttr);
            lblAttr.Location = new Point(25, pTopCoord);
            lblAttr.Name = "lblItm" + pItmNo.ToString();
            lblAttr.AutoSize = true;
            lblAttr.TabIndex = pItmNo;

            // The invariant culture always uses a dot for decimals, so the comma between the two
            // numbers is unambiguous. For example, Y 50.5 and X 14.25 give "50.5,14.25".
            string tValue = pValue.Coordinate.Y.ToString(CultureInfo.InvariantCulture) + "," +
                            pValue.Coordinate.X.ToString(CultureInfo.InvariantCulture);

            // The whole "&query=…" fragment is escaped, so that example becomes
            // "%26query%3D50.5%2C14.25". ctrl_LocationClicked later turns the ampersand and equals
            // sign back.
            string locationValue = Uri.EscapeDataString("&query=" + tValue);

            lblAttr.Value = $"<a href=\"https://www.google.com/maps/search/?api=1{locationValue}\">" + $"({pValue.Coordinate.Y.ToString(CultureInfo.InvariantCulture)},{pValue.Coordinate.X.ToString(CultureInfo.InvariantCulture)})" + "</a>";
            lblAttr.LinkClicked += ctrl_LocationClicked;

            pTopCoord = pTopCoord + 15;
            lblAttr.StyleSetName = lblAddress.StyleSetName;
        }

        /// <summary>
        /// Sets OpenLink to false so the label does not open the link itself, then opens a mailto:
        /// for the clicked text, which is the email address.
        /// </summary>
        private void ctrl_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            if (e.LinkText != null)
            {
                e.OpenLink = false;
                ShellHelper.OpenFile("mailto:" + e.LinkText);
            }
        }

        /// <summary>
        /// Undoes the escaping of the ampersand and equals sign in the href before opening it. In
        /// the example above, the URL ends in "&amp;query=50.5%2C14.25", and the comma stays
        /// escaped.
        /// </summary>
        private void ctrl_LocationClicked(object sender, LinkClickedEventArgs e)
        {
            if (e.LinkRef != null)
            {

                e.OpenLink = false;

                // Replace "%26" with "&" and "%3D" with "="
                ShellHelper.OpenFile(e.LinkRef
                    .Replace("%26", "&")
                    .Replace("%3D", "="));
            }
        }

        /// <summary>
        /// Address label clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void LblAddressOnClick(object sender, EventArgs e)
        {
            // Nothing to map when the label is empty.
            if (string.IsNullOrEmpty(lblAddress.Text))
            {
                return;
            }

            IMapProvider mapProvider;

            // The application module setting picks the provider by exact name; any other value
            // leaves mapProvider null, and the click does nothing.
            switch (AppSession.Instance.GetModuleSetting<welvolor.dalnetix.Core.Values.ModuleSettings.ApplicationModuleSetting>().AddressMapProvider)
            {
                case "Google":
                    mapProvider = new GoogleMapsProvider();
                    break;
                case "Bing":
                    mapProvider = new BingMapsProvider();
                    break;
                case "MapyCz":
                    mapProvider = new MapyCzMapsProvider();
                    break;
                default:
                    mapProvider = null;
                    break;
            }
            if (mapProvider == null)
            {
                return;
            }
            // The provider receives a DTO built from the loaded values, and a null or empty URL
            // opens nothing.
            var addressDto = DtoHelper.CreateDto(_addressBO.Values);
            string url = await mapProvider.GetUrl(Name, addressDto);
            if (!string.IsNullOrEmpty(url))
            {
                ShellHelper.OpenFile(url);
            }
        }

        /// <summary>
        /// Designer layout: lblAddress is docked to the top, and the control scrolls when the rows
        /// exceed its size.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAddress = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // lblAddress
            // 
            this.lblAddress.Dock = DockStyle.Top;
            this.lblAddress.Location = new Point(0, 0);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new Size(244, 17);
            this.lblAddress.TabIndex = 25;
            this.lblAddress.Text = "[Address]";
            this.lblAddress.Click += new EventHandler(this.LblAddressOnClick);
            // 
            // ContactInfoViewCTRL
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.lblAddress);
            this.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ContactInfoViewCTRL";
            this.Size = new Size(244, 144);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runtime-only setup, skipped in the designer. It localizes the child controls and makes
        /// the background transparent.
        /// </summary>
        private void InitializeComponents()
        {
            if (IsDesignMode)
            {
                return;
            }
            localizeUserControlControls(this);
            // WinForms accepts a transparent BackColor only after this style is enabled, so this
            // line must come before the next.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// Home or Work tag passed to the dispLoad methods for each phone, fax or email row.
        /// </summary>
        private enum ContactLocationType : byte
        {
            Home = 0,
            Work = 1
        }
    }
}
