/*
 * A borderless wait form, kept off the taskbar and centred on the screen. Its magenta background
 * is made see-through by the matching TransparencyKey, so only the label and animation show. On
 * construction it localizes the label and tries to load the AVI at the configured path. It falls
 * back to the built-in Dial3 animation when the file is missing or loading throws. StartAnimation
 * and StopAnimation let callers control playback.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.Misc.CommonControls;

using TelsaVio.Config;
using Seltevan.Common.Utils;

namespace TelsaVio.Client.Win.Base.Forms
{
	public class StatusFRM : System.Windows.Forms.Form
	{
		private Infragistics.Win.Misc.UltraLabel lblWorking;
        private Infragistics.Win.Misc.CommonControls.AnimationControl animationControl1;
        private System.ComponentModel.Container components = null;

		public StatusFRM()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeComponents();
		}

		#region Public Props

		/// <summary>
		/// Read from ClientWinCFG on every access, so the path is not cached.
		/// </summary>
		public static string StatusAviPath
		{
			get { return ClientWinCFG.StatusAviFile;}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #endregion

        #region Public Methods

        public void StartAnimation()
        {
            animationControl1.Play();
        }

        public void StopAnimation()
        {
            animationControl1.Stop();
        }

        #endregion

        #region Windows Form Designer generated code
		
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.lblWorking = new Infragistics.Win.Misc.UltraLabel();
            this.animationControl1 = new Infragistics.Win.Misc.CommonControls.AnimationControl();
            this.SuspendLayout();
            // 
            // lblWorking
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            appearance1.FontData.BoldAsString = "True";
            appearance1.TextHAlignAsString = "Center";
            this.lblWorking.Appearance = appearance1;
            this.lblWorking.Location = new System.Drawing.Point(0, 0);
            this.lblWorking.Name = "lblWorking";
            this.lblWorking.Size = new System.Drawing.Size(100, 24);
            this.lblWorking.TabIndex = 3;
            this.lblWorking.Text = "Working...";
            // 
            // animationControl1
            // 
            this.animationControl1.AutoCenter = true;
            this.animationControl1.AutoPlay = true;
            this.animationControl1.BackColor = System.Drawing.Color.White;
            this.animationControl1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.animationControl1.Location = new System.Drawing.Point(0, 0);
            this.animationControl1.Name = "animationControl1";
            this.animationControl1.Size = new System.Drawing.Size(100, 90);
            this.animationControl1.TabIndex = 4;
            // 
            // StatusFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.Magenta;
            this.ClientSize = new System.Drawing.Size(100, 90);
            this.Controls.Add(this.animationControl1);
            this.Controls.Add(this.lblWorking);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "StatusFRM";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "StatusFRM";
            this.TransparencyKey = System.Drawing.Color.Magenta;
            this.ResumeLayout(false);

		}
		#endregion

		private void InitializeComponents()
		{
            //localize form
			lblWorking.Text = LocalizationHelper.Instance.getResString(this,"lblWorking", lblWorking.Text);
			//try to load the aviFile
			bool presentAviFile = File.Exists(StatusAviPath);
            if (presentAviFile)
            {
                try
                {
                    // Loading can throw even when the file exists. The exception is swallowed and
                    // the fallback below is used instead.
                    animationControl1.FileName = StatusAviPath;
                }
                catch (Exception)
                {
                    presentAviFile = false;
                }
            }
            if (!presentAviFile)
            {
                animationControl1.AnimationSource = AnimationType.Dial3;
                // Transparent is set only for the built-in fallback animation.
                animationControl1.Transparent = true;
                animationControl1.Play();
            }
		}
	}
}
