/*
 * A Windows Forms dialog that walks the user through an update request in numbered steps, starting
 * at step 1 with the Previous button disabled. The constructor builds the designer controls, then
 * resolves an optional public registry service, then fills every picker from static lists and
 * module settings. Callers set SelectedURType and UpdateRequest before calling RefreshData.
 * RefreshData prepares the tabs and objects, then loads the notes from UpdateRequest.Values and
 * sets the step labels. The public registry, when present, adds two lookup buttons to the ICO
 * editor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.UpdateRequest.Service.Contract.PublicRegistry;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;

namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    public partial class UpdateRequestDetailFRM : AppBaseForm
    {
        #region Private variables
        /// <summary>
        /// The current step is 1-based and starts at 1; until the step count is set, the counter
        /// label would read 1/0.
        /// </summary>
        private int _actualStep = 1, _availableSteps;
        /// <summary>
        /// Assigned once in the constructor and may be null, because the factory lookup there is
        /// null-conditional; a null value leaves the ICO editor without its extra buttons.
        /// </summary>
        private readonly Dalnetix.UpdateRequest.Service.Contract.PublicRegistry.IPublicRegistry _publicRegistry;
        PersonBO _persUpd = new PersonBO();
        InstitutionBO _instBO = new InstitutionBO();
        InstitutionBO _instUpd = new InstitutionBO();
        InstitutionUnitBO _instUnitUpd = new InstitutionUnitBO();
        ArrayList _instUnitList = new ArrayList();
        /// <summary>
        /// Holds the localized placeholder put into the new-note box, so the placeholder can be
        /// told apart from text the user typed.
        /// </summary>
        string _emptyNote = "";
        bool _instUnitWasAdded, _skipValidation, _newInstitutionClicked;
        DialogListener _browsePersonDL = new DialogListener();
        DialogListener _browseInstDL = new DialogListener();
        #endregion

        #region Controls
        private IContainer components;
        private ImprovedPanelCTRL panBottom;
        private UltraTabControl tabMain;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraTabPageControl ultraTabPageControl1;
        private UltraTabPageControl ultraTabPageControl2;
        private UltraTabPageControl ultraTabPageControl3;
        private UltraTabPageControl ultraTabPageControl4;
        private UltraTabPageControl ultraTabPageControl5;
        private UltraButton btnNext;
        private UltraButton btnPrevious;
        private UltraGroupBox grpNotes;
        private UltraGroupBox grpOperatorNote;
        private RichTextBox txtOperatorNotes;
        private UltraGroupBox grpUserNotes;
        private RichTextBox txtUserNotesNew;
        private RichTextBox txtUserNotesOld;
        private UltraLabel lblRequestType;
        private UltraLabel ChangeRequest_lblCaption;
        private UltraLabel lblObjectName;
        private UltraLabel lblStepCounter;
        private UltraTabPageControl ultraTabPageControl6;
        private UltraGroupBox grpPersonName;
        private UltraGroupBox grpPersonProfile;
        private UltraGroupBox grpInstitutionProfile;
        private UltraLabel lblGender;
        private UltraComboEditor lstGender;
        private UltraLabel lblTitleAfter;
        private UltraLabel lblLastName;
        private UltraLabel lblMiddleName;
        private UltraLabel lblFName;
        private UltraLabel lblTitleBefore;
        private UltraComboEditor txtTitleBefore;
        private UltraTextEditor txtFirstName;
        private UltraComboEditor txtTitleAfter;
        private UltraTextEditor txtMiddleName;
        private UltraTextEditor txtLastName;
        private UltraLabel lblPersonType;
        private UltraComboEditor lstPersonType;
        private TableLayoutPanel tlpPersonDetail;
        private TableLayoutPanel tlpPersonProfile;
        private TableLayoutPanel tlpInstitutionProfile;
        private UltraButton btnPickInstitution;
        private UltraButton btnCreateNewInstitution;
        private AddressEditCTRL addressEditCTRLworkplace;
        private ContactInformationEditCTRL contactInformationEditWorkplace;
        private UltraGroupBox grpSpecialization;
        private UltraComboEditor lstSpecialization1;
        private UltraComboEditor lstSpecialization3;
        private UltraLabel lblSpecialization3;
        private UltraLabel lblSpecialization2;
        private UltraLabel lblSpecialization1;
        private UltraComboEditor lstSpecialization2;
        private UltraGroupBox ultraGroupBox2;
        private UltraLabel lblWorkplaceInstitution;
        private UltraTextEditor txtInstitution;
        private UltraComboEditor cmbWpInstUnit;
        private UltraComboEditor lstPosition;
        private UltraLabel lblPosition;
        private UltraLabel lblSection2;
        private TableLayoutPanel tlpWorkplaceOptions;
        private FlowLayoutPanel flpInstitutionButtons;
        private UltraButton btnCopyAddress;
        private UltraGroupBox grpInstUnit;
        private UltraButton btnModifySection;
        private UltraLabel lblSection;
        private UltraButton btnAddSection;
        private AddressEditCTRL addressEditCTRLsection;
        private ContactInformationEditCTRL contactInformationEditCTRLsection;
        private UltraComboEditor lstInstUnit;
        private UltraGroupBox grpInstitution;
        private AddressEditCTRL addressEditCTRLinst;
        private ContactInformationEditCTRL contactInformationEditCTRLinst;
        private UltraLabel lblCompanyName;
        private UltraTextEditor txtCompanyName;
        private UltraLabel lblInstType;
        private UltraComboEditor lstInstitutionType;
        private TableLayoutPanel tlpNotes;
        private TableLayoutPanel tlpInstInner;
        private ImprovedPanelCTRL panInstContact;
        private ImprovedPanelCTRL panInstName;
        private TableLayoutPanel tlpInstSection;
        private ImprovedPanelCTRL panInstSection;
        private ImprovedPanelCTRL panDuplicityRight;
        private ImprovedPanelCTRL panPersonProfiles;
        private ImprovedPanelCTRL panInstitutionProfiles;
        private UltraButton btnRemoveItem;
        private UltraButton btnAddItem;
        private TableLayoutPanel tableLayoutPanel3;
        private UltraLabel lblMSDAmount;
        private UltraLabel lblMSDDistributor;
        private UltraLabel lblMSDDate;
        private UltraDateTimeEditor dteMissingSD;
        private UltraLabel lblMSDProducts;
        private UltraNumericEditor numMSDAmount;
        private TableLayoutPanel sData;
        private TableLayoutPanel tlpMissingSalesData;
        private ImprovedPanelCTRL panSharedTop;
        private UltraLabel lblStepName;
        private UltraLabel lblStepInfo;
        private UpdateRequestDiffXsltCTRL updateRequestDiffXsltCTRL1;
        private TableLayoutPanel tlpWorkplace;
        private UltraLabel lblChainProvider;
        private UltraButton btnSaveUR;
        private UltraButton btnSend;
        private UltraOptionSet ultraOptionSet1;
        private UltraOptionSet optMerge;
        private UltraButton btnRemoveAllItems;
        private FlowLayoutPanel flpHeader;
        private UltraComboEditor cmbMSDDistributor;
        private MultiSelectComboCTRL multiCmbProducts;
        private UltraButton btnPickChainProvider;
        private UltraTextEditor teChainProvider;
        private UltraButton btnViewDetail;
        private UltraLabel lblIBAN;
        private UltraTextEditor txtIBAN;
        private UltraLabel lblICO;
        private UltraTextEditor txtICO;
        private UltraLabel lblDICLabel;
        private UltraTextEditor txtDIC;
        private UltraLabel lblIDNO2Label;
        private UltraTextEditor txtIDNO2;
        private UltraLabel lblBirthdate;
        private UltraDateTimeEditor dtBirthdate;
        private UltraButton btnShowSection;
        private UltraLabel lblRequestDate;
        private UltraLabel lblRequestReason;
        private UltraDateTimeEditor dtRequestDate;
        private UltraComboEditor cmbRequestReason;
        #endregion

        #region Public properties ---
        /// <summary>
        /// Hidden serialization keeps the designer from writing these runtime-only values into
        /// generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UpdateRequestVO.UpdateRequestAction SelectedURType { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<InstitutionBO> Institutions { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<PersonBO> Persons { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UpdateRequestBO UpdateRequest { get; set; }

        [Bindable(true), Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RedStyle { get; set; }
        #endregion

        #region Constructor
        // Ctor
        public UpdateRequestDetailFRM()
        {
            // The designer-created controls must exist first, because InitializeComponents below
            // configures and fills them.
            InitializeComponent();
            // The null-conditional call turns a missing factory into a null registry instead of an
            // exception.
            this._publicRegistry = Locator.Get<Dalnetix.UpdateRequest.Service.PublicRegistry.PublicRegistryFactory>()?.Get();

            // Runs last so that the localization, styling and list filling see the finished
            // control tree and the resolved registry.
            InitializeComponents();
        }
        #endregion

        #region Private methods --------
        // init control stuff
        private void InitializeComponents()
        {
            // In the designer host, no session or module settings are available, so all runtime
            // setup is skipped.
            if (IsDesignMode)
            {
                return;
            }

            WinFormStyleHelper.Instance.LoadResources(this);
            this.localizeFormControls(this);

            // Step 1 is the first step, so there is nothing to go back to yet.
            this.btnPrevious.Enabled = false;

            // The pickers are filled before the note placeholder and captions are set; a failure
            // there is reported and does not stop the rest of this method.
            InitializeControlsData();

            // The lookup falls back to the given English text when the key has no localized entry.
            _emptyNote = SharedStringsHelper.Text("txtEnterNote", "[please enter your update request comments here]");
            this.txtUserNotesNew.Text = _emptyNote;

            this.Text = SharedStringsHelper.Text("MainURcaption", "Update Request");

            // A null RedStyle differs from the empty string, so it also passes this check. The red
            // styling is applied only when the module setting for the other validations is off.
            if (RedStyle != "" 
                && !AppSession.Instance.GetModuleSetting<ApplicationModuleSetting>().UpdateRequestsUseSpringValidations)
            {
                setRedStyle();
            }

            // The three address editors are refreshed here, once the form resources and
            // localization have been loaded.
            addressEditCTRLinst.RefreshData();
            addressEditCTRLsection.RefreshData();
            addressEditCTRLworkplace.RefreshData();

            // When this setting is on, both title combos switch to the editable DropDown style
            // with suggest-append completion. They are filled with the before-name and after-name
            // title lists, so the user can type or pick a title.
            if (AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().DisableTitleEdit)
            {
                this.txtTitleAfter.DropDownStyle = DropDownStyle.DropDown;
                this.txtTitleAfter.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;
                this.txtTitleBefore.DropDownStyle = DropDownStyle.DropDown;
                this.txtTitleBefore.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.SuggestAppend;

                // Each list item keeps the title value object as its data and shows its
                // DisplayName.
                txtTitleAfter.Items.AddRange(DramerexTypeSL<TitleAfterNameTypeVO>.Instance.List.Select(x => new ValueListItem(x, x.DisplayName)).ToArray());
                txtTitleBefore.Items.AddRange(DramerexTypeSL<TitleBeforeNameTypeVO>.Instance.List.Select(x => new ValueListItem(x, x.DisplayName)).ToArray());
            }

            // The chained assignment gives the label and its editor the same visibility, so they
            // always appear or hide together.
            lblRequestDate.Visible = dtRequestDate.Visible = AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ShowRequestDateForInstitutionUpdates;
            lblRequestReason.Visible = cmbRequestReason.Visible = AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().ShowRequestReasonForInstitutionUpdates;

            // Reasons come from module settings as plain strings and are added in the order they
            // are configured.
            foreach (string type in AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>()
                .RequestReasonsInstitutionUpdates)
            {
                cmbRequestReason.Items.Add(type);
            }

            // The two extra buttons go on the right side of the ICO editor only when a registry
            // service was resolved. One fills fields through AresFillClick, and the other opens a
            // view through AresOpenClick.
            if (_publicRegistry != null)
            {
                var aresOpenEditorButton = new EditorButton { Text = "Otevřít ARES" };
                aresOpenEditorButton.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("search");
                aresOpenEditorButton.Click += AresOpenClick;

                var editorButton = new EditorButton { Text = "Načíst z ARES" };
                editorButton.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("nacist_ares");
                editorButton.Click += AresFillClick;
                this.txtICO.ButtonsRight.Add(editorButton);
                this.txtICO.ButtonsRight.Add(aresOpenEditorButton);
            }
        }

        // initialize data refresh
        private void InitializeControlsData()
        {
            // Everything runs in one try block, so an exception from any list shows an error
            // message and leaves the pickers after it unfilled.
            try
            {
                List<string> disabledInstTypes = AppSession.Instance.GetModuleSetting<UpdateRequestModuleSetting>().DisableRequestsForInstitutionTypes;

                lstInstitutionType.ResetItems();
                InstitutionTypeSLFilteredByModuleSettingsForCR.List.ForEach(
                    delegate(InstitutionTypeVO item)
                    {
                        // A type is kept unless the disabled list is non-empty and contains its
                        // TypeKey. For example, with a disabled list of ["A"], a type with key "A"
                        // is skipped and every other type is added.
                        if (disabledInstTypes == null || disabledInstTypes.Count <= 0 || !disabledInstTypes.Contains(item.TypeKey))
                        {
                            lstInstitutionType.Items.Add(item, item.DisplayName);
                        }
                    });

                lstSpecialization1.ResetItems();
                lstSpecialization2.ResetItems();
                lstSpecialization3.ResetItems();

                // Only the second and third specializations get a leading null "(None)" entry. The
                // first offers real specializations only, so it cannot be cleared to none from the
                // list.
                lstSpecialization2.Items.Add(null, base.LocalizeKey("lblNone", "(None)"));
                lstSpecialization3.Items.Add(null, base.LocalizeKey("lblNone", "(None)"));

                // The same specialization objects go into all three combos in list order, after
                // the (None) entries.
                SpecializationSL.Instance.List.ForEach(
                    item =>
                        {
                            lstSpecialization1.Items.Add(item, item.DisplayName);
                            lstSpecialization2.Items.Add(item, item.DisplayName);
                            lstSpecialization3.Items.Add(item, item.DisplayName);
                        });

                lstPersonType.ResetItems();
                LocalPersonTypeSLFilteredByModuleSettingsForCR.List.ForEach(item => lstPersonType.Items.Add(item, item.DisplayName));

                lstPosition.ResetItems();
                PositionSL.Instance.List.ForEach(item => lstPosition.Items.Add(item, item.DisplayName));

                lstGender.ResetItems();
                // The gender items carry the enum values as data, so the selection maps straight
                // back to PersonVO.PersonGender.
                lstGender.Items.Add(PersonVO.PersonGender.Male, base.LocalizeKey("genderItemMale", "Male"));
                lstGender.Items.Add(PersonVO.PersonGender.Female, base.LocalizeKey("genderItemFemale", "Female"));

                // The product list is copied with ToList so it can be sorted by name before
                // binding. DisplayMember is set before DataSource so the first bind already shows
                // DisplayName.
                var products = ProductBO.List().ToList();
                products.Sort(new ProductVO.ProductVONameComparer());

                multiCmbProducts.DisplayMember = "DisplayName";
                multiCmbProducts.DataSource = products;
                multiCmbProducts.RefreshData();

                var allDistributors = DistributorBO.List();

                // With a null distributor list, the combo gets no items; otherwise each item shows
                // the distributor name and carries the distributor object as its value.
                if (allDistributors != null)
                {
                    foreach (var dist in allDistributors)
                    {
                        ValueListItem item = new ValueListItem();
                        item.DisplayText = dist.Name;
                        item.DataValue = dist;
                        cmbMSDDistributor.Items.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user instead of being rethrown, so the form still opens
                // with whatever lists were filled before the failure.
                AppSession.showErrorMessage(ex);
            }
        }
        #endregion

        #region Public methods ---------
        /// <summary>
        /// The order matters: tabs and objects are prepared first, then notes and labels.
        /// RefreshNotes reads UpdateRequest.Values, so UpdateRequest must already be set or a
        /// NullReferenceException is thrown.
        /// </summary>
        public void RefreshData()
        {
            this.PrepareTabs();
            this.PrepareAndRefreshObjects();
            this.RefreshNotes();
            this.RefreshLabels();
        }        

        private void RefreshLabels()
        {
            // The caption key is "UR_" plus the enum name. For a value named X, the key is "UR_X",
            // and the fallback text is "X" when no translation exists.
            lblRequestType.Text = base.LocalizeKey("UR_" + SelectedURType, SelectedURType.ToString());
            // With _actualStep 2 and _availableSteps 5, the default format gives "Step 2/5".
            lblStepCounter.Text = string.Format(base.LocalizeKey("lblStepCounter", "Step {0}/{1}"), _actualStep, _availableSteps);
        }

        /// <summary>
        /// Keeps the user note exactly as loaded from the request, separate from the text boxes,
        /// which the user can change.
        /// </summary>
        private string _previousNote = "";
        private void RefreshNotes()
        {
            // The existing user note and the operator note are only displayed here. New user text
            // goes into txtUserNotesNew, which keeps its placeholder.
            _previousNote = UpdateRequest.Values.Note;
            this.txtUserNotesOld.Text = UpdateRequest.Values.Note;
            this.txtOperatorNotes.Text = UpdateRequest.Values.OpNote;
            
            // The two role checks drive different things: view rights decide whether the three
            // note boxes are visible, and edit rights decide whether they are enabled.
            bool operatorRights = AppSession.Instance.IsUserInRole(SectionType.UpdateRequest, ActionType.UpdateRequestView),
                adminRights = AppSession.Instance.IsUserInRole(SectionType.UpdateRequest, ActionType.UpdateRequestEdit);

            txtUserNotesOld.Visible = txtOperatorNotes.Visible = txtUserNotesNew.Visible = operatorRights;
            txtUserNotesOld.Enabled = txtOperatorNotes.Enabled = txtUserNotesNew.Enabled = adminRights;
            // The note groups show if either right is held. A user with edit but not view rights
            // sees the groups with their boxes hidden, and a user with neither sees no notes at
            // all.
            grpNotes.Visible = grpOperatorNote.Visible = grpUserNotes.Visible = operatorRights || adminRights;
        }
        #endregion
    }
}
