/*
 * Builds a list of filter conditions (column, operator, value) in a WinForms control and shows
 * them in a grid bound through bsConditions. The host fills AvailableItemList, and optionally
 * AvailableValuesForItem and AvailableConditionList, then calls RefreshData to bind the editors
 * and localize the grid captions. The add button appends a ConditionItem built from the editors to
 * Conditions. Activating a grid row copies that item into SelectedCondition and the editors, and
 * the editors' TextChanged handlers write changes back into SelectedCondition. Each change calls
 * ResetBindings so the grid rereads the plain List, which raises no change events of its own.
 */
using TelsaVio.Client.Win.Base.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using welvolor.Common.Utils;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;

using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public partial class ConditionBuilderCTRL : AppBaseUserControl
    {

        #region Public Properties
        /// <summary>
        /// Maps item key to display name. RefreshData binds Key as the combo value, which becomes
        /// ItemKey, and Value as the shown text.
        /// </summary>
        private Dictionary<string, string> _AvailableItemList = new Dictionary<string, string>() ;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, string> AvailableItemList
        {
            get { return _AvailableItemList; }
            set { _AvailableItemList = value; }
        }
        /// <summary>
        /// Outer key is an item key. In each inner pair, the key becomes the display text of a
        /// value choice and the value becomes its data value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, Dictionary<string, object>> AvailableValuesForItem { get; set; }

        /// <summary>
        /// Operators offered in cmbCondition until the host replaces the list before calling
        /// RefreshData.
        /// </summary>
        private List<string> _AvailableConditionList = new List<string>() { ">", "<", "=" };
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> AvailableConditionList
        {
            get { return _AvailableConditionList; }
            set { _AvailableConditionList = value; }
        }

        private List<ConditionItem> _Conditions = new List<ConditionItem>();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ConditionItem> Conditions
        {
            get { return _Conditions; }
            set { _Conditions = value; }
        }

        /// <summary>
        /// When this is null, the TextChanged handlers create a blank ConditionItem, so edits made
        /// before any row is activated go into an item that is not in Conditions.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConditionItem SelectedCondition { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ApllyAllConditionsAsAND
        {
            // Stored only in the check box, which starts hidden.
            get { return chkApplyAllConditions.Checked; }
            set { chkApplyAllConditions.Checked = value; }
        }


        #endregion

        public ConditionBuilderCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // Skips resource loading when the control is hosted by the designer.
            if (IsDesignMode)
                return;

            WinFormStyleHelper.Instance.LoadResources(this);
        }

        private void btnAddCondition_Click(object sender, EventArgs e)
        {
            // The setter accepts null, so the list is recreated before adding.
            if (Conditions == null)
            {
                Conditions = new List<ConditionItem>();
            }
            // ItemKey falls back to an empty string when no column is chosen in the combo.
            Conditions.Add(new ConditionItem(cmbColumns.Text, cmbColumns.Value != null ? cmbColumns.Value.ToString() : "", cmbCondition.Text, txtConditionValue.Text, ""));
            // Rebinding covers the case where the host has replaced the Conditions list since the
            // last RefreshData.
            bsConditions.DataSource = Conditions;
            bsConditions.ResetBindings(false);

        }

        private void btnRemoveCondition_Click(object sender, EventArgs e)
        {
            // List.Remove does nothing and returns false when the item is not in the list, such as
            // a blank item created by a TextChanged handler.
            Conditions.Remove(SelectedCondition);
            bsConditions.ResetBindings(false);
        }

        public void RefreshData()
        {
            // With no items the combos stay unbound, so the host must fill AvailableItemList
            // before calling this.
            if (AvailableItemList is null || AvailableItemList.Count == 0)
                return;

            bsConditions.DataSource = Conditions;
            // Wrapping the dictionary lets the combo bind to each KeyValuePair's Key and Value
            // properties.
            cmbColumns.DataSource = new BindingSource(AvailableItemList, null);
            cmbColumns.DisplayMember = "Value";
            cmbColumns.ValueMember = "Key";

            cmbCondition.DataSource = AvailableConditionList;

            // Each caption is set only if that column exists in the designer band.
            if (grdConditions.DisplayLayout.Bands[0].Columns.Exists("ItemDisplayName"))
                grdConditions.DisplayLayout.Bands[0].Columns["ItemDisplayName"].Header.Caption = LocalizeKey("grdCond_ItemDisplayName", "");

            if (grdConditions.DisplayLayout.Bands[0].Columns.Exists("Condition"))
                grdConditions.DisplayLayout.Bands[0].Columns["Condition"].Header.Caption = LocalizeKey("grdCond_Condition", "");

            if (grdConditions.DisplayLayout.Bands[0].Columns.Exists("ConditionValue1"))
                grdConditions.DisplayLayout.Bands[0].Columns["ConditionValue1"].Header.Caption = LocalizeKey("grdCond_ConditionValue1", "");
        }

        private void grdConditions_AfterRowActivate(object sender, EventArgs e)
        {
            SelectedCondition = bsConditions.Current as ConditionItem;
            // The value is read first because setting cmbColumns.Text fires
            // cmbColumns_TextChanged, which clears txtConditionValue.
            string conditionValue1 = SelectedCondition.ConditionValue1;
            // These assignments fire the TextChanged handlers, which write the same values back
            // into the now-selected row.
            cmbColumns.Text = SelectedCondition.ItemDisplayName;
            cmbCondition.Text = SelectedCondition.Condition;
            txtConditionValue.Text = conditionValue1;
        }

        private void cmbColumns_TextChanged(object sender, EventArgs e)
        {
            if (SelectedCondition is null)
                SelectedCondition = new ConditionItem();

            SelectedCondition.ItemDisplayName = cmbColumns.Text;
            SelectedCondition.ItemKey = cmbColumns.Value != null ? cmbColumns.Value.ToString() : "";

            // if cmbColumns has values list related to given value, show them
            txtConditionValue.Clear();
            // Removes choices left over from the previously selected column.
            txtConditionValue.Items.Clear();

            // A listed column restricts input to its known values, and any other column allows
            // free text.
            if (cmbColumns.Value != null && AvailableValuesForItem != null && AvailableValuesForItem.ContainsKey(cmbColumns.Value.ToString()))
            {
                PopulateValues();
                txtConditionValue.DropDownStyle = DropDownStyle.DropDownList;
            }
            else
                txtConditionValue.DropDownStyle = DropDownStyle.DropDown;

            bsConditions.ResetBindings(false);
        }

        private void PopulateValues()
        {
            // Relies on the caller having checked that the key exists.
            foreach (var kvp in AvailableValuesForItem[cmbColumns.Value.ToString()])
            {
                ValueListItem item = new ValueListItem(kvp.Value, kvp.Key);
                txtConditionValue.Items.Add(item);
            }
        }


        private void cmbCondition_TextChanged(object sender, EventArgs e)
        {
            if (SelectedCondition is null)
                SelectedCondition = new ConditionItem();

            SelectedCondition.Condition = cmbCondition.Text;
            bsConditions.ResetBindings(false);
        }

        private void txtConditionValue_TextChanged(object sender, EventArgs e)
        {
            if (SelectedCondition is null)
                SelectedCondition = new ConditionItem();

            SelectedCondition.ConditionValue1 = txtConditionValue.Text;
            bsConditions.ResetBindings(false);
        }

        public void Reset()
        {
            // Clears the list in place, so a host that holds this list also sees it emptied.
            Conditions.Clear();
            RefreshData();

            // Blanking the editors fires their TextChanged handlers, which write empty values into
            // SelectedCondition.
            cmbColumns.Text = "";
            cmbCondition.Text = "";
            txtConditionValue.Text = "";
        }
    }
}
