/*
 * Shows the activity types visible in the planner for the session's data-owner user as a
 * single-selection icon list, with a bold header label above it. The constructor fills the list
 * once, keying each item by its TypeKey. When the user clicks an item, the header shows the item's
 * text and ActivityTypeChange is raised. Setting SelectedActivityType selects the matching item
 * through refreshData. While refreshData runs, _isRefreshingData blocks the event, so a selection
 * made in code is not reported back to listeners.
 */
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using welvolor.Common.Utils;
using TelsaVio.Core.Objects.StaticLists;

namespace welvolor.dalnetix.Client.Win.App.Controls.Activity {
    public partial class ActivityTypeSelectorCTRL : AppBaseUserControl {
        /// <summary>
        /// Holds the full loaded list, including types used in the state machine, which get no list
        /// item, so it can hold more entries than the list view shows.
        /// </summary>
        private List<ActivityTypeVO> _activityType;
        private ActivityTypeVO _selectedActivityType;
        /// <summary>
        /// True only while refreshData selects an item in code; OnActivityTypeChange checks it to
        /// drop the event.
        /// </summary>
        private bool _isRefreshingData;

        public ActivityTypeSelectorCTRL() {
            InitializeComponent();

            initializeComponents();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ActivityTypeVO> ActivityType {
            get {
                return _activityType;
            }
            set {
                _activityType = value;
            }
        }

        /// <summary>
        /// The selection handler never writes this field, so after a user click the getter still
        /// returns the last value set here; user choices reach callers only through
        /// ActivityTypeChange.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ActivityTypeVO SelectedActivityType {
            get {
                return _selectedActivityType;
            }
            set {
                _selectedActivityType = value;

                refreshData();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ActivityTypeHeaderText {
            get {
                return lblActivityType.Text;
            }
            set {
                lblActivityType.Text = value;
            }
        }

        private void initializeComponents() {
            // Returning early in the designer means no session data or static lists are read at
            // design time.
            if(IsDesignMode) {
                return;
            }

            localizeUserControlControls(this);

            _activityType = ActivityTypeSL.Instance.ListOfVisibleActivityTypesInPlanner(AppSession.Instance.DataOwnerUser);

            ImageList usedImageListMedium = ImageListFRM.Instance.CommonImageListSmall;

            if(_activityType != null) {
                foreach(ActivityTypeVO item in _activityType) {
                    if(!item.IsUsedInStateMachine) {
                        UltraListViewItem listViewItem = new UltraListViewItem(item.TypeKey);

                        // Without loaded detail, the icon is found by TypeKey in the shared image
                        // list, falling back to index 0 when the lookup gives -1, and the name is
                        // taken with an empty culture.
                        if(item.ActivityDetail == null || !item.ActivityDetail.IsLoaded) {
                            listViewItem.Appearance.Image = usedImageListMedium.Images[(ImageListFRM.Instance.ilstGetIndexFromName(item.TypeKey) != -1 ? ImageListFRM.Instance.ilstGetIndexFromName(item.TypeKey) : 0)];

                            listViewItem.Value = item.DisplayName("");
                            listViewItem.Tag = item;
                        } else {
                            listViewItem.Appearance.Image = item.ActivityDetail.SmallIcon;
                            listViewItem.Value = item.DisplayName(TelsaVio.Config.ClientWinCFG.AppCulture);
                            listViewItem.Tag = item;
                        }

                        // Item keys must be unique, so when two types share a TypeKey only the
                        // first one is added.
                        if(!ultraListViewActivityType.Items.Exists(listViewItem.Key)) {
                            ultraListViewActivityType.Items.Add(listViewItem);
                        }
                    }
                }
            }

            WinFormStyleHelper.Instance.LoadResources(this);
        }

        /// <summary>
        /// Hides only the group box holding the list; the header panel stays visible.
        /// </summary>
        public void HideActivitySelector(bool pHide) {
            ultraGroupBoxMain.Visible = !pHide;
        }

        public void refreshData() {
            _isRefreshingData = true;

            // With null, the selection and the header are left as they are, but the column widths
            // below are still recomputed.
            if(_selectedActivityType != null) {
                ultraListViewActivityType.SelectedItems.Clear();
                foreach(UltraListViewItem item in ultraListViewActivityType.Items) {
                    if(item.Key == _selectedActivityType.TypeKey) {
                        // Replacing the Tag means a later ActivityTypeChange carries this exact
                        // instance.
                        item.Tag = _selectedActivityType;
                        ultraListViewActivityType.SelectedItems.Add(item);
                        ultraListViewActivityType.ActiveItem = item;
                        break;
                    }
                }

                // Set after the selection, so TypeName is what the header ends up showing.
                ActivityTypeHeaderText = _selectedActivityType.TypeName;
            }
            _isRefreshingData = false;

            UltraListView listView = ultraListViewActivityType;
            Rectangle displayRectangle = listView.DisplayRectangle;
            int availableWidth = displayRectangle.Width;
            // Example: a display width of 600 with a main column width of 0 reserves 200, leaving
            // 400; with one visible sub-item column, that column gets 400.
            availableWidth -= listView.MainColumn.Width > 0 ? listView.MainColumn.Width : 200;
            bool visibleByDefault = listView.ViewSettingsDetails.SubItemColumnsVisibleByDefault;
            int visibleColumnCount = 0;

            foreach(UltraListViewSubItemColumn column in listView.SubItemColumns) {
                // A column counts as visible when explicitly True, or when it is Default and the
                // view shows columns by default.
                if(column.VisibleInDetailsView == DefaultableBoolean.True || (visibleByDefault && column.VisibleInDetailsView == DefaultableBoolean.Default)) {
                    visibleColumnCount++;
                }
            }

            // Every sub-item column, hidden or not, gets the same share of the width.
            foreach(UltraListViewSubItemColumn column in listView.SubItemColumns) {
                column.Width = availableWidth / visibleColumnCount;
            }
        }

        private void ultraListViewActivityType_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e) {
            // The handler only acts when some item remains selected, so a pure deselection changes
            // neither the header nor the event.
            if(e.SelectedItems.First != null) {
                lblActivityType.Text = e.SelectedItems.First.Value.ToString();

                // If the Tag is not an ActivityTypeVO, the `as` cast passes null as the selected
                // type.
                OnActivityTypeChange(new ActivityTypeChangeEventArgs(e.SelectedItems.First.Tag as ActivityTypeVO));
            }
        }
        public delegate void ActivityTypeChangeEventHandler(object sender, ActivityTypeChangeEventArgs e);
        public event ActivityTypeChangeEventHandler ActivityTypeChange;

        protected virtual void OnActivityTypeChange(ActivityTypeChangeEventArgs e) {
            if(!_isRefreshingData && ActivityTypeChange != null) {
                ActivityTypeChange(this, e);
            }
        }

        public class ActivityTypeChangeEventArgs : EventArgs {
            public ActivityTypeVO SelectedActivityType;

            public ActivityTypeChangeEventArgs(ActivityTypeVO selectedActivityType) {
                SelectedActivityType = selectedActivityType;
            }
        }

        private void ultraListViewActivityType_ColumnResized(object sender, ColumnResizedEventArgs e) {

        }
    }
}
