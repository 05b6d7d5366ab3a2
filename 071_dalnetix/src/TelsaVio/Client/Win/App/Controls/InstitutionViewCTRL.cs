using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using welvolor.Common.Utils;

namespace TelsaVio.Client.Win.App.Controls
{
	/// <summary>
	/// Shows one institution: name, type, district, the identification numbers the owner asks
	/// for (ICO, DIC, IBAN, IDNO2) and the contact block, with optional change and remove
	/// buttons. The compact counterpart of InstitutionViewWideCTRL.
	/// </summary>
	public partial class InstitutionViewCTRL : AppBaseUserControl
	{
		#region Custom Properties

		private InstitutionBO _instBO;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public InstitutionBO Institution
		{
			get => _instBO;
			set
			{
				_instBO = value;
				refreshData();
			}
		}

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

		private bool _displayICO = true;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayICO
		{
			get { return _displayICO; }
			set { _displayICO = value; refreshData(); }
		}

		private bool _displayDIC = true;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayDIC
		{
			get { return _displayDIC; }
			set { _displayDIC = value; refreshData(); }
		}

		private bool _displayIBAN = true;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayIBAN
		{
			get { return _displayIBAN; }
			set { _displayIBAN = value; refreshData(); }
		}

		private bool _displayIDNO2 = true;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DisplayIDNO2
		{
			get { return _displayIDNO2; }
			set { _displayIDNO2 = value; refreshData(); }
		}

		/// <summary>
		/// Height the control needs to show every visible line without scrolling: from the top
		/// down to the bottom of the contact block, plus the button row when a button shows.
		/// </summary>
		[Browsable(false)]
		public int RequiredHeight
		{
			get
			{
				int bottom = lblInstName.Bottom;
				foreach (Control c in new Control[] { lblInstTypeName, lblDistrict, lblIds })
				{
					if (c.Visible) bottom = Math.Max(bottom, c.Bottom);
				}
				if (continfoMain.Visible) bottom += continfoMain.PreferredSize.Height + 5;
				if (cmdChange.Visible || cmdRemove.Visible) bottom += cmdChange.Height + 10;
				return bottom + 5;
			}
		}

		#endregion

		GuiRequestor.DialogListener _browseInstDL = new GuiRequestor.DialogListener();

		public InstitutionViewCTRL()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			InitializeComponents();
		}

		public void refreshData()
		{
			// A null institution leaves the previous display unchanged.
			if (_instBO == null || IsDesignMode) return;
			_instBO.ensureLoaded();

			lblNotSelected.Visible = _instBO.IsNew;
			lblInstName.Visible = !_instBO.IsNew;
			lblInstTypeName.Visible = !_instBO.IsNew;
			lblDistrict.Visible = !_instBO.IsNew;
			lblIds.Visible = !_instBO.IsNew;
			continfoMain.Visible = !_instBO.IsNew;
			if (_instBO.IsNew)
			{
				lblNotSelected.Location = new Point(0, 0);
				lblNotSelected.Size = Size;
				return;
			}

			lblInstName.Text = _instBO.Values.PrintName;
			lblInstTypeName.Text = _instBO.InstitutionTypeCaption;
			lblDistrict.Top = lblInstTypeName.Bottom + 5;
			lblDistrict.Visible = _instBO.HasDistrict;
			lblDistrict.Text = _instBO.getDistrictName();

			// Only the numbers asked for and present are listed, e.g. "ICO: 123  DIC: CZ123".
			var ids = new System.Collections.Generic.List<string>();
			if (_displayICO && !string.IsNullOrEmpty(_instBO.Values.Ico)) ids.Add(LocalizeKey("lblICO", "ICO") + ": " + _instBO.Values.Ico);
			if (_displayDIC && !string.IsNullOrEmpty(_instBO.Values.Dic)) ids.Add(LocalizeKey("lblDIC", "DIC") + ": " + _instBO.Values.Dic);
			if (_displayIBAN && !string.IsNullOrEmpty(_instBO.Values.IBAN)) ids.Add(LocalizeKey("lblIBAN", "IBAN") + ": " + _instBO.Values.IBAN);
			if (_displayIDNO2 && !string.IsNullOrEmpty(_instBO.Values.IdNo2)) ids.Add(LocalizeKey("lblIDNO2", "IDNO2") + ": " + _instBO.Values.IdNo2);
			lblIds.Text = string.Join("  ", ids);
			lblIds.Visible = ids.Count > 0;
			lblIds.Top = (lblDistrict.Visible ? lblDistrict.Bottom : lblInstTypeName.Bottom) + 5;

			int contTop = (lblIds.Visible ? lblIds.Bottom : lblDistrict.Visible ? lblDistrict.Bottom : lblInstTypeName.Bottom) + 5;
			continfoMain.Top = contTop;
			if (_instBO.HasAddress)
			{
				continfoMain.Visible = true;
				continfoMain.Name = _instBO.Values.DisplayName;
				continfoMain.Address = new AddressBO(_instBO.Values.Address);
			}
			else
			{
				continfoMain.Visible = false;
			}
			// The contact block stretches down to 5 px above the buttons, or to the bottom when
			// both buttons are hidden.
			continfoMain.Height = Math.Max(0, ((cmdChange.Visible || cmdRemove.Visible) ? cmdChange.Top : Height) - continfoMain.Top - 5);
		}

		public bool browseInstitution()
		{
			_browseInstDL.NewToken();
			GuiRequestor.Instance.OnDialogCompletedMessageHandler += _browseInstDL.EventHandler;
			GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DialogBrowseInstitution, true, _browseInstDL.Token, "institution");
			// The completion handler has stored the dialog's result once DemandFormDisplay returns.
			return _browseInstDL.DialogResult.Equals(DialogResult.OK);
		}

		#region Initialization and Resource Loading

		private void InitializeComponents()
		{
			if (IsDesignMode) return;
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			localizeUserControlControls(this);
			_browseInstDL.EventHandler = browseInst_DialogCompleted;
			WinFormStyleHelper.Instance.LoadResources(this);
		}

		#endregion

		#region Events

		public event EventHandler OnRemoveRequestMessageHandler;

		protected void OnRemoveRequest(EventArgs e)
		{
			OnRemoveRequestMessageHandler?.Invoke(this, e);
		}

		#endregion

		#region Event Handlers

		private void cmdChange_Click(object sender, EventArgs e)
		{
			browseInstitution();
		}

		private void cmdRemove_Click(object sender, EventArgs e)
		{
			OnRemoveRequest(EventArgs.Empty);
		}

		private void browseInst_DialogCompleted(object sender, GuiRequestor.DialogCompletedEventArgs e)
		{
			if (e == null || e.Token == null) return;
			// Other dialogs also raise this event; only this control's current token counts.
			if (!e.Token.Equals(_browseInstDL.Token)) return;

			_browseInstDL.Parameters = e.Parameters;
			_browseInstDL.DialogResult = e.DialogResult;
			if (e.DialogResult.Equals(DialogResult.OK))
			{
				Institution = (InstitutionBO)e.Parameters[0];
			}
			GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _browseInstDL.EventHandler;
		}

		#endregion
	}
}
