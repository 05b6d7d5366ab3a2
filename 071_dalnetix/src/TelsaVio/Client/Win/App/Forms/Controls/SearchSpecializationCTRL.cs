/*
 * Shows the non-hidden specializations as a checked list, plus two check editors for searching a
 * person's second and third specializations. The list is filled once, on first use, by
 * EnsureLoaded; that first use may be OnLoad, a property, or Reset. When code changes the checks,
 * SetChecked raises the _updating counter so ItemCheck does nothing, then calls
 * FireSpecializationSet once. When the user clicks, ItemCheck posts FireSpecializationSet to run
 * after the state has changed. FireSpecializationSet compares the result with _isEmpty, so
 * SpecializationSet is raised only when the list moves between none checked and some checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using dalnetix.Client.Win.SharedResources;

namespace TelsaVio.Client.Win.App.Forms.Controls
{
    /// <summary>
    /// Specialization criterion of the person search: the checked specializations (none checked
    /// restricts nothing) and whether the second and third specializations of a person are
    /// searched as well.
    /// </summary>
    public partial class SearchSpecializationCTRL : AppBaseUserControl
    {
        public delegate void SpecializationSetDlg(object sender, EventArgs e);

        /// <summary>Raised when the control switches between no specialization checked and some
        /// checked; the args (SearchEventArgs) carry the new empty state.</summary>
        public event SpecializationSetDlg SpecializationSet;

        /// <summary>
        /// Set before the items are added, so the list is read at most once even if listing fails.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// Starts true because the list loads with nothing checked, so the first event comes only
        /// once something is checked.
        /// </summary>
        private bool _isEmpty = true;
        /// <summary>
        /// Nonzero only while SetChecked changes items, which tells ItemCheck to skip those
        /// per-item changes.
        /// </summary>
        private int _updating;

        public SearchSpecializationCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        #region Properties

        /// <summary>The checked specializations; null checks none.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<SpecializationVO> SelectedSpecialization
        {
            get
            {
                // Reading before OnLoad still fills the list first; each call returns a new list.
                EnsureLoaded();
                return lstSpecializations.CheckedItems.Cast<SpecializationVO>().ToList();
            }
            set
            {
                // Before the list is read, an empty selection is its default already.
                if (IsDesignMode || (!_loaded && (value == null || value.Count == 0))) return;
                EnsureLoaded();
                // Matching is by Id, so equal ids match even on different instances, and null
                // entries are dropped. Example: value {A, C} over the list A, B, C checks A and C
                // and unchecks B; a null value on a loaded list unchecks all.
                var ids = new HashSet<Guid>((value ?? new List<SpecializationVO>()).Where(s => s != null).Select(s => s.Id));
                SetChecked(i => ids.Contains(((SpecializationVO)lstSpecializations.Items[i]).Id));
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Specialization2
        {
            // Read straight from the editor; toggling it raises no event of this control.
            get { return chkSpecialization2.Checked; }
            set { chkSpecialization2.Checked = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Specialization3
        {
            get { return chkSpecialization3.Checked; }
            set { chkSpecialization3.Checked = value; }
        }

        /// <summary>
        /// Hiding the editor does not clear it, so Specialization2 still reports its checked state
        /// (true by default).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Specialization2Visible
        {
            get { return chkSpecialization2.Visible; }
            set { chkSpecialization2.Visible = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Specialization3Visible
        {
            get { return chkSpecialization3.Visible; }
            set { chkSpecialization3.Visible = value; }
        }

        #endregion

        /// <summary>Unchecks every specialization and searches the second and third ones again.</summary>
        public void Reset()
        {
            EnsureLoaded();
            // If something was checked, SetChecked raises SpecializationSet with the empty state
            // before the two editors are set back to checked.
            SetChecked(_ => false);
            chkSpecialization2.Checked = true;
            chkSpecialization3.Checked = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            EnsureLoaded();
        }

        private void InitializeComponents()
        {
            // In the designer, the texts and image stay as the designer set them.
            if (IsDesignMode) return;
            grpBox.Text = LocalizationHelper.Instance.getResString(this, "grpBox", grpBox.Text);
            chkSpecialization2.Text = LocalizationHelper.Instance.getResString(this, "chkSpecialization2", chkSpecialization2.Text);
            chkSpecialization3.Text = LocalizationHelper.Instance.getResString(this, "chkSpecialization3", chkSpecialization3.Text);
            cmdClear.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_delete.png");
        }

        /// <summary>Lists the specializations that are not hidden, once.</summary>
        private void EnsureLoaded()
        {
            if (_loaded || IsDesignMode) return;
            _loaded = true;
            lstSpecializations.BeginUpdate();
            lstSpecializations.Items.Clear();
            // All items are added unchecked, which matches the initial _isEmpty.
            foreach (var specialization in SpecializationSL.Instance.ListWithoutHidden)
                lstSpecializations.Items.Add(specialization, false);
            lstSpecializations.EndUpdate();
        }

        private void SetChecked(Func<int, bool> check)
        {
            _updating++;
            try
            {
                for (int i = 0; i < lstSpecializations.Items.Count; i++)
                    lstSpecializations.SetItemChecked(i, check(i));
            }
            finally
            {
                _updating--;
            }

            // Runs once after the whole batch, not once per item.
            FireSpecializationSet();
        }

        private void FireSpecializationSet()
        {
            // Example: checking a first item makes newIsEmpty false, which differs from _isEmpty,
            // so the event is raised; checking a second item changes nothing, so no event.
            bool newIsEmpty = lstSpecializations.CheckedItems.Count == 0;
            if (newIsEmpty == _isEmpty) return;
            _isEmpty = newIsEmpty;
            SpecializationSet?.Invoke(this, new SearchEventArgs(newIsEmpty));
        }

        private void lstSpecializations_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // BeginInvoke needs a window handle, so clicks before the handle exists are not
            // reported.
            if (_updating > 0) return;
            // ItemCheck comes before the check state changes, so the state is read after it.
            if (IsHandleCreated)
                BeginInvoke(new Action(FireSpecializationSet));
        }

        private void cmdClear_Click(object sender, EventArgs e)
        {
            Reset();
        }
    }
}
