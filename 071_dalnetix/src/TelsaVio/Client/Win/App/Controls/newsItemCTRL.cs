/*
 * Displays one news entry as a title, a wrapped description and an optional "See Also" link
 * stacked from the top. The Url setter keeps the address in the link's Tag, which a click passes
 * to ShellHelper.OpenFile. Each layout pass measures the description and sets the control's height
 * to fit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Dalnetix.Core;
using TelsaVio.Client.Win.Base.Services;


namespace TelsaVio.Client.Win.App.Controls
{
	public class NewsItemCTRL : System.Windows.Forms.UserControl
	{
		#region Designer generated code
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.LinkLabel lnkLink;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		
		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Title
		{ 
			set{lblTitle.Text = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Description
		{ 
			set{lblText.Text = value;}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Url
		{ 
			set
			{
				// Null or empty hides the link instead of storing an address.
				if(value != null && value.Length >0)
				{
					lnkLink.Tag = value;
					lnkLink.Visible = true;
				}
				else
				{
					lnkLink.Visible = false;
				}
			}
		}
		#endregion

		
		#region Constructors
		public NewsItemCTRL()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public NewsItemCTRL(string _title, string _text)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			lnkLink.Visible = false;
			this.Description = _text;
			this.Title = _title;
		}

		public NewsItemCTRL(string _title, string _text, string _url)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.Description = _text;
			this.Title = _title;
			// Without a usable URL the setter is skipped and the link keeps its hidden designer
			// state.
			if(_url != null && _url.Length >0) 
			{
				this.Url = _url;
			}
		}
		#endregion


		#region Form Event handling
		/// <summary>
		/// The last control added with DockStyle.Top sits topmost, so adding in reverse puts the
		/// title first and the link last.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblText = new System.Windows.Forms.Label();
			this.lnkLink = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTitle.Font = new System.Drawing.Font("Arial", 10F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.lblTitle.ForeColor = System.Drawing.Color.Blue;
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(480, 16);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblText
			// 
			this.lblText.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblText.Location = new System.Drawing.Point(0, 16);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(480, 16);
			this.lblText.TabIndex = 1;
			// 
			// lnkLink
			// 
			this.lnkLink.Dock = System.Windows.Forms.DockStyle.Top;
			this.lnkLink.Location = new System.Drawing.Point(0, 32);
			this.lnkLink.Name = "lnkLink";
			this.lnkLink.Size = new System.Drawing.Size(480, 23);
			this.lnkLink.TabIndex = 2;
			this.lnkLink.TabStop = true;
			this.lnkLink.Text = "See Also";
			this.lnkLink.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lnkLink.Visible = false;
			this.lnkLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLink_LinkClicked);
			// 
			// NewsItemCTRL
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.lnkLink);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.lblTitle);
			this.Name = "NewsItemCTRL";
			this.Size = new System.Drawing.Size(480, 150);
			this.Resize += new System.EventHandler(this.NewsItemCTRL_Resize);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.NewsItemCTRL_Layout);
			this.ResumeLayout(false);

		}

		#endregion

		#region Control Event handling
		private void lnkLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			string sUrl = ((LinkLabel)sender).Tag.ToString();
			ShellHelper.OpenFile(sUrl);
		}

		private void NewsItemCTRL_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			int iTextHeight;
			// Measures the description wrapped to the label's width, with height capped at fifty
			// times the font size.
			using(Graphics g = CreateGraphics())
			{ iTextHeight = (int)g.MeasureString(lblText.Text, lblText.Font, new SizeF((float)lblText.Size.Width, (float)(lblText.Font.Size * 50))).Height; }
			// Pads by twice the rounded font size: at 8.25 points that is 16, so text measured at
			// 26 gives a 42-pixel label, and with the 16-pixel title and 23-pixel link the control
			// becomes 81 high.
			lblText.Height =  iTextHeight + Convert.ToInt32(lblText.Font.Size)*2;
			int iHeight = lblTitle.Height + lblText.Height;
			if(lnkLink.Visible)
			{ iHeight += lnkLink.Height;}
			Height = iHeight;
		}

		private void NewsItemCTRL_Resize(object sender, System.EventArgs e)
		{
			// Lets pending layout run, so the Layout handler recomputes the height for the new
			// width.
			ResumeLayout(true);
		}

		#endregion
	}
}
