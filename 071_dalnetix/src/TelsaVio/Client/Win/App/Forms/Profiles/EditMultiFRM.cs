using System;
using System.Windows.Forms;
using TelsaVio.Client.Win.App.Controls.Profiles;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Forms.Profiles
{
    /// <summary>
    /// Multi-editor of profiles: the persons' or institutions' entries collected in ProfilesManager,
    /// one row per owner and one column per profile, with the task bar that saves them.
    /// </summary>
    public class EditMultiFRM : AppBaseForm
    {
        private readonly MultiEditTaskBarCTRL ctlTaskBar;
        private readonly MultiEditListCTRL ctlList;

        public EditMultiFRM()
        {
            ctlList = new MultiEditListCTRL { Dock = DockStyle.Fill };
            ctlTaskBar = new MultiEditTaskBarCTRL { Dock = DockStyle.Left, Width = 220 };
            Controls.Add(ctlList);
            Controls.Add(ctlTaskBar);
            Text = "Profiles multi-edit";
            Width = 900;
            Height = 600;
        }

        /// <summary>
        /// Shows the entries of the owner type given (institution for an InstitutionVO, persons
        /// otherwise); without an owner type the list shown before stays.
        /// </summary>
        public void RefreshData(IValueObject ownerType)
        {
            ProfilesManager.MultiEditEntries entries = ownerType switch
            {
                null => ctlList.EntriesList ?? ProfilesManager.Instance.PersonsProfiles,
                InstitutionVO => ProfilesManager.Instance.InstitutionsProfiles,
                _ => ProfilesManager.Instance.PersonsProfiles
            };
            ctlTaskBar.EntriesList = entries;
            ctlList.RefreshData(entries);
            ctlList.RefreshData();
            ctlTaskBar.RefreshData();
        }
    }
}
