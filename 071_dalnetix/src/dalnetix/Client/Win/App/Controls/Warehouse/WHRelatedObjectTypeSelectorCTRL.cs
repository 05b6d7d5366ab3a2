/*
 * Offers four buttons, one for each kind of transfer target, stacked vertically and resized to
 * fill the control whenever it is resized. A click on an enabled button raises
 * OnTypeSelectedMessageHandler carrying the matching WHRelatedObjectType. The four Enabled
 * properties pass straight through to the buttons, and a disabled button raises no Click, so a
 * kind that is switched off never produces an event.
 */
using System;
using System.ComponentModel;
using TelsaVio.Client.Win.Base.Services;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    /// <summary>
    /// Lets the user choose what kind of target a warehouse transfer goes to: a person, an
    /// institution, another warehouse or an activity. Each kind has one button; the owner enables
    /// the kinds the module settings allow, and a click raises OnTypeSelectedMessageHandler.
    /// </summary>
    public partial class WHRelatedObjectTypeSelectorCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Byte-backed kind of target. NotSpecified is the zero value, and none of the four click
        /// handlers raises it.
        /// </summary>
        public enum WHRelatedObjectType : byte
        {
            NotSpecified = 0,
            Person = 1,
            Institution = 2,
            Warehouse = 3,
            Activity = 4,
        }

        /// <summary>
        /// Carries the chosen kind; it is set only through the constructor and cannot be changed
        /// afterwards.
        /// </summary>
        public class WHTypeSelectedEventArgs : EventArgs
        {
            public WHRelatedObjectType SelectedType { get; }

            public WHTypeSelectedEventArgs(WHRelatedObjectType pSelectedType)
            {
                SelectedType = pSelectedType;
            }
        }

        public event EventHandler<WHTypeSelectedEventArgs> OnTypeSelectedMessageHandler;

        /// <summary>
        /// These four properties store nothing themselves; the state lives in each button's Enabled
        /// flag.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PersonEnabled { get => cmdPerson.Enabled; set => cmdPerson.Enabled = value; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InstitutionEnabled { get => cmdInstitution.Enabled; set => cmdInstitution.Enabled = value; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool WarehouseEnabled { get => cmdWarehouse.Enabled; set => cmdWarehouse.Enabled = value; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ActivityEnabled { get => cmdActivity.Enabled; set => cmdActivity.Enabled = value; }

        public WHRelatedObjectTypeSelectorCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // In the designer it returns early, so localization, style loading and image lookup
            // happen only at run time.
            if (IsDesignMode) return;
            this.localizeUserControlControls(this);
            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);
            // Images are looked up by file name in a shared image list; the designer centres them
            // horizontally and aligns them to the bottom.
            cmdPerson.Appearance.Image = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("User.png");
            cmdInstitution.Appearance.Image = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("Institution.png");
            cmdWarehouse.Appearance.Image = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("WH.png");
            cmdActivity.Appearance.Image = dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("Activity.png");
        }

        /// <summary>
        /// Protected, so derived controls can raise the same event; with no subscribers the call
        /// does nothing.
        /// </summary>
        protected void OnTypeSelected(WHTypeSelectedEventArgs e)
        {
            OnTypeSelectedMessageHandler?.Invoke(this, e);
        }

        private void WHRelatedObjectTypeSelectorCTRL_Resize(object sender, EventArgs e)
        {
            this.SuspendLayout();
            // Spreads the spare height over five equal gaps around the four buttons, at least 5.
            int top = (this.Height - (4 * cmdPerson.Height)) / 5;
            // At the designer size of 163 pixels with 32-pixel buttons, the gap is (163 - 128) / 5
            // = 7. A control shorter than 153 pixels gets the minimum gap of 5, and the lower
            // buttons are then pushed past the bottom edge, where AutoScroll takes over.
            if (top < 5) top = 5;
            cmdPerson.Top = top;
            cmdInstitution.Top = cmdPerson.Bottom + top;
            cmdWarehouse.Top = cmdInstitution.Bottom + top;
            cmdActivity.Top = cmdWarehouse.Bottom + top;
            // Keeps the left margin equal on both sides; at a width of 171 with Left 7, each
            // button becomes 171 - 14 = 157 wide.
            cmdPerson.Width = this.Width - (2 * cmdPerson.Left);
            cmdInstitution.Width = cmdPerson.Width;
            cmdWarehouse.Width = cmdPerson.Width;
            cmdActivity.Width = cmdPerson.Width;
            this.ResumeLayout();
        }

        private void cmdPerson_Click(object sender, EventArgs e)
        {
            OnTypeSelected(new WHTypeSelectedEventArgs(WHRelatedObjectType.Person));
        }

        private void cmdInstitution_Click(object sender, EventArgs e)
        {
            OnTypeSelected(new WHTypeSelectedEventArgs(WHRelatedObjectType.Institution));
        }

        private void cmdWarehouse_Click(object sender, EventArgs e)
        {
            OnTypeSelected(new WHTypeSelectedEventArgs(WHRelatedObjectType.Warehouse));
        }

        private void cmdActivity_Click(object sender, EventArgs e)
        {
            OnTypeSelected(new WHTypeSelectedEventArgs(WHRelatedObjectType.Activity));
        }
    }
}
