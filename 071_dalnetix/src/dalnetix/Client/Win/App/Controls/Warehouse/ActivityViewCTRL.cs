/*
 * Displays one activity as its type, target and start time, or a not-selected placeholder, and
 * lets the user replace it with another activity of the same day. Every write to Activity runs
 * refreshData, which switches between the placeholder and the three labels. BrowseActivitiesAsync
 * loads and filters the day's activities on a worker thread, shows a single-choice list, and
 * writes the pick back through Activity. The remove button leaves Activity alone and only raises
 * OnRemoveRequestMessageHandler, so the owner decides what removal means.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Forms.ViewModel;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Core.Values.Warehouse;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    /// <summary>
    /// Shows the activity a warehouse transfer is booked to (time, target and type), with
    /// optional change and remove buttons. Browsing offers the data owner's activities of
    /// ActivityDate whose type is one of the stock-out activity types of the warehouse module.
    /// </summary>
    public partial class ActivityViewCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Backing field for Activity; code should assign through the property so the labels stay
        /// in step with it.
        /// </summary>
        private ActivityBO _activityBO;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ActivityBO Activity
        {
            get => _activityBO;
            // Every assignment runs refreshData, including null, which brings back the
            // not-selected label.
            set
            {
                _activityBO = value;
                refreshData();
            }
        }

        /// <summary>
        /// Day whose activities BrowseActivitiesAsync offers; only the date part is used.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime ActivityDate { get; set; } = DateTime.Today;

        /// <summary>
        /// Has no field of its own: reading and writing go straight to the button's Visible flag,
        /// which starts false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisplayChangeButton
        {
            get { return cmdChange.Visible; }
            set { cmdChange.Visible = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisplayRemoveButton
        {
            get { return cmdRemove.Visible; }
            set { cmdRemove.Visible = value; }
        }

        /// <summary>
        /// Raised with empty arguments by the remove button; nothing in this control clears
        /// Activity in response.
        /// </summary>
        public event EventHandler OnRemoveRequestMessageHandler;

        public ActivityViewCTRL()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it styles and refreshes the labels created
            // there.
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            if (IsDesignMode) return;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            localizeUserControlControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);
            // Activity is still null here, so the control starts by showing only the not-selected
            // label.
            refreshData();
        }

        public void refreshData()
        {
            if (IsDesignMode) return;
            // An activity whose Values report IsNew counts as not selected. The placeholder and
            // the type label sit at the same position, so exactly one of them is shown.
            bool selected = _activityBO != null && _activityBO.Values != null && !_activityBO.Values.IsNew;
            lblNotSelected.Visible = !selected;
            lblActivityType.Visible = selected;
            lblTarget.Visible = selected;
            lblDate.Visible = selected;
            if (!selected) return;

            var vo = _activityBO.Values;
            lblActivityType.Text = vo.Type != null ? vo.Type.TypeName : "";
            lblTarget.Text = vo.ReferencedObject != null ? vo.ReferencedObject.DisplayName : "";
            // DateTime.MinValue stands for no start time and gives an empty label; otherwise the
            // short date is followed by a 24-hour time such as 14:05.
            lblDate.Text = vo.TimeStart.Equals(DateTime.MinValue)
                ? ""
                : vo.TimeStart.ToShortDateString() + " " + vo.TimeStart.ToString("HH:mm");
        }

        /// <summary>
        /// Loads the activities in the background, then lets the user pick one. A cancelled pick
        /// or an empty list leaves Activity unchanged.
        /// </summary>
        public async Task BrowseActivitiesAsync()
        {
            try
            {
                // The query range runs from midnight of this day to one tick before the next
                // midnight, so it covers the whole day and nothing of the next.
                var day = ActivityDate.Date;
                var user = AppSession.Instance.DataOwnerUser.Values;
                var allowedTypes = AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().StockOutActivityTypesList;
                // The query, the type filter and the sort all run on a worker thread; the code
                // after the await goes on to show dialogs and set labels.
                List<ActivityVO> activities = await Task.Run(() =>
                    ActivityBO.getListForRefBe2InTimeRangeWithCR(user, day, day.AddDays(1).AddTicks(-1), true)
                        .Where(a => a.Type != null && allowedTypes.Contains(a.Type.Id))
                        .OrderBy(a => a.TimeStart)
                        .ToList());

                if (activities.Count == 0)
                {
                    welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(
                        Seltevan.Common.Utils.SharedStringsHelper.Text("whNoActivityForDate", "There is no activity on this day to book the transfer to."));
                    return;
                }

                var viewModel = new ListSelectorViewModel();
                // The list item whose Id matches the current activity is the only one passed true,
                // so the current choice is marked.
                viewModel.DisplayDialogSingle(activities
                    .Select(a => new ListSelectorItem(_activityBO != null && a.Id == _activityBO.Values.Id, a.DisplayName, a))
                    .ToList(), FindForm());
                // Assigning through Activity rather than the field makes the labels show the new
                // pick at once.
                if (viewModel.ReturnObject is ActivityVO chosen)
                {
                    Activity = new ActivityBO(chosen);
                }
            }
            catch (Exception ex)
            {
                // Errors from loading or from the dialog are shown to the user and not rethrown,
                // so the async void click handler cannot crash the form.
                AppSession.showErrorMessage(ex);
            }
        }

        private async void cmdChange_Click(object sender, EventArgs e)
        {
            await BrowseActivitiesAsync();
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            OnRemoveRequestMessageHandler?.Invoke(this, EventArgs.Empty);
        }
    }
}
