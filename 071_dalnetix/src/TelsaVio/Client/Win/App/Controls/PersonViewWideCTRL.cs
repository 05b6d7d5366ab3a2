/*
 * Shows a person and, when they have a workplace, the institution, unit or position, district,
 * specialization and contact details. Assigning Person runs refreshData, which loads the data and
 * switches each label's visibility to match. The change button opens a search form through
 * GuiRequestor; when a completion event with this control's token reports OK, the chosen person is
 * assigned and the view redraws. The remove button only raises OnRemoveRequestMessageHandler, so
 * the host decides what removal means.
 */
using System.ComponentModel;
using System;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using System.Drawing;
using welvolor.Common.Utils;

namespace TelsaVio.Client.Win.App.Controls
{
    public partial class PersonViewWideCTRL : AppBaseUserControl
    {
        public PersonViewWideCTRL()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it localizes and styles the controls created
            // there, and it sets the dialog listener's handler that browsePerson subscribes.
            InitializeComponents();
        }

        #region Variables and Properties
        private PersonBO _personBO;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PersonBO Person
        {
            get { return _personBO; }
            set
            {
                _personBO = value;
                // Assigning redraws at once; assigning null stores null but leaves the old labels
                // on screen, since refreshData returns early.
                refreshData();
            }
        }

        private bool _displayChangeButton;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisplayChangeButton
        {
            get { return _displayChangeButton; }
            set
            {
                _displayChangeButton = value;
                cmdChange.Visible = value;
            }
        }

        private bool _displayRemoveButton;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisplayRemoveButton
        {
            get { return _displayRemoveButton; }
            set
            {
                _displayRemoveButton = value;
                cmdRemove.Visible = value;
            }
        }

        // guirequestor
        private GuiRequestor.DialogListener _browsePersonDL = new GuiRequestor.DialogListener();
        #endregion

        #region Public Methods
        public void refreshData()
        {
            // With no person, or in the designer, the controls keep their current state.
            if (_personBO == null || IsDesignMode) return;
            _personBO.ensureLoaded(true, false, false);

            // A new person counts as nothing selected: only lblNotSelected shows, moved to the
            // top-left corner and stretched to the control's size.
            lblNotSelected.Visible = _personBO.IsNew;
            
            lblDistrict.Visible = !_personBO.IsNew;
            lblInstName.Visible = !_personBO.IsNew;
            lblInstUnitName.Visible = !_personBO.IsNew;
            lblPersonName.Visible = !_personBO.IsNew;
            lblSpecialization.Visible = !_personBO.IsNew;
            continfoMain.Visible = !_personBO.IsNew;

            if (_personBO.IsNew)
            {
                lblNotSelected.Location = new Point(0, 0);
                lblNotSelected.Size = Size;
                return;
            }

            // if not select -> don't display data
            lblNotSelected.Visible = false;

            //load & display person name
            lblPersonName.Text = _personBO.Values.PrintName;

            //load & display workplace
            if (_personBO.Workplace != null && !_personBO.Workplace.IsNew)
            {
                _personBO.Workplace.ensureLoaded(false, true, true, true);
                lblInstName.Text = _personBO.Workplace.Values.Institution?.PrintName;
                // Builds one line from unit and position, e.g. unit "Cardiology" and position
                // "Head" give "Cardiology - Head", while position alone gives "Head" with no
                // separator.
                if (_personBO.Workplace.HasInstitutionUnit || _personBO.Workplace.HasPosition)
                {
                    lblInstUnitName.Visible = true;
                    lblInstUnitName.Text = "";
                    if (_personBO.Workplace.HasInstitutionUnit)
                    lblInstUnitName.Text = new InstitutionUnitBO(_personBO.Workplace.Values.InstitutionUnit).Values.InstUnitName;
                    if (_personBO.Workplace.HasPosition)
                        lblInstUnitName.Text += (_personBO.Workplace.HasInstitutionUnit ? " - " : "") + _personBO.Workplace.Values.Position.PositionName;
                }
                else
                {
                    lblInstUnitName.Visible = false;
                }
                // The district row sits 5 px below the lowest workplace line shown above it;
                // specialization shares that row and starts 20 px right of the district when a
                // district is shown, otherwise at the district's left edge.
                lblDistrict.Top = (_personBO.Workplace.HasInstitutionUnit || _personBO.Workplace.HasPosition ? lblInstUnitName.Bottom : lblInstName.Bottom) + 5;
                lblDistrict.Visible = _personBO.Workplace.HasDistrict;
                lblDistrict.Text = _personBO.Workplace.getDistrictName();
                lblSpecialization.Top = lblDistrict.Top;
                lblSpecialization.Visible = _personBO.Workplace.HasSpecialization;
                lblSpecialization.Text = _personBO.Workplace.getSpecializationName(1);
                lblSpecialization.Left = (_personBO.Workplace.HasDistrict ? lblDistrict.Right + 20 : lblDistrict.Left);

                
                _personBO.findWithWorkplace(false, false);
                continfoMain.Name = _personBO.Workplace.Values.Institution?.DisplayName;
                continfoMain.Address = new AddressBO(_personBO.Workplace.Values.Address);
            }
            else
            {
                lblInstName.Visible = false;
                lblInstUnitName.Visible = false;
                lblDistrict.Visible = false;
                lblSpecialization.Visible = false;
                continfoMain.Visible = false;
            }
            // Fills the space down to 5 px above the change button, e.g. button top 136 and
            // contact top 3 give a height of 128; a new person returns before this line.
            continfoMain.Height = cmdChange.Top - continfoMain.Top - 5;
        }

        /// <summary>
        /// Empties the texts only; visibility and Person are left unchanged.
        /// </summary>
        public void clear()
        {
            lblPersonName.Text = "";
            lblInstName.Text = "";
            lblInstUnitName.Text = "";
            lblInstUnitName.Text = "";
            lblInstUnitName.Text = "";
            lblDistrict.Text = "";
            lblSpecialization.Text = "";
            continfoMain.Clear();
        }

        /// <summary>
        /// A fresh token marks this request, and the handler is subscribed before the form is
        /// demanded so the completion is not missed. The return value is whatever result the
        /// completion handler has stored by the time DemandFormDisplay returns.
        /// </summary>
        public bool browsePerson()
        {
            _browsePersonDL.NewToken();
            GuiRequestor.Instance.OnDialogCompletedMessageHandler += _browsePersonDL.EventHandler;
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MainSearchFRM, true, _browsePersonDL.Token, "person");
            return _browsePersonDL.DialogResult.Equals(DialogResult.OK);
        }
        #endregion

        #region Event Declarations

        public delegate void RemoveRequestEventHandler(object sender, RemoveRequestEventArgs e);
        public event RemoveRequestEventHandler OnRemoveRequestMessageHandler;
        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        protected void OnRemoveRequest(RemoveRequestEventArgs e)
        {
            if (OnRemoveRequestMessageHandler != null)
            {
                OnRemoveRequestMessageHandler(this, e);
            }
        }
        #endregion

        #region Event Handlers
        private void cmdChange_Click(object sender, EventArgs e)
        {
            // The result is ignored here; the view changes through the Person setter in the
            // completion handler.
            browsePerson();
        }
        private void cmdRemove_Click(object sender, EventArgs e)
        {
            OnRemoveRequest(new RemoveRequestEventArgs());
        }
        private void browsePerson_DialogCompleted(object sender, GuiRequestor.DialogCompletedEventArgs e)
        {
            // Events without a token, or for another request, are ignored, and the handler stays
            // subscribed until its own completion arrives.
            if (e == null || e.Token == null) return;
            if (!e.Token.Equals(_browsePersonDL.Token)) return;

            _browsePersonDL.Parameters = e.Parameters;
            _browsePersonDL.DialogResult = e.DialogResult;

            if (e.DialogResult.Equals(DialogResult.OK))
            {
                // The first parameter is cast to PersonBO; assigning it through Person triggers
                // refreshData.
                Person = (PersonBO)e.Parameters[0];
            }
            // Removed only after a matching completion, so each browsePerson call adds one
            // subscription that is dropped here.
            GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _browsePersonDL.EventHandler;
        }
        #endregion

        #region Class implementation (customizations)

        private void InitializeComponents()
        {
            // In the designer, transparency, localization, styling and listener wiring are all
            // skipped.
            if (IsDesignMode) return;

            // this control supports a transparent background
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;

            localizeUserControlControls(this);

            _browsePersonDL.EventHandler = browsePerson_DialogCompleted;

            WinFormStyleHelper.Instance.LoadResources(this);
        }

        #endregion

        #region Custom Event Declarations

        /// <summary>
        /// Carries no data; the sender identifies which view asked for removal.
        /// </summary>
        public class RemoveRequestEventArgs : EventArgs
        {
            public RemoveRequestEventArgs() : base()
            {
            }
        }
        #endregion
    }
}
