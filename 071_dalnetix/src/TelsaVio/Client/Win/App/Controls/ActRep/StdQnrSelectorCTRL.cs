using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;

namespace TelsaVio.Client.Win.App.Controls.ActRep
{
	/// <summary>
	/// Lets the user pick one standard questionnaire (contact report) from the list given: the
	/// questionnaires stand in a grid by name and description; the active row is the selection.
	/// </summary>
	public class StdQnrSelectorCTRL : AppBaseUserControl
	{
		private UltraGrid grdMain;

		private ArrayList _qnrList = new ArrayList();

		public StdQnrSelectorCTRL()
		{
			InitializeComponent();

			// Localization only runs outside the designer.
			if (!this.IsDesignMode)
			{
				this.localizeUserControlControls(this);
			}
		}

		/// <summary>The questionnaires (StdQuestionaireVO) offered; the first one is selected.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ArrayList QnrList
		{
			get { return _qnrList; }
			set
			{
				_qnrList = value ?? new ArrayList();
				this.grdMain.DataSource = _qnrList;
				this.grdMain.ActiveRow = this.grdMain.Rows.Count > 0 ? this.grdMain.Rows[0] : null;
			}
		}

		/// <summary>The questionnaire of the active row; null when none is active.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StdQuestionaireVO SelectedQnr
		{
			get { return this.grdMain.ActiveRow?.ListObject as StdQuestionaireVO; }
		}

		private void InitializeComponent()
		{
			this.grdMain = new Infragistics.Win.UltraWinGrid.UltraGrid();
			((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
			this.SuspendLayout();
			// 
			// grdMain
			// 
			this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdMain.Location = new System.Drawing.Point(0, 0);
			this.grdMain.Name = "grdMain";
			this.grdMain.Size = new System.Drawing.Size(366, 210);
			this.grdMain.TabIndex = 0;
			this.grdMain.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdMain_InitializeLayout);
			// 
			// StdQnrSelectorCTRL
			// 
			this.Controls.Add(this.grdMain);
			this.Name = "StdQnrSelectorCTRL";
			this.Size = new System.Drawing.Size(366, 210);
			((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
			this.ResumeLayout(false);
		}

		private void grdMain_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			// Only the name and the description are shown, read-only, one row selected at a time.
			foreach (UltraGridColumn column in e.Layout.Bands[0].Columns)
			{
				column.Hidden = column.Key != "Name" && column.Key != "Description";
				column.CellActivation = Activation.NoEdit;
			}
			e.Layout.Override.SelectTypeRow = SelectType.Single;
		}
	}
}
