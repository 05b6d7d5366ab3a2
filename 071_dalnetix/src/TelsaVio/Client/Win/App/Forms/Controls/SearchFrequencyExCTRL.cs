/*
 * Edits up to two "count(*) operator value" conditions plus "Not visited" and "Show frequency"
 * flags, and raises FrequencySet after changes. The FrequencyCondition getter builds a text such
 * as " count(*) >= 3 " from the checked rows, joined by " AND ", and the setter parses that same
 * shape back into the two rows. The value and operator handlers keep each row's checkbox in step
 * with whether the row has input. Checking a condition clears "Not visited", and checking "Not
 * visited" clears both conditions. The isReseting flag makes Reset raise one event at the end
 * instead of one per control it changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using Infragistics.Win;
using dalnetix.Client.Win.SharedResources;

namespace TelsaVio.Client.Win.App.Forms.Controls
{
	public partial class SearchFrequencyExCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
	{
        #region Public Events

        /// <summary>
        /// Handlers receive the SearchEventArgs built in FireFrequencySet, typed here as EventArgs.
        /// </summary>
        public delegate void FrequencySetDlg (object sender, EventArgs e);
        public event FrequencySetDlg FrequencySet;
        #endregion

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FrequencyCondition
        {
            get
            {
                // Rebuilt from the controls on every read, so the result always reflects the
                // current UI; the field only caches the last result.
                _frequencyCondition = getProfileCondition();
                return _frequencyCondition;
            }
            // Expects the format the getter produces; an empty string just clears both rows.
            set { setProfileCondition(value); }
        }
       
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowChecked
        {
            get { return  chkShowFreq.Checked; }
            set { chkShowFreq.Checked = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowVisible
        {
            get { return chkShowFreq.Visible; }
            set { chkShowFreq.Visible = value; }
        }
     
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SearchNotVisited
        {
            get
            {
                return chbxNonVisited.Checked;
            }
            set
            {
                chbxNonVisited.Checked = value;
            }
        }
        #endregion

        #region Private Variables

        /// <summary>
        /// Captured once after the designer sets chkShowFreq, so Reset can restore it and
        /// FireFrequencySet can tell whether it changed.
        /// </summary>
        private bool _chkShowCheckedDef;        
        /// <summary>
        /// True only inside Reset; while set, FireFrequencySet returns at once, so the many change
        /// events Reset triggers are not forwarded.
        /// </summary>
        private bool isReseting;
        private string _frequencyCondition;
        #endregion

        #region Constructors
        public SearchFrequencyExCTRL()
		{
            InitializeComponent();
			InitializeComponents();
		}
        #endregion

        #region Initialize Methods

        private void InitializeComponents()
        {
            // In the designer, the resource and image lookups are skipped, and _chkShowCheckedDef
            // keeps its default of false.
            if (IsDesignMode) return;

            SetFrequency();
            SetLocalization();
            // Must run after InitializeComponent so it records the designer's checked state as the
            // default.
            _chkShowCheckedDef = chkShowFreq.Checked;
        }

        #endregion
        #region Set Functionality

        private void SetFrequency()
        {
            chbxNonVisited.Text = LocalizationHelper.Instance.getResString(this, "F0", "Not visited");
            cmdClear.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_delete.png");
        }
        #endregion
        #region Localization

        private void SetLocalization()
        {
            grpFrequency.Text = LocalizationHelper.Instance.getResString(this, "grpFrequency", grpFrequency.Text);
            chkShowFreq.Text = LocalizationHelper.Instance.getResString(this, "chkShowFreq", chkShowFreq.Text);
        }
        /// <summary>
        /// Index 0 is the blank " " item with no DataValue. Example: "&lt;" chosen and no value, so
        /// the first test checks the row and neither later test unchecks it. Blank item chosen and
        /// no value: SelectedItem is not null, so the row is checked first, then the third test
        /// unchecks it.
        /// </summary>
        private void changeConditionCheckin(int pConditionNumber)
        {
            switch (pConditionNumber)
            {
                case 1:
                    if (cmbOperator1.SelectedItem != null ||  cmbOperator1.SelectedIndex != 0 || tbxValue1.Value != null)
                    {
                        chxFreqCondition1.Checked = true;
                    }
                    if (cmbOperator1.SelectedItem == null && tbxValue1.Value == null)
                    {
                        chxFreqCondition1.Checked = false;
                        return;
                    }
                    if (cmbOperator1.SelectedIndex == 0 && tbxValue1.Value == null)
                    {
                        chxFreqCondition1.Checked = false;
                        return;
                    }
                    break;            
                case 2:
                    if (cmbOperator2.SelectedItem != null ||  cmbOperator2.SelectedIndex != 0 || tbxValue2.Value != null)
                    {
                        chxFreqCondition2.Checked = true;
                    }
                    if (cmbOperator2.SelectedItem == null && tbxValue2.Value == null)
                    {
                        chxFreqCondition2.Checked = false;
                        return;
                    }
                    if (cmbOperator2.SelectedIndex == 0 && tbxValue2.Value == null)
                    {
                        chxFreqCondition2.Checked = false;
                        return;
                    }
                    break;
            }
        }
        #endregion
        #region Database Functionality

        /// <summary>
        /// Unchecked rows and rows whose operator is the blank item are left out. Example: row 1
        /// "&gt;=" 3 and row 2 "&lt;" 10, both checked, give " count(*) &gt;= 3  AND  count(*) &lt;
        /// 10 ".
        /// </summary>
        private string getProfileCondition()
        {
            string result = "";
            if (chxFreqCondition1.Checked && cmbOperator1.SelectedItem != null
                && cmbOperator1.SelectedItem.DataValue != null
                && tbxValue1.Value != null && tbxValue1.Value != DBNull.Value)
            {
                result += " count(*) " + cmbOperator1.SelectedItem.DataValue + " " + tbxValue1.Value + " ";
            }
            if (chxFreqCondition2.Checked && cmbOperator2.SelectedItem != null
                && cmbOperator2.SelectedItem.DataValue != null
                && tbxValue2.Value != null && tbxValue2.Value != DBNull.Value)
            {
                if (result.Length > 0)
                {
                    result += " AND ";
                }
                result += " count(*) " + cmbOperator2.SelectedItem.DataValue + " " + tbxValue2.Text + " ";
            }
            return result;
        }

        private void setProfileCondition(string condition)
        {
            // Both rows are cleared first so that a condition with one part leaves row 2 empty and
            // unchecked.
            cmbOperator1.SelectedIndex = 0;
            cmbOperator2.SelectedIndex = 0;
            cmbOperator1.SelectedItem = null;
            cmbOperator2.SelectedItem = null;
            tbxValue1.Text = "";
            tbxValue2.Text = "";
            chxFreqCondition1.Checked = false;
            chxFreqCondition2.Checked = false;
            if (condition == "")
            {
                return;
            }
            string frqCondition;
            // Splits at the first "AND": the text before it fills row 1, and the text after its
            // three letters fills row 2.
            if (condition.IndexOf("AND") != -1)
            {
                frqCondition = condition.Substring(0, condition.IndexOf("AND")).Trim();
            }
            else
            {
                frqCondition = condition.Trim();
            }
            chxFreqCondition1.Checked = true;
            // After Trim, "count(*) >= 3" splits on single spaces into ["count(*)", ">=", "3"], so
            // index 1 is the operator and index 2 the value. If no DataValue matches, row 1 keeps
            // no operator selected.
            string[] arr = frqCondition.Split(" ".ToCharArray());
            foreach (ValueListItem _item in cmbOperator1.Items)
            {
                if (_item.DataValue != null && _item.DataValue.ToString() == arr[1])
                {
                    cmbOperator1.SelectedItem = _item;
                    break;
                }
            }
            tbxValue1.Value = arr[2];
            if (condition.IndexOf("AND") != -1)
            {
                // Skips the three letters of "AND"; the rest is parsed the same way as row 1.
                string frqCondition2 = condition.Substring(condition.IndexOf("AND") + 3).Trim();
                chxFreqCondition2.Checked = true;
                string[] arr2 = frqCondition2.Split(" ".ToCharArray());
                foreach (ValueListItem _item in cmbOperator2.Items)
                {
                    if (_item.DataValue != null && _item.DataValue.ToString() == arr2[1])
                    {
                        cmbOperator2.SelectedItem = _item;
                        break;
                    }
                }
                tbxValue2.Value = arr2[2];
            }
        }

        #endregion
        #region Events

        /// <summary>
        /// Builds the event argument from the UI state on each call instead of storing it.
        /// </summary>
        private void FireFrequencySet()
        {
            if (isReseting) return;
            // True only when every control is at its default: show flag as captured, not-visited
            // off, no operator selected, both values empty, and both conditions unchecked.
            SearchEventArgs e = new SearchEventArgs( ShowChecked == _chkShowCheckedDef && !SearchNotVisited && cmbOperator1.SelectedItem == null && cmbOperator2.SelectedItem == null &&
                tbxValue1.Text == "" && tbxValue2.Text == "" && !chxFreqCondition1.Checked && !chxFreqCondition2.Checked);
            if (this.FrequencySet != null)
            {
                this.FrequencySet(this, e);
            }
        }

        private void ViewSelected()
        {
        }

        private void cmdClear_Click(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Public so callers can clear the control; cmdClear uses the same path.
        /// </summary>
        public void Reset()
        {
            isReseting = true;
            ViewSelected();
            chkShowFreq.Checked = _chkShowCheckedDef;
            chbxNonVisited.Checked = false;
            // Selecting index 0 and then null leaves each combo with no selection, which is the
            // state FireFrequencySet's default test looks for.
            cmbOperator1.SelectedIndex = 0;
            cmbOperator2.SelectedIndex = 0;
            cmbOperator1.SelectedItem = null;
            cmbOperator2.SelectedItem = null;
            tbxValue1.Text = "";
            tbxValue2.Text = "";
            chxFreqCondition1.Checked = false;
            chxFreqCondition2.Checked = false;
            // The flag is cleared before the single FrequencySet call; otherwise that call would
            // also be suppressed.
            isReseting = false;
            FireFrequencySet();
        }

        private void chkShow_CheckedChanged(object sender, EventArgs e)
        {
            FireFrequencySet();
        }

        private void cmbOperator1_ValueChanged(object sender, EventArgs e)
        {
            changeConditionCheckin(1);
            FireFrequencySet();
        }
        private void tbxValue1_ValueChanged(object sender, EventArgs e)
        {
            changeConditionCheckin(1);
            // If a value is typed while no operator or only the blank one is chosen, index 1 ("=")
            // is picked. An empty value unchecks the row.
            if (tbxValue1.Value != null && tbxValue1.Value.ToString().Length>0)
            {
                if (cmbOperator1.SelectedItem == null || cmbOperator1.SelectedIndex == 0)
                {
                    cmbOperator1.SelectedIndex = 1;
                }
            }
            else
            {
                chxFreqCondition1.Checked = false;
            }
            FireFrequencySet();
        }

        private void cmbOperator2_ValueChanged(object sender, EventArgs e)
        {
            changeConditionCheckin(2);
            FireFrequencySet();
        }

        private void tbxValue2_ValueChanged(object sender, EventArgs e)
        {
            changeConditionCheckin(2);
            // Same rule as row 1: a non-empty value defaults the operator to "=", and an empty
            // value unchecks the row.
            if (tbxValue2.Value != null && tbxValue2.Value.ToString().Length > 0)
            {
                if (cmbOperator2.SelectedItem == null || cmbOperator2.SelectedIndex == 0)
                {
                    cmbOperator2.SelectedIndex = 1;
                }
            }
            else
            {
                chxFreqCondition2.Checked = false;
            }
            FireFrequencySet();
        }
        /// <summary>
        /// Fires before clearing "Not visited"; that clear raises its own event, so one click can
        /// raise FrequencySet more than once.
        /// </summary>
        private void chxFreqCondition1_CheckedChanged(object sender, EventArgs e)
        {
            FireFrequencySet();
            if (chxFreqCondition1.Checked)
            {
                chbxNonVisited.Checked = false;
            }
        }

        private void chxFreqCondition2_CheckedChanged(object sender, EventArgs e)
        {
            FireFrequencySet();
            if (chxFreqCondition2.Checked)
            {
                chbxNonVisited.Checked = false;
            }
        }
        /// <summary>
        /// Unchecking both conditions keeps "Not visited" and the count conditions mutually
        /// exclusive, matching the condition handlers above.
        /// </summary>
        private void chbxNonVisited_CheckedChanged(object sender, EventArgs e)
        {
            FireFrequencySet();
            if (chbxNonVisited.Checked)
            {
                chxFreqCondition1.Checked = false;
                chxFreqCondition2.Checked = false;
            }
        }
        #endregion
    }
}
