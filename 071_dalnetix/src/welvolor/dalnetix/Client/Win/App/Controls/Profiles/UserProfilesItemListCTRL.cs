using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Client.Win.Base.Services;

namespace welvolor.dalnetix.Client.Win.App.Controls.Profiles
{
    /// <summary>
    /// The items of one user profile group, one UserProfilesItemCTRL per value, stacked in the
    /// order of the items. Reading and writing follow the group right in UPRight; notes and
    /// history show where the item asks for them.
    /// </summary>
    public partial class UserProfilesItemListCTRL : AppBaseUserControl
    {
        private List<UserProfileValueVO> _upValues = new List<UserProfileValueVO>();

        public UserProfilesItemListCTRL()
        {
            InitializeComponent();
            if (IsDesignMode) return;
            localizeUserControlControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);
        }

        /// <summary>
        /// Right of the current user on the group; without it every item is shown read-only.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserProfileRightVO UPRight { get; set; }

        /// <summary>
        /// Values to show; setting them rebuilds the list.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<UserProfileValueVO> UPValues
        {
            get => _upValues;
            set
            {
                _upValues = value ?? new List<UserProfileValueVO>();
                RefreshData();
            }
        }

        public void RefreshData()
        {
            if (IsDesignMode) return;
            flpItems.SuspendLayout();
            foreach (Control c in flpItems.Controls.Cast<Control>().ToList())
            {
                flpItems.Controls.Remove(c);
                c.Dispose();
            }

            bool canRead = UPRight == null || UPRight.Right_read || UPRight.Right_write;
            bool canWrite = UPRight != null && UPRight.Right_write;
            foreach (var value in _upValues.Where(v => v.UPItem != null).OrderBy(v => v.UPItem.Sorder))
            {
                var item = new UserProfilesItemCTRL
                {
                    CanRead = canRead,
                    CanWrite = canWrite,
                    ShowNote = value.UPItem.ShowNote,
                    ShowHistory = value.UPItem.ShowHistory,
                    ShowPredecessor = value.UPItem.Predacessor != null,
                    Width = flpItems.ClientSize.Width - 25,
                };
                // Setting the value last draws the item with the flags above.
                item.UPValue = value;
                flpItems.Controls.Add(item);
            }
            flpItems.ResumeLayout(true);
        }

        private void flpItems_Resize(object sender, System.EventArgs e)
        {
            foreach (Control c in flpItems.Controls)
                c.Width = flpItems.ClientSize.Width - 25;
        }
    }
}
