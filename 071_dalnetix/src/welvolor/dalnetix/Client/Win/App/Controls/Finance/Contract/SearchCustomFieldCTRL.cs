using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using dalnetix.Client.Win.SharedResources;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract
{
    /// <summary>
    /// Contract custom field criterion of the contract search: a list of conditions, each a
    /// custom field, a relation and a value, added from the field, relation and value editors and
    /// removed from the list. All conditions apply together.
    /// </summary>
    public partial class SearchCustomFieldCTRL : AppBaseUserControl
    {
        /// <summary>The relations a condition can use (ColumnCondition.GetOperator reads them).</summary>
        private static readonly string[] Relations = { "=", "!=", "<", "<=", ">", ">=" };

        private readonly List<CoFieldValueCondition> _conditions = new();

        public SearchCustomFieldCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>The conditions in the order they were added; setting null clears them.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CoFieldValueCondition> Conditions
        {
            get { return _conditions.ToList(); }
            set
            {
                _conditions.Clear();
                // A condition whose field no longer exists cannot be searched and is dropped.
                _conditions.AddRange((value ?? new List<CoFieldValueCondition>())
                    .Where(c => c?.CFValue?.COField != null));
                RefreshList();
            }
        }

        /// <summary>Removes every condition and empties the editors.</summary>
        public void Reset()
        {
            _conditions.Clear();
            txtValue.Text = string.Empty;
            cmbRelation.SelectedIndex = 0;
            RefreshList();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IsDesignMode || cmbField.Items.Count > 0) return;
            // The contract custom fields of the static list, by their display name.
            foreach (var field in (COFieldSL.Instance.List ?? new List<CoFieldVO>()).OrderBy(f => f.DisplayName))
                cmbField.Items.Add(field);
        }

        private void InitializeComponents()
        {
            cmbRelation.Items.AddRange(Relations);
            cmbRelation.SelectedIndex = 0;
            if (IsDesignMode) return;
            grpBox.Text = LocalizationHelper.Instance.getResString(this, "grpBox", grpBox.Text);
            cmdAdd.Text = LocalizationHelper.Instance.getResString(this, "cmdAdd", cmdAdd.Text);
            cmdRemove.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("selectors_delete.png");
        }

        private void RefreshList()
        {
            lstConditions.BeginUpdate();
            lstConditions.Items.Clear();
            foreach (var condition in _conditions)
                lstConditions.Items.Add(condition.CFName + " " + condition.Relation + " " + condition.Value);
            lstConditions.EndUpdate();
            cmdRemove.Enabled = lstConditions.SelectedIndex >= 0;
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            if (cmbField.SelectedItem is not CoFieldVO field || cmbRelation.SelectedItem is not string relation)
                return;
            var value = txtValue.Text.Trim();
            // Date fields store their value in the invariant form, so the typed date must parse.
            if (field.Type == "date" && !DateTime.TryParse(value, out _))
                return;
            var condition = new CoFieldValueCondition(relation, new CoFieldValueVO { COField = field }) { Value = value };
            _conditions.Add(condition);
            txtValue.Text = string.Empty;
            RefreshList();
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            int index = lstConditions.SelectedIndex;
            if (index < 0 || index >= _conditions.Count) return;
            _conditions.RemoveAt(index);
            RefreshList();
        }

        private void lstConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmdRemove.Enabled = lstConditions.SelectedIndex >= 0;
        }
    }
}
