/*
 * Activity editor that adds no fields of its own to the shared timing and notes layout. On save it
 * runs the base validation and copy. Then, if the activity has no owner or is owned by the
 * session's data-owner user, it makes that user the owner and referenced object and resets the
 * targets. Entering the control moves focus to the planned note.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Client.Win.App.Controls.Activity
{
    public partial class ActivityOtherCTRL : ActivityTypeBaseCTRL
    {
        public ActivityOtherCTRL() : base()
        {
            InitializeComponent();
            initializeComponents();
        }




        /// <summary>
        /// The base property returns null and ignores sets; this override makes _activity readable
        /// and writable.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        public override ActivityBO Activity
        {
            get { return _activity; }
            set { _activity = value; }
        }


        private void initializeComponents()
        {
            if (IsDesignMode)
                return;

            localizeUserControlControls(this);
            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);

            // Skipped in design mode, like the localization above.
            this.ActivityTiming.Focus();
        }


        public override bool updateToActivity()
        {
            if (!base.updateToActivity())
                return false;


            // Handle Owner - on main module Owner is by default the actual user
            if (this._activity.Values.Owner == null || _activity.Values.Owner.Id == AppSession.Instance.DataOwnerUser.Values.Id) {
                // This also covers an owner who is already the session user, so the referenced
                // object and targets are reassigned on every save in that case.
                _activity.Values.Owner = AppSession.Instance.DataOwnerUser.Values;
                // on main module if not otherwise chosen Owner is person by default!
                _activity.Values.ReferencedObject = _activity.Values.Owner;
                _activity.ResetTargets();
            }


            return true;
        }

        private void ActivityOtherCTRL_Enter(object sender, EventArgs e)
        {
            // Sets ActiveControl as well as calling Focus, so each entry into the control lands on
            // the planned note.
            this.ActiveControl = this.txtPlannedNote;
            this.txtPlannedNote.Focus();
        }
    }
}
