/*
 * Keeps a list of selected persons and institutions and shows it in a grid bound through bsTarget,
 * with a label counting each kind. The list lives as the binding source's DataSource and is
 * wrapped in DisplayObject rows, while TargetList hands callers the plain value objects. The add
 * buttons open the main search form through GuiRequestor under a fresh token, and a token-matched
 * completion handler appends the chosen items, resets the bindings, unsubscribes itself and
 * refreshes the counter. InitializeComponents must have set the empty list before any add or
 * delete can work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using System.Collections;
using System.ComponentModel;
using welvolor.Common.Utils;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public partial class PersInstMultiSelectorCTRL : AppBaseUserControl
    {
        #region Properties
        /// <summary>
        /// The as cast yields null while DataSource is still the designer's typeof(DisplayObject),
        /// which is the case in design mode because InitializeComponents returns before assigning a
        /// list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        private List<DisplayObject> _TargetList {get{return bsTarget.DataSource as List<DisplayObject>;} set{bsTarget.DataSource = value;}}
        /// <summary>
        /// The getter builds a new list of Items on every read. The setter always installs a fresh
        /// list; for a null value it returns with that list empty, before the bindings reset and
        /// the counter refresh.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<BaseVO> TargetList { get { return _TargetList.Select(i => i.Item).ToList(); } set { _TargetList = new List<DisplayObject>(); if (value == null) return; foreach (BaseVO vo in value) _TargetList.Add(new DisplayObject(vo, AddressOf(vo))); bsTarget.ResetBindings(false); RefreshCounters(); } }

        /// <summary>
        /// A person takes the PrintName of its first workplace's address, an institution its own
        /// address; a person with no workplaces, a missing address or any other type gives "".
        /// </summary>
        private static string AddressOf(BaseVO vo) => (vo is PersonVO && ((PersonVO)vo).Workplaces.Count > 0 && ((PersonVO)vo).Workplaces[0].Address != null) ? ((PersonVO)vo).Workplaces[0].Address.PrintName : (vo is InstitutionVO && ((InstitutionVO)vo).Address != null) ? ((InstitutionVO)vo).Address.PrintName : "";

        #endregion

        #region Members
        /// <summary>
        /// Each listener carries the token, result and parameters of one pending search request,
        /// one for persons and one for institutions.
        /// </summary>
        private GuiRequestor.DialogListener _browsePersonDL = new GuiRequestor.DialogListener();
        private GuiRequestor.DialogListener _browseInstDL = new GuiRequestor.DialogListener();

        #endregion

        #region Constructor (PersInstMultiSelectorCTRL)
        public PersInstMultiSelectorCTRL()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it sets images and tooltips on the controls
            // that call creates.
            InitializeComponents();
        }
        #endregion

        #region Methods
        #region InitializeComponents
        private void InitializeComponents()
        {
            if (IsDesignMode) return;
            localizeUserControlControls(this);
            WinFormStyleHelper.Instance.LoadResources(this);

            _browsePersonDL.EventExtHandler = new GuiRequestor.DialogCompletedEventHandler(browsePerson_DialogCompletedExt);
            _browseInstDL.EventExtHandler = new GuiRequestor.DialogCompletedEventHandler(browseInst_DialogCompletedExt);

            // Both completion handlers and the delete handler add to or search this list, so it
            // must exist before any button is used.
            _TargetList = new List<DisplayObject>();

            btnAddInst.Appearance.Image = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstLargeGetImageFromName("AddInstitution");
            // Replaces the designer's plain tooltip with localized text, falling back to the
            // English string when the key is missing.
            ttManager.SetUltraToolTip(btnAddInst, new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(LocalizeKey("btnAddInstToolTip", "Add Institutions"), Infragistics.Win.ToolTipImage.Info, "", Infragistics.Win.DefaultableBoolean.True));
            btnAddPers.Appearance.Image = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstLargeGetImageFromName("AddPerson");
            ttManager.SetUltraToolTip(btnAddPers, new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(LocalizeKey("btnAddPersToolTip", "Add Persons"), Infragistics.Win.ToolTipImage.Info, "", Infragistics.Win.DefaultableBoolean.True));
            btnDelete.Appearance.Image = global::dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstLargeGetImageFromName("Delete");
            ttManager.SetUltraToolTip(btnDelete, new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(LocalizeKey("btnDeleteToolTip", "Delete selected item"), Infragistics.Win.ToolTipImage.Info, "", Infragistics.Win.DefaultableBoolean.True));
        }
        #endregion

        #region RefreshData
        /// <summary>
        /// Rebuilds every row with an address recomputed by AddressOf and gives the new list to the
        /// grid itself; bsTarget and _TargetList keep their old rows.
        /// </summary>
        public void RefreshData()
        {
            List<DisplayObject> NewItems = new List<DisplayObject>();
            foreach (DisplayObject display in _TargetList)
            {
                BaseVO vo = display.Item;
                NewItems.Add(new DisplayObject(vo, AddressOf(vo)));
            }
            grdTargets.DataSource = NewItems;
        }
        #endregion
        #endregion

        #region Event Handlers
        private void btnAddPers_Click(object sender, EventArgs e)
        {
            browsePerson();
        }

        private void btnAddInst_Click(object sender, EventArgs e)
        {
            browseInstitution();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (grdTargets.ActiveRow != null)
            {
                // The row is matched by reference between the grid's hidden Item cell and each
                // entry's Item, and the first match is removed through bsTarget so the grid
                // updates.
                bsTarget.Remove((bsTarget.DataSource as List<DisplayObject>).Find(p => (object)p.Item == grdTargets.ActiveRow.Cells["Item"].Value));
            }
            // Runs even when no row is active, in which case nothing is removed.
            RefreshCounters();
        }
        #endregion

        #region Private Methodes

        /// <summary>
        /// A new token marks this request, and the handler is subscribed before the form is
        /// demanded so the completion can reach it. Returns true only if the listener's result is
        /// already OK when the call returns; any exception is shown and gives false.
        /// </summary>
        private bool browsePerson()
        {
            try
            {
                _browsePersonDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browsePersonDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MainSearchFRM, true, _browsePersonDL.Token, "person",
                GuiRequestor.DialogCompletedNotifyType.RepeatOnOKCancelStayLast);
                return (_browsePersonDL.DialogResult.Equals(DialogResult.OK));
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return false;
            }
        }

        /// <summary>
        /// Same flow as browsePerson, asking the search form for institutions under the institution
        /// listener's token.
        /// </summary>
        private bool browseInstitution()
        {
            try
            {
                _browseInstDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseInstDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MainSearchFRM, true, _browseInstDL.Token, "institution",
                GuiRequestor.DialogCompletedNotifyType.RepeatOnOKCancelStayLast);
                return (_browseInstDL.DialogResult.Equals(DialogResult.OK));
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return false;
            }
        }

        private void browsePerson_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                // treat only messages that belong to this request
                if (!e.Token.Equals(_browsePersonDL.Token)) return;
                // Stores the result on the listener so browsePerson can read it.
                _browsePersonDL.Parameters = e.Parameters;
                _browsePersonDL.DialogResult = e.DialogResult;
                if (e.DialogResult.Equals(DialogResult.OK))
                {
                    // On OK the first parameter is read as an ArrayList whose entries are all cast
                    // to PersonBO; each is loaded before its values and workplace address are
                    // read.
                    foreach (PersonBO person in (ArrayList)e.Parameters[0])
                    {
                        person.ensureLoaded(true, false, false);
                        // This address comes from the workplace's getAddressName, not from
                        // AddressOf; RefreshData later replaces it with the AddressOf result.
                        _TargetList.Add(new DisplayObject(person.Values, person.Workplace.getAddressName()));
                    }
                }
                bsTarget.ResetBindings(false);
                // The handler is removed on OK and on cancel alike, but an exception thrown
                // earlier skips this line and leaves it subscribed.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browsePersonDL.EventExtHandler;
                RefreshCounters();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void browseInst_DialogCompletedExt(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            try
            {
                // treat only messages that belong to this request
                if (!e.Token.Equals(_browseInstDL.Token)) return;
                _browseInstDL.Parameters = e.Parameters;
                _browseInstDL.DialogResult = e.DialogResult;
                if (e.DialogResult.Equals(DialogResult.OK))
                {
                    // Each entry of the first parameter is cast to InstitutionBO and loaded before
                    // its values and address name are read.
                    foreach (InstitutionBO institution in (ArrayList)e.Parameters[0])
                    {
                        institution.ensureLoaded();
                        _TargetList.Add(new DisplayObject(institution.Values, institution.getAddressName()));
                    }
                }
                bsTarget.ResetBindings(false);
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseInstDL.EventExtHandler;
                RefreshCounters();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void RefreshCounters()
        {
            // BeTypeNumber 12 counts as institution and 10 as person; other values count in
            // neither. For items typed 10, 10, 12 the default text reads "Selected Persons: 2,
            // Selected Institutions: 1".
            int InstCount = TargetList.Count(p => p.BeTypeNumber == 12);
            int PersCount = TargetList.Count(p => p.BeTypeNumber == 10);
            lblCounter.Text = string.Format(LocalizeKey("persInstTargetCount", "Selected Persons: {0}, Selected Institutions: {1}"), PersCount, InstCount);
        }

        #endregion
    }

    /// <summary>
    /// One grid row: the wrapped value object in the hidden Item column, its display name and an
    /// address fixed at construction.
    /// </summary>
    [Serializable]
    public class DisplayObject
    {
        public BaseVO Item { get; set; }
        [DisplayNameLoc("targgrdDisplayName")]
        public string DisplayName { get { return ((Item is PersonVO) ? (Item as PersonVO).DisplayName : (Item is InstitutionVO) ? ((InstitutionVO)Item).DisplayName : ""); } }
        [DisplayNameLoc("targgrdAddress")]
        public string Address { get; set; }
        public DisplayObject(BaseVO pVO, string pAddress)
        {
            Item = pVO;
            Address = pAddress;
        }
    }
}
