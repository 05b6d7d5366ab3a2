/*
 * A check box docked left of an Infragistics calendar combo, where the check box decides whether a
 * date applies. Ticking it enables the combo, unticking disables it, and each change is passed on
 * through the control's own CheckedChanged event. Value and Checked pass straight through to the
 * inner controls.
 */
using System;
using System.Windows.Forms;


using Infragistics.Win.UltraWinSchedule;

using System.ComponentModel;

namespace TelsaVio.Client.Win.Base.Controls
{
	public class CheckedDateTimePicker : UserControl
	{
		#region local fields

		private System.Windows.Forms.CheckBox checkBox1;
		private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo dateTimePicker1;
		private System.ComponentModel.Container components = null;

		#endregion

		#region Public props

		/// <summary>
		/// Untyped pass-through to the combo's Value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Value
		{
			get
			{
				return dateTimePicker1.Value;
			}
			set
			{ 
				dateTimePicker1.Value = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Checked
		{
			get
			{
				return checkBox1.Checked;
			}
			set
			{ 
				checkBox1.Checked = value;
			}
		}

		#endregion

		#region Default construktor

		/// <summary>
		/// Construktor 
		/// </summary>
		public CheckedDateTimePicker()
		{
		
			InitializeComponent();

			// The combo starts disabled in InitializeComponent, so this handler is what enables
			// it. Setting Checked from code goes through the same path.
			checkBox1.CheckStateChanged +=new EventHandler(ultraCheckEditor_CheckStateChanged);
		}

		#endregion

		#region Dispose implementation

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion 

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.dateTimePicker1 = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
			this.SuspendLayout();
			// 
			// checkBox1
			// 
			this.checkBox1.Dock = System.Windows.Forms.DockStyle.Left;
			this.checkBox1.Location = new System.Drawing.Point(0, 0);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(14, 21);
			this.checkBox1.TabIndex = 0;
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dateTimePicker1.Enabled = false;
			this.dateTimePicker1.Location = new System.Drawing.Point(14, 0);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new System.Drawing.Size(90, 20);
			this.dateTimePicker1.TabIndex = 1;
			// 
			// CheckedDateTimePicker
			// 
			this.Controls.Add(this.dateTimePicker1);
			this.Controls.Add(this.checkBox1);
			this.Name = "CheckedDateTimePicker";
			this.Size = new System.Drawing.Size(104, 21);
			this.ResumeLayout(false);
		}

		#endregion


        #region Events Definitions

        private void ultraCheckEditor_CheckStateChanged(object sender, EventArgs e)
        {
            dateTimePicker1.Enabled = checkBox1.Checked;
            // Re-raised with this control as sender after Enabled is updated, so subscribers see
            // the combo already in its new state.
            OnCheckedChanged(new EventArgs());
        }

        public delegate void CheckedChangedEventHandler(object sender, EventArgs e);
        public event CheckedChangedEventHandler CheckedChanged;
        protected void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, e);
            }
        }
    
                
        #endregion events definition
    }
}
