/*
 * Shows one selected person or institution in a read-only text box, with buttons to browse for
 * one, open its detail form, or clear it. Browsing asks GuiRequestor to show a PersonAndAddress
 * form with a fresh token from the DialogListener. The completion handler ignores results that
 * carry any other token, takes the first returned item, assigns it to SelectedItem and raises
 * ItemSelected. The SelectedItem setter refreshes the text, an optional custom display name, the
 * tooltip and the Detail/Delete button states. SetEnabled and GetEnabled share state through
 * txtPicker.Enabled, which the setter reads when deciding whether removal is allowed.
 */
#region using directives

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using TelsaVio.Core.Objects;

using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolTip;

using TelsaVio.Core.Values;

#endregion

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public partial class PersInstSelectorCTRL : AppBaseUserControl
    {
        #region Private Attributes & Properties

        /// <summary>
        /// Current selection. Only the SelectedItem setter writes it, so the text box and buttons
        /// stay in step with it.
        /// </summary>
        BaseVO _selectedItem;

        /// <summary>
        /// Holds the token of the pending browse request and the last dialog result and parameters.
        /// Its EventExtHandler is assigned once and reused, so the same delegate instance that
        /// BrowseItems subscribes is the one later unsubscribed.
        /// </summary>
        readonly DialogListener _browseItemsDL = new DialogListener();

        #endregion

        public PersInstSelectorCTRL()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it configures the buttons and ttManager
            // created there.
            InitializeComponents();
        }

        #region Event and Event Handler

        public class ItemSelectedEventArgs : EventArgs
        {
            public BaseVO SelectedItem { get; private set; }

            public ItemSelectedEventArgs(BaseVO item)
            {
                SelectedItem = item;
            }
        }

        public enum QuickSelectorType
        {
            Person,
            Institution,
        }

        /// <summary>
        /// Raised after a browse completes with at least one item, and after Delete, where the item
        /// is null.
        /// </summary>
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        private void OnItemSelected(object sender, ItemSelectedEventArgs e)
        {
            if (ItemSelected != null)
            {
                ItemSelected(sender, e);
            }
        }

        #endregion

        #region Public Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseVO SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                // Starts from DisplayName; a custom display name found below can overwrite it.
                txtPicker.Text = (_selectedItem != null) ? _selectedItem.DisplayName : string.Empty;

                if((_selectedItem is PersonVO) && !string.IsNullOrEmpty(PersonDisplayNameQuery))
                {
                    var displayName = string.Empty;
                    var toolTip = string.Empty;

                    // Looks up a custom name and tooltip by item id and query. A non-empty name
                    // replaces the text and is also written into the selected PersonVO itself,
                    // marking its print name as overridden.
                    PersonBO.GetCustomDisplayName(_selectedItem.Id, this.PersonDisplayNameQuery, out displayName, out toolTip);
                    if(!string.IsNullOrEmpty(displayName))
                    {
                        this.txtPicker.Text = displayName;
                        (_selectedItem as PersonVO).IsPrintNameOverriden = true;
                        (_selectedItem as PersonVO).PrintName = displayName;
                    }

                    // The tooltip is set even when no custom name came back; an empty tooltip text
                    // is passed as null.
                    this.ttManager.SetUltraToolTip(this.txtPicker, 
                                                   string.IsNullOrEmpty(toolTip) ? 
                                                    null : new UltraToolTipInfo(toolTip, ToolTipImage.Info, String.Empty, DefaultableBoolean.True));
                }

                // Same lookup for institutions, except that only PrintName is written and no
                // override flag is set.
                if ((_selectedItem is InstitutionVO) && !string.IsNullOrEmpty(InstitutionDisplayNameQuery))
                {
                    var displayName = string.Empty;
                    var toolTip = string.Empty;

                    InstitutionBO.GetCustomDisplayName(_selectedItem.Id, InstitutionDisplayNameQuery, out displayName, out toolTip);
                    if (!string.IsNullOrEmpty(displayName))
                    {
                        this.txtPicker.Text = displayName;
                        (_selectedItem as InstitutionVO).PrintName = displayName;
                    }
                    this.ttManager.SetUltraToolTip(this.txtPicker,
                                                   string.IsNullOrEmpty(toolTip) ?
                                                    null : new UltraToolTipInfo(toolTip, ToolTipImage.Info, String.Empty, DefaultableBoolean.True));
                }
               
                // Detail and remove are usable only while something is selected; remove also
                // respects the enabled state set through SetEnabled.
                btnDetail.Enabled = (_selectedItem != null);
                // GetEnabled reads txtPicker.Enabled, so after SetEnabled(false), assigning an
                // item still leaves Delete disabled.
                btnDelete.Enabled = (_selectedItem != null) && GetEnabled();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QuickSelectorType SelectorType { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PersonButtonVisible
        {
            get
            {
                return btnSelectPerson.Visible;
            }
            set
            {
                btnSelectPerson.Visible = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InstitutionButtonVisible
        {
            get
            {
                return btnSelectInstitution.Visible;
            }
            set
            {
                btnSelectInstitution.Visible = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PersonDisplayNameQuery
        {
            get;
            set;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string InstitutionDisplayNameQuery
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Delete needs both the enable flag and a selection. Detail depends only on the selection,
        /// so details stay viewable while the control is disabled.
        /// </summary>
        public void SetEnabled(bool pEnableEditor)
        {
            txtPicker.Enabled = pEnableEditor;
            btnSelectPerson.Enabled = pEnableEditor;
            btnSelectInstitution.Enabled = pEnableEditor;
            btnDelete.Enabled = pEnableEditor && SelectedItem != null;
            btnDetail.Enabled = SelectedItem != null;
        }

        /// <summary>
        /// The text box's Enabled state is the single record of whether the control is enabled.
        /// </summary>
        public bool GetEnabled()
        {
            return this.txtPicker.Enabled;
        }

        #endregion

        #region Component Methods

        private void InitializeComponents()
        {
            // In design mode the method returns before any image lookup, localization or handler
            // wiring, so the buttons keep their designer state.
            if (IsDesignMode)
            {
                return;
            }

            btnSelectInstitution.Appearance.Image = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName(@"SmallInstitution.png");
            btnSelectPerson.Appearance.Image = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstLargeGetImageFromName(@"NewPerson");
            btnDetail.Appearance.Image = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName("User.png");
            btnDelete.Appearance.Image = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetImageFromName(@"Delete.png");

            ttManager.SetUltraToolTip(btnSelectInstitution, new UltraToolTipInfo(LocalizeKey("btnBrowseInstitutions", "Browse Institutions"), ToolTipImage.Info, String.Empty, DefaultableBoolean.True));
            ttManager.SetUltraToolTip(btnSelectPerson, new UltraToolTipInfo(LocalizeKey("btnBrowsePersons", "Browse Persons"), ToolTipImage.Info, String.Empty, DefaultableBoolean.True));
            ttManager.SetUltraToolTip(btnDetail, new UltraToolTipInfo(LocalizeKey("tbData_ShowDetail", "Show details..."), ToolTipImage.Info, String.Empty, DefaultableBoolean.True));
            ttManager.SetUltraToolTip(btnDelete, new UltraToolTipInfo(LocalizeKey("tbMain_Remove", "Remove"), ToolTipImage.Info, String.Empty, DefaultableBoolean.True));

            // Assigned once here. BrowseItems subscribes it before each dialog and the completion
            // handler removes it.
            _browseItemsDL.EventExtHandler = new DialogCompletedEventHandler(browseItems_DialogCompletedExt);

            // Nothing is selected yet, so Detail and Delete start disabled.
            btnDetail.Enabled = false;
            btnDelete.Enabled = false;
        }

        #endregion

        #region Click Event Combers

        private void btnDetail_Click(object sender, EventArgs e)
        {
            // Wraps the VO in a new BO for the detail form. When nothing is selected, neither
            // branch matches and the click does nothing.
            if (SelectedItem is PersonVO)
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, new object[] { new PersonBO(SelectedItem as PersonVO), true });
            }
            else if (SelectedItem is InstitutionVO)
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM, new object[] { new InstitutionBO(SelectedItem as InstitutionVO), true });   
            }
        }

        private void btnSelectPerson_Click(object sender, EventArgs e)
        {
            // Both browse buttons run the same request; SelectorType, not the button pressed,
            // decides what kind of item is asked for.
            BrowseItems();
        }

        private void btnSelectInstitution_Click(object sender, EventArgs e)
        {
            BrowseItems();
        }

        private void BrowseItems()
        {
            try
            {
                // A new token is taken before subscribing, so completions from earlier dialogs
                // fail the token check in the handler.
                _browseItemsDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseItemsDL.EventExtHandler;
                // DialogCompletedExt makes the result arrive through
                // OnDialogCompletedExtMessageHandler, which was subscribed just above.
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonAndAddress, 
                                                        new object[] { true, _browseItemsDL.Token, SelectorType.ToString(), GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt});
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void browseItems_DialogCompletedExt(object sender, DialogCompletedEventArgs e)
        {
            try
            {
                // While subscribed, this handler also sees completions of other dialogs. It
                // returns without unsubscribing, so it keeps waiting for its own token.
                if (!e.Token.Equals(_browseItemsDL.Token)) return;

                // The result and parameters are stored whatever the outcome, including a cancel.
                _browseItemsDL.Parameters = e.Parameters;
                _browseItemsDL.DialogResult = e.DialogResult;

                // Acts only on OK with at least one parameter. The first parameter is cast to
                // ArrayList, and only its first element is used.
                if (e.DialogResult.Equals(DialogResult.OK) && e.Parameters.Length > 0)
                {
                    var selectedItems = (ArrayList)e.Parameters[0];
                    if (selectedItems.Count > 0)
                    {
                        if (selectedItems[0] is IBusinessObject)
                        {
                            if(selectedItems[0] is InstitutionBO)
                            {
                                ((InstitutionBO)selectedItems[0]).ensureLoaded();
                                SelectedItem = ((InstitutionBO)selectedItems[0]).Values;
                            }
                            else if(selectedItems[0] is PersonBO)
                            {
                                ((PersonBO)selectedItems[0]).ensureLoaded(false, false, false);
                                SelectedItem = ((PersonBO)selectedItems[0]).Values;
                            }
                        }
                        else
                        {
                            // Items that are not BaseVO become null here, which clears the
                            // selection and raises ItemSelected with a null item.
                            SelectedItem = selectedItems[0] as BaseVO;
                        }

                        // Also raised when the item is a business object that is neither
                        // InstitutionBO nor PersonBO; SelectedItem then keeps its earlier value.
                        OnItemSelected(this, new ItemSelectedEventArgs(SelectedItem));
                    }
                }

                // Reached for both OK and cancelled results once the token matches, ending this
                // request's subscription.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseItemsDL.EventExtHandler;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Clearing through the setter empties the text and disables Detail and Delete before
            // listeners are told of the null selection.
            SelectedItem = null;
            OnItemSelected(this, new ItemSelectedEventArgs(SelectedItem));
        }

        #endregion
    }
}
