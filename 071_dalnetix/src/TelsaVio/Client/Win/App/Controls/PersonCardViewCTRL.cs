/*
 * Builds a person card entirely in code: the constructor creates a remove icon and four labels at
 * fixed positions, then, outside design mode only, localizes them and loads the delete image.
 * Assigning Person calls refreshData, which loads the person and fills the labels from its values
 * and its workplace. The remove icon's click wraps whichever person is assigned at that moment in
 * the event arguments.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using TelsaVio.Core.Objects;
using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Controls
{
    /// <summary>
    /// A card showing a person's name, type, workplace institution and its address, the person
    /// counterpart of <see cref="InstitutionCardViewCTRL"/>. The optional remove icon raises
    /// OnRemoveRequestedMessageHandler.
    /// </summary>
    public class PersonCardViewCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Readonly, so these controls are created once in the constructor and never replaced.
        /// </summary>
        private readonly PictureBox picRemove;
        internal readonly Label lblPersonName;
        internal readonly Label lblPersonType;
        internal readonly Label lblWorkplace;
        internal readonly Label lblContactInfo;
        /// <summary>
        /// Starts as a fresh object, so Person is not null until null is assigned.
        /// </summary>
        private PersonBO _personBO = new PersonBO();

        public PersonCardViewCTRL()
        {
            picRemove = new PictureBox
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Location = new Point(172, 4),
                Name = "picRemove",
                Size = new Size(19, 18),
                SizeMode = PictureBoxSizeMode.StretchImage,
                TabStop = false
            };
            // The lambda reads Person when the click happens, so a later reassignment is what the
            // handler receives.
            picRemove.Click += (s, e) => OnRemoveRequested(new RemoveRequestedEventArgs(Person));
            // Tops of 4, 24, 45 and 65 stack the lines about 20 px apart, all at x = 6.
            lblPersonName = NewLabel("lblPersonName", 4, new Font("Verdana", 9.75F, FontStyle.Bold), "[Person Name]");
            lblPersonName.ForeColor = Color.DarkOrange;
            lblPersonType = NewLabel("lblPersonType", 24, new Font("Verdana", 9.75F, FontStyle.Regular), "[Person Type]");
            lblWorkplace = NewLabel("lblWorkplace", 45, new Font("Verdana", 8.25F, FontStyle.Regular), "[Workplace]");
            lblContactInfo = NewLabel("lblContactInfo", 65, new Font("Verdana", 8.25F, FontStyle.Regular), "[ContactInfo]");
            Controls.AddRange(new Control[] { picRemove, lblPersonName, lblPersonType, lblWorkplace, lblContactInfo });
            Cursor = Cursors.Hand;
            Name = "PersonCardViewCTRL";
            Size = new Size(195, 84);

            // The controls are created before this return, so the designer still shows the
            // placeholder texts.
            if (IsDesignMode) return;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            localizeUserControlControls(this);
            // The image comes from the shared image list, so it is loaded only at run time.
            picRemove.Image = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("Delete.png");
        }

        /// <summary>
        /// Every label is auto-sized, transparent and left-aligned at x = 6; only the top, font and
        /// text differ.
        /// </summary>
        private static Label NewLabel(string name, int top, Font font, string text) => new Label
        {
            AutoSize = true,
            BackColor = Color.Transparent,
            Font = font,
            Location = new Point(6, top),
            Name = name,
            Text = text
        };

        /// <summary>Assigning the person refreshes the labels right away.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PersonBO Person
        {
            get { return _personBO; }
            set
            {
                _personBO = value;
                refreshData();
            }
        }

        /// <summary>
        /// Stores nothing of its own and just mirrors the icon's Visible flag.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowRemoveButton
        {
            get { return picRemove.Visible; }
            set { picRemove.Visible = value; }
        }

        public void refreshData()
        {
            // A null or new person leaves the labels as they are.
            if (_personBO == null || _personBO.Values.IsNew)
                return;

            // Loaded before Type and Workplace are read below.
            _personBO.ensureLoaded(true);
            lblPersonName.Text = _personBO.Values.PrintName;
            lblPersonType.Text = _personBO.Values.Type?.TypeName ?? "";
            // A missing workplace, institution or address yields empty text rather than an
            // exception.
            var workplace = _personBO.Workplace?.Values;
            lblWorkplace.Text = workplace?.Institution?.PrintName ?? "";
            var address = workplace?.Address;
            // Empty parts are dropped at both levels. For example, line "Main 1", zip "11000" and
            // no city gives "Main 1, 11000"; all parts empty gives "".
            lblContactInfo.Text = address == null
                ? ""
                : string.Join(", ", new[] { address.AddressLine1, string.Join(" ", new[] { address.Zip, address.City }.Where(s => !string.IsNullOrEmpty(s))) }
                    .Where(s => !string.IsNullOrEmpty(s)));
        }

        public event RemoveRequestedEventHandler OnRemoveRequestedMessageHandler;

        protected void OnRemoveRequested(RemoveRequestedEventArgs e)
        {
            OnRemoveRequestedMessageHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Person is a public field set only by the constructor.
        /// </summary>
        public class RemoveRequestedEventArgs : EventArgs
        {
            public PersonBO Person;

            public RemoveRequestedEventArgs(PersonBO pPerson)
            {
                Person = pPerson;
            }
        }

        public delegate void RemoveRequestedEventHandler(object sender, RemoveRequestedEventArgs e);
    }
}
