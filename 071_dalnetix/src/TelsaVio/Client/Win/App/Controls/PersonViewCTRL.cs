/*
 * Shows a person's name and, when the person has a workplace that is not new, its institution,
 * unit or position, district, specialization and contact details, laying the labels out again each
 * time the Person property is set. Setting Person runs refreshData, which loads the business
 * object and shows, hides and positions the labels. A new person shows only the "(not selected)"
 * label, stretched over the whole control. The change button opens the main search form through
 * GuiRequestor with a per-request token, and the completion handler assigns the chosen person,
 * which renders it again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.Misc;
using welvolor.Common.Utils;

namespace TelsaVio.Client.Win.App.Controls
{
	public partial class PersonViewCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
	{
		#region Custom Properties

		private PersonBO _personBO = null;

		[ Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PersonBO Person
		{
			get => _personBO;
            set
			{
				_personBO = value;
				// Every assignment triggers a refresh; assigning null leaves the labels exactly as
				// they were.
				refreshData();
			}
		}

		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayChangeButton
		{
			get { return cmdChange.Visible; }
			set { cmdChange.Visible = value; }
		}

		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayRemoveButton
		{
			get { return cmdRemove.Visible; }
			set { cmdRemove.Visible = value; }
		}

		#endregion

		/// <summary>
		/// Holds the token, result and parameters of the current person search, shared by
		/// browsePerson and its completion handler.
		/// </summary>
		GuiRequestor.DialogListener _browsePersonDL = new GuiRequestor.DialogListener();

		public PersonViewCTRL()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			InitializeComponents();
		}

        public void refreshData()
        {
		    if (_personBO == null) { return; }
            if (IsDesignMode) { return;}
			_personBO.ensureLoaded(true, false, false);
			lblNotSelected.Visible = _personBO.IsNew;
			lblDistrict.Visible = !_personBO.IsNew;
			lblInstName.Visible = !_personBO.IsNew;
			lblInstUnitName.Visible = !_personBO.IsNew;
			lblPersonName.Visible = !_personBO.IsNew;
			lblSpecialization.Visible = !_personBO.IsNew;
			// With the designer size of 277x173, the label becomes a 277x173 box at the origin.
			if (_personBO.IsNew)
			{
				lblNotSelected.Location = new Point(0,0);
				lblNotSelected.Size = this.Size ;
				return ;
            }
			lblNotSelected.Visible = false;

			lblPersonName.Text = _personBO.Values.PrintName;

			if (_personBO.Workplace != null && !_personBO.Workplace.IsNew  ) 
			{
				_personBO.Workplace.ensureLoaded(false, true, true, true);
				lblInstName.Text = _personBO.Workplace.Values.Institution?.PrintName;

				if (( _personBO.Workplace.HasInstitutionUnit ||  _personBO.Workplace.HasPosition ))
				{
					lblInstUnitName.Visible = true;
					lblInstUnitName.Text  = "";
					// Both unit and position give "Unit - Position"; position alone gives just the
					// position name with no separator.
					if (_personBO.Workplace.HasInstitutionUnit ) {lblInstUnitName.Text = new InstitutionUnitBO(_personBO.Workplace.Values.InstitutionUnit).Values.InstUnitName;}
    				if (_personBO.Workplace.HasPosition) {lblInstUnitName.Text +=(_personBO.Workplace.HasInstitutionUnit ? " - " : "")  + _personBO.Workplace.Values.Position.PositionName;}
				}
				else
				{
					lblInstUnitName.Visible = false;
				}
				// The district row sits 5 pixels below the lowest visible workplace label: the
				// unit line if shown, otherwise the institution line.
				lblDistrict.Top = (( _personBO.Workplace.HasInstitutionUnit ||  _personBO.Workplace.HasPosition ) ? lblInstUnitName.Bottom : lblInstName.Bottom ) + 5	;
				lblDistrict.Visible = _personBO.Workplace.HasDistrict;
				lblDistrict.Text = _personBO.Workplace.getDistrictName();
				lblSpecialization.Top = lblDistrict.Top ;
				lblSpecialization.Visible = _personBO.Workplace.HasSpecialization	;
				lblSpecialization.Text = _personBO.Workplace.getSpecializationName(1);
				// Specialization shares the district row, 20 pixels right of the district, or in
				// the district's slot when there is no district.
				lblSpecialization.Left = _personBO.Workplace.HasDistrict ? lblDistrict.Right + 20 : lblDistrict.Left	;
				// Without a district or specialization the contact block moves up into the district row.
				continfoMain.Top = (_personBO.Workplace.HasDistrict || _personBO.Workplace.HasSpecialization) ? lblDistrict.Bottom + 5 : lblDistrict.Top	;
				continfoMain.Visible = true;
                _personBO.findWithWorkplace(false, false);
				continfoMain.Name = _personBO.Workplace.Values.Institution?.DisplayName;
				continfoMain.Address = new AddressBO(_personBO.Workplace.Values.Address);

            }
			else
			{
				lblInstName.Visible = false;
				lblInstUnitName.Visible =false;
				lblDistrict.Visible = false;
				lblSpecialization.Visible = false;
				continfoMain.Visible = false;
				continfoMain.Top = lblInstName.Top;
			}

			// The contact block stretches to 5 pixels above the change button; with the designer
			// layout, a top of 95 and a button top of 145 give a height of 45.
			continfoMain.Height = cmdChange.Top - continfoMain.Top - 5;
        }

		public bool browsePerson()
		{
			// A fresh token lets the completion handler ignore results from other dialogs or
			// earlier searches.
			_browsePersonDL.NewToken();
			GuiRequestor.Instance.OnDialogCompletedMessageHandler += _browsePersonDL.EventHandler;
			GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.MainSearchFRM, true, _browsePersonDL.Token, "person");
			// The result is read right after the display call, so it reflects this search only if
			// the completion handler has already run by then.
			return _browsePersonDL.DialogResult.Equals(DialogResult.OK);
		}

		#region Initialization and Resource Loading

		private void InitializeComponents()
		{
            // In the designer, styling, localization and the listener wiring are skipped.
            if (IsDesignMode) return;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            BackColor = Color.Transparent;
            localizeUserControlControls(this);


            // Assigned once here; browsePerson subscribes it for each search and the completion
            // handler unsubscribes it.
            _browsePersonDL.EventHandler = browsePerson_DialogCompleted ;

			WinFormStyleHelper.Instance.LoadResources(this);
		}


        #endregion

		#region Events
		public event EventHandler OnRemoveRequestMessageHandler;

		protected void OnRemoveRequest(EventArgs e)
		{
			if (OnRemoveRequestMessageHandler != null)
			{
				OnRemoveRequestMessageHandler(this, e);
			}
		}

		#endregion

		#region Event Handlers

		private void cmdChange_Click(object sender, System.EventArgs e)
		{
			browsePerson();
		}

		private void cmdRemove_Click(object sender, System.EventArgs e)
		{
			OnRemoveRequest(new EventArgs());
		}


		private void browsePerson_DialogCompleted(object sender, GuiRequestor.DialogCompletedEventArgs e)
		{
			if (e == null || e.Token == null) return;
			// A message with another token is ignored, and the handler stays subscribed.
			if (!e.Token.Equals(_browsePersonDL.Token)) return;

			_browsePersonDL.Parameters = e.Parameters;
			_browsePersonDL.DialogResult = e.DialogResult;

			if (e.DialogResult.Equals(DialogResult.OK))
			{
				// The first parameter is cast to PersonBO; going through the Person property
				// triggers refreshData.
				Person = (PersonBO) e.Parameters[0];
			}

			// Unsubscribing after any matching result, OK or not, makes each search listen for
			// exactly one completion.
			GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _browsePersonDL.EventHandler;
		}


		#endregion

	}
}
