/*
 * Shows the last and planned contact dates between an owner and a referenced object as two caption
 * and value pairs stacked top-down in a group box. refreshData builds a fresh
 * RefObjActivityInfoBO, loads it for that pair and writes each date, or a localized "(none)", into
 * its value label. The RefObjActivityInfo property only exposes or replaces that object and
 * triggers no reload.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Client.Win.App.Objects;
using System.Drawing;
using Infragistics.Win.Misc;

namespace TelsaVio.Client.Win.App.Controls.Activity
{
    public class ActivityForObjectInfoCTRL : AppBaseUserControl
    {
        private UltraGroupBox grpContacts;
        private UltraLabel lastContactDateValue;
        private UltraLabel planContactDateValue;
        private System.ComponentModel.Container components = null;
        private UltraLabel boxPlanContactDate;
        private UltraLabel boxLastContactDate;
        private FlowLayoutPanel flpMain;
        private RefObjActivityInfoBO _refObjActInfo;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RefObjActivityInfoBO RefObjActivityInfo
        {
            get { return _refObjActInfo; }
            set { _refObjActInfo = value; }
        }
         
        #region --- Initialize ------------------------------------------------------------

        public ActivityForObjectInfoCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        #endregion

        #region --- Disposal --------------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
             
        #region --- Public Methods --------------------------------------------------------
   
		public void refreshData(IValueObject pOwner, IValueObject pRefObj)
		{
			// Creates a new object on each call, so the property reflects the last refreshData;
			// anything assigned through the setter is discarded here.
			_refObjActInfo = new RefObjActivityInfoBO();
			_refObjActInfo.loadValues(pOwner, pRefObj);

			// Missing dates show grey with the default cursor; present dates show as long dates,
			// dark orange for last and royal blue for planned.
			if (!_refObjActInfo.HasLast) {
				lastContactDateValue.Text = LocalizeKey("txtNone", "(none)");
				lastContactDateValue.ForeColor = Color.Gray;
				lastContactDateValue.Cursor = Cursors.Default;
			} else {
				lastContactDateValue.Text = _refObjActInfo.Values.DateLast.ToLongDateString();
				lastContactDateValue.ForeColor = Color.DarkOrange;
			}

			if (!_refObjActInfo.HasPlan) {
				planContactDateValue.Text = LocalizeKey("txtNone", "(none)");
				planContactDateValue.ForeColor = Color.Gray;
				planContactDateValue.Cursor = Cursors.Default;
			} else {
				planContactDateValue.Text = _refObjActInfo.Values.DatePlan.ToLongDateString();
				planContactDateValue.ForeColor = Color.RoyalBlue;
			}
		}

        #endregion

        #region --- Private Methods -------------------------------------------------------

        /// <summary>
        /// Casts the current schedule to ScheduleGUIO, so it throws InvalidCastException if the
        /// schedule is another type, then opens the general activity dialog for an ActivityVO built
        /// from the id.
        /// </summary>
        private void showActivityDetails(Guid pActivityId)
        {
            ((ScheduleGUIO) AppSession.Instance.CurrentSchedule).displayGeneralActivityDialog(
                new ActivityVO(pActivityId));
        }

		#endregion

		#region --- Component Designer code -----------------------------------------------

		/// <summary>
		/// Adding to flpMain in this order sets the top-down flow: last-contact caption, its value,
		/// planned caption, its value.
		/// </summary>
		private void InitializeComponent()
        {
			grpContacts = new Infragistics.Win.Misc.UltraGroupBox();
			flpMain = new System.Windows.Forms.FlowLayoutPanel();
			boxPlanContactDate = new Infragistics.Win.Misc.UltraLabel();
			boxLastContactDate = new Infragistics.Win.Misc.UltraLabel();
			planContactDateValue = new Infragistics.Win.Misc.UltraLabel();
			lastContactDateValue = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)grpContacts).BeginInit();
			grpContacts.SuspendLayout();
			flpMain.SuspendLayout();
			SuspendLayout();
			// 
			// grpContacts
			// 
			grpContacts.Controls.Add(flpMain);
			grpContacts.Dock = DockStyle.Fill;
			grpContacts.Location = new Point(0, 0);
			grpContacts.Name = "grpContacts";
			grpContacts.Size = new Size(204, 89);
			grpContacts.TabIndex = 1;
			// 
			// flpMain
			// 
			flpMain.Controls.Add(boxLastContactDate);
			flpMain.Controls.Add(lastContactDateValue);
			flpMain.Controls.Add(boxPlanContactDate);
			flpMain.Controls.Add(planContactDateValue);
			flpMain.Dock = DockStyle.Fill;
			flpMain.FlowDirection = FlowDirection.TopDown;
			flpMain.Location = new Point(3, 0);
			flpMain.Name = "flpMain";
			flpMain.Size = new Size(198, 86);
			flpMain.TabIndex = 4;
			// 
			// boxPlanContactDate
			// 
			boxPlanContactDate.AutoSize = true;
			boxPlanContactDate.Location = new Point(2, 44);
			boxPlanContactDate.Margin = new Padding(2, 4, 2, 2);
			boxPlanContactDate.Name = "boxPlanContactDate";
			boxPlanContactDate.Size = new Size(129, 15);
			boxPlanContactDate.TabIndex = 3;
			boxPlanContactDate.Text = "Planned contact date:";
			// 
			// boxLastContactDate
			// 
			boxLastContactDate.AutoSize = true;
			boxLastContactDate.Location = new Point(2, 4);
			boxLastContactDate.Margin = new Padding(2, 4, 2, 2);
			boxLastContactDate.Name = "boxLastContactDate";
			boxLastContactDate.Size = new Size(107, 15);
			boxLastContactDate.TabIndex = 2;
			boxLastContactDate.Text = "Last contact date:";
			// 
			// planContactDateValue
			// 
			planContactDateValue.AutoSize = true;
			planContactDateValue.Location = new Point(2, 63);
			planContactDateValue.Margin = new Padding(2);
			planContactDateValue.Name = "planContactDateValue";
			planContactDateValue.Size = new Size(40, 15);
			planContactDateValue.TabIndex = 1;
			planContactDateValue.Text = "[date]";
			planContactDateValue.Click += new EventHandler(planContactDateValue_Click);
			// 
			// lastContactDateValue
			// 
			lastContactDateValue.AutoSize = true;
			lastContactDateValue.Location = new Point(2, 23);
			lastContactDateValue.Margin = new Padding(2);
			lastContactDateValue.Name = "lastContactDateValue";
			lastContactDateValue.Size = new Size(40, 15);
			lastContactDateValue.TabIndex = 1;
			lastContactDateValue.Text = "[date]";
			lastContactDateValue.Click += new EventHandler(lastContactDateValue_Click);
			// 
			// ActivityForObjectInfoCTRL
			// 
			BackColor = Color.Transparent;
			Controls.Add(grpContacts);
			Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			Name = "ActivityForObjectInfoCTRL";
			Size = new Size(204, 89);
			((System.ComponentModel.ISupportInitialize)grpContacts).EndInit();
			grpContacts.ResumeLayout(false);
			flpMain.ResumeLayout(false);
			flpMain.PerformLayout();
			ResumeLayout(false);
		}

        private void InitializeComponents()
        {
            // Skipping in design mode leaves the designer texts unlocalized.
            if (IsDesignMode)
            {
                return;
            }

            localizeUserControlControls(this);
        }

		private void planContactDateValue_Click(object sender, EventArgs e)
		{

		}

		private void lastContactDateValue_Click(object sender, EventArgs e)
		{

		}

		#endregion
	}
}
