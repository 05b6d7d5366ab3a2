using System.ComponentModel;
using System.Threading.Tasks;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Controls.Browser
{
    /// <summary>
    /// Detail of a user picked in the organisation structure: the user's data on top, the user's
    /// activities below. When ActivityToShow is set, that activity is loaded and shown in the list.
    /// </summary>
    public partial class UserDetailsViewCTRL : AppBaseUserControl
    {
        private UserBO _user;

        public UserDetailsViewCTRL()
        {
            InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserBO User
        {
            get => _user;
            set
            {
                _user = value;
                userListerViewCTRL.User = value;
                activityForUserListCTRL.User = value;
            }
        }

        /// <summary>An activity of the user to open in the list on the next refresh.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ActivityVO? ActivityToShow { get; set; }

        /// <summary>Reloads the user's data and, when set, shows ActivityToShow.</summary>
        public async Task RefreshData()
        {
            if (_user == null)
            {
                return;
            }

            userListerViewCTRL.refreshData();
            if (ActivityToShow != null)
            {
                await activityForUserListCTRL.LoadAndShowActivity(ActivityToShow);
            }
        }

        /// <summary>Shrinks the user's data to its rows, leaving the room to the activities.</summary>
        public void resizeUserListerViewCTRL()
        {
            userListerViewCTRL.resizeUserListerViewCTRL();
        }
    }
}
