/*
 * Builds a dialog in code: a profile tree, a condition panel holding a relation combo and a value
 * box, and OK and Cancel buttons. The caller sets the flag properties, then calls
 * RefreshData(ownerType), then shows the dialog. RefreshData loads the tree and reads the flags
 * once to decide which condition controls show, so flags set after it have no effect. cmdOK_Click
 * requires a selected profile, stores the profile, the optional value and the relation, and closes
 * with OK.
 */
using System;
using System.Windows.Forms;
using TelsaVio.Client.Win.App.Controls.Profiles;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Profiles
{
    /// <summary>
    /// Picks one profile (dynamic field item) of an owner type from the profile tree; optionally with
    /// a value (condition entry) and a relation. The results are read after ShowDialog returns OK.
    /// </summary>
    public class ProfileSelectorFRM : AppBaseForm
    {
        /// <summary>
        /// Index 0, "=", is preselected, so a relation is always chosen.
        /// </summary>
        private static readonly string[] Relations = { "=", "<>", "<", "<=", ">", ">=" };

        private readonly TreeViewCTRL tvwProfiles;
        private readonly FlowLayoutPanel pnlCondition;
        private readonly ComboBox cboRelation;
        private readonly TextBox txtValue;
        private readonly Button cmdOK;
        private readonly Button cmdCancel;

        public ProfileSelectorFRM()
        {
            tvwProfiles = new TreeViewCTRL { Dock = DockStyle.Fill };
            pnlCondition = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            cboRelation = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 60 };
            cboRelation.Items.AddRange(Relations);
            cboRelation.SelectedIndex = 0;
            txtValue = new TextBox { Width = 240 };
            pnlCondition.Controls.Add(cboRelation);
            pnlCondition.Controls.Add(txtValue);

            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // Cancel closes without touching the result properties, which keep null or empty.
            cmdCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // No DialogResult here, so the click handler can keep the dialog open when nothing is
            // selected.
            cmdOK = new Button { Text = "OK" };
            cmdOK.Click += cmdOK_Click;
            pnlButtons.Controls.Add(cmdCancel);
            pnlButtons.Controls.Add(cmdOK);

            // The last control added docks first, so the buttons sit lowest, the condition panel
            // sits above them, and the tree fills the rest.
            Controls.Add(tvwProfiles);
            Controls.Add(pnlCondition);
            Controls.Add(pnlButtons);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select profile";
            Width = 420;
            Height = 520;
        }

        /// <summary>Lets the user type a value for the selected profile.</summary>
        public bool OverrideAllowEdit { get; set; }

        /// <summary>The value entered is a condition (search): the relation is offered with it.</summary>
        public bool OverrideEditForEnterCondition { get; set; }

        /// <summary>Shows the relation choice.</summary>
        public bool ShowRelation { get; set; }

        public DynFldItemVO SelectedProfile { get; private set; }

        public ProfilesManager.MultiEditProfileValue SelectedProfileWithValue { get; private set; }

        /// <summary>
        /// Stays empty when the relation combo is hidden.
        /// </summary>
        public string Relation { get; private set; } = string.Empty;

        /// <summary>Loads the profile tree of the owner type (person, institution, ...).</summary>
        public void RefreshData(IValueObject ownerType)
        {
            tvwProfiles.OwnerType = ownerType;
            tvwProfiles.RefreshData();
            // ShowRelation alone shows only the combo, OverrideAllowEdit alone shows only the
            // value box, and OverrideEditForEnterCondition shows both.
            cboRelation.Visible = ShowRelation || OverrideEditForEnterCondition;
            txtValue.Visible = OverrideAllowEdit || OverrideEditForEnterCondition;
            // With both hidden, the panel disappears and the tree takes its space.
            pnlCondition.Visible = cboRelation.Visible || txtValue.Visible;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            DynFldItemVO profile = tvwProfiles.SelectedItem;
            if (profile == null)
            {
                // The dialog stays open and keeps its earlier results.
                MessageBox.Show(this, "Select a profile.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            SelectedProfile = profile;
            // Created only when the value box was shown; the text may be empty.
            SelectedProfileWithValue = txtValue.Visible
                ? new ProfilesManager.MultiEditProfileValue(profile, txtValue.Text) { ProfileItem = profile }
                : null;
            Relation = cboRelation.Visible ? (string)cboRelation.SelectedItem : string.Empty;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
