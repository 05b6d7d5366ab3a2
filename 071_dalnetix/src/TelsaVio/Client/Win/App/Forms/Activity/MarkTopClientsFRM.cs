/*
 * Lists the target groups of every user in SelectedTGOwners. A group starts checked when the first
 * object in ObjectsArray already belongs to it. On OK, only the groups whose check state differs
 * from that starting state are saved, once for each object, and the current user is recorded as
 * the one making the change. _groups and the list items are filled together in OnLoad, so index i
 * refers to the same group in both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Activity
{
    /// <summary>
    /// Marks the given persons or institutions as members of the current target groups (top
    /// clients) of the given users: the groups the first object already belongs to start checked;
    /// OK stores the membership of every object in every group whose check was changed.
    /// </summary>
    public class MarkTopClientsFRM : AppBaseForm
    {
        private readonly CheckedListBox lstTargetGroups;
        private readonly Button cmdOK;
        private readonly Button cmdCancel;
        /// <summary>
        /// Holds one entry per list item, in the same order. Included is the item's starting check
        /// state, which is compared on OK.
        /// </summary>
        private readonly List<(UserVO Owner, DynFldItemVO Group, bool Included)> _groups = new();

        public MarkTopClientsFRM()
        {
            lstTargetGroups = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            cmdCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cmdOK = new Button { Text = "OK" };
            cmdOK.Click += cmdOK_Click;
            pnlButtons.Controls.Add(cmdCancel);
            pnlButtons.Controls.Add(cmdOK);
            Controls.Add(lstTargetGroups);
            Controls.Add(pnlButtons);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            Text = "Target groups";
            Width = 420;
            Height = 420;
        }

        /// <summary>The persons (PersonBO/PersonVO) or institutions (InstitutionBO/InstitutionVO) to mark.</summary>
        public ArrayList ObjectsArray { get; set; } = new ArrayList();

        /// <summary>The users whose target groups are offered.</summary>
        public List<UserVO> SelectedTGOwners { get; set; } = new List<UserVO>();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // Only the first object decides the starting checks; the other objects'
                // memberships are not read.
                BaseVO first = Owners().FirstOrDefault();
                _groups.Clear();
                lstTargetGroups.Items.Clear();
                foreach (UserVO user in SelectedTGOwners ?? new List<UserVO>())
                {
                    // When there are no objects, no group starts checked.
                    List<DynFldItemVO> included = first == null
                        ? new List<DynFldItemVO>()
                        : DynFldItemBO.getTGSForOwnerAndUser(first, user).Where(g => g.OwnerVO != null).ToList();
                    foreach (DynFldItemVO group in DynFldItemBO.listTargetGroups(user, true))
                    {
                        // Groups are matched by Id, not by object identity.
                        bool isIn = included.Any(g => g.Id == group.Id);
                        _groups.Add((user, group, isIn));
                        lstTargetGroups.Items.Add(group.Text, isIn);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is shown to the user, and the list keeps the items added before it.
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Person and institution business objects are turned into their Values. Any other object
        /// that is a BaseVO is yielded as it is, and anything else is skipped.
        /// </summary>
        private IEnumerable<BaseVO> Owners()
        {
            foreach (object o in ObjectsArray ?? new ArrayList())
            {
                switch (o)
                {
                    case PersonBO person: yield return person.Values; break;
                    case InstitutionBO institution: yield return institution.Values; break;
                    case BaseVO vo: yield return vo; break;
                }
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The current user is recorded as the one making each change.
                UserVO changeUser = AppSession.Instance.CurrentUser.Values;
                for (int i = 0; i < _groups.Count; i++)
                {
                    bool isChecked = lstTargetGroups.GetItemChecked(i);
                    // An unchanged check writes nothing, so a group that was checked and stays
                    // checked is never saved again.
                    if (isChecked == _groups[i].Included)
                    {
                        continue;
                    }
                    // The changed group is saved for every object, not only for the first one that
                    // set its starting state.
                    foreach (BaseVO owner in Owners())
                    {
                        DynFldItemBO.SaveValueIfChanged(owner.Id, _groups[i].Group.Id, isChecked, changeUser, true);
                    }
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // If a save throws, the saves before it stay done and the form stays open.
                AppSession.showErrorMessage(ex);
            }
        }
    }
}
