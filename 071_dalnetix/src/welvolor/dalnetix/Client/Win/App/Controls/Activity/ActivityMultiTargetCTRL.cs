/*
 * Adds a multi-selection list of persons and institutions to the shared timing and notes editor,
 * so one activity can have several targets. updateFromActivity fills the selector from the
 * activity's targets. If they are not loaded yet it fetches them, and if none exist it derives one
 * from the referenced object. updateToActivity runs the base validation and copy, then
 * updateTarget merges the selector's list back into the activity's targets. Both directions read
 * _activity through the Activity property, so it must be assigned before either is called.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinSchedule;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Client.Win.App.Controls.Activity
{
    public partial class ActivityMultiTargetCTRL : ActivityTypeBaseCTRL
    {
        public ActivityMultiTargetCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            if (IsDesignMode)
                return;

            localizeUserControlControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);
        }




        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override ActivityBO Activity {
            // The base property returns null and drops assignments; this override exposes
            // _activity, the field the update methods read.
            get { return _activity; }
            set { _activity = value; }
        }

        /// <summary>
        /// Update GUI controls with relevant information from active instance of 'Activity'.
        /// </summary>
        public override void updateFromActivity()
        {
            base.updateFromActivity();

            List<BaseVO> targets = new List<BaseVO>();
            // Null means targets were never loaded. An empty list counts as loaded, and then the
            // referenced object may supply a single target below.
            if (Activity.Values.Targets == null)
                Activity.Values.Targets = ActivityTargetBO.GetTargetForActivity(Activity.Values);
            if (Activity.Values.ReferencedObject != null && Activity.Values.Targets.Count == 0) {
                ActivityTargetVO _target = Activity.CreateActivityTargetFromReferencedObject();
                if (_target != null)
                    Activity.Values.Targets.Add(_target);
            }
            foreach (ActivityTargetVO _act in Activity.Values.Targets) {
                // A target is shown as its person unless the person is missing or new; in that
                // case its institution is shown instead.
                targets.Add(_act.Person == null || _act.Person.IsNew ? _act.Institution : (BaseVO)_act.Person);
            }
            this.persInstMultiSelectorCTRL1.TargetList = targets;
        }

        /// <summary>
        /// Update GUI controls information into active instance in 'Activity'.
        /// </summary>
        public override bool updateToActivity()
        {
            // When the base checks fail (closed day, bad date order, missing percentage), the
            // targets are left untouched.
            if (!base.updateToActivity())
                return false;

            updateTarget();
            return true;
        }



        /// <summary>
        /// Compares by id in two passes. First it appends a target for each selected person or
        /// institution not already present, then it flags with "D" each existing target absent from
        /// the selector. Flagged targets stay in the list. Example: existing {A, B} and selected
        /// {B, C} gives A flagged "D", B unchanged and C appended.
        /// </summary>
        public void updateTarget()
        {
            foreach (var added in persInstMultiSelectorCTRL1.TargetList) {
                if (Activity.Values.Targets.Exists(p => p.TargetId == added.Id))
                    continue;
                // Add activity target
                ActivityTargetVO target = new ActivityTargetVO();
                target.Activity = Activity.Values;
                // Entries that are neither a PersonVO nor an InstitutionVO are skipped without
                // adding anything.
                if (added is PersonVO)
                    target.Person = added as PersonVO;
                else if (added is InstitutionVO)
                    target.Institution = added as InstitutionVO;
                else
                    continue;

                Activity.Values.Targets.Add(target);
            }

            foreach (ActivityTargetVO tar in Activity.Values.Targets) {
                if (persInstMultiSelectorCTRL1.TargetList.Exists(p => p.Id == tar.TargetId))
                    continue;
                tar.Flag = "D";
            }

            // Runs after both passes, so it sees the final target list.
            Activity.ResetReferencedObject();
        }
    }
}
