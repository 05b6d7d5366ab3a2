using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace Seltevan.Common.WinForms.Controls.RtfHtmlTextBox
{
	/// <summary>
	/// Use this control to display Xhtml using the control's Xhtml property.  This control only implements a 
	/// subset of Xhtml.
	/// </summary>
	public class RtfHtmlTextBoxCTRL : System.Windows.Forms.RichTextBox
	{
		#region Errors

		/// <summary>
		/// Errors associated with the Xhtml.
		/// </summary>
		public ArrayList Errors
		{
			get
			{
				return errors;
			}
		}

		//=================================================
		
		private ArrayList errors = new ArrayList();
		#endregion
		#region Xhtml

        /// <summary>
		/// Xhtml to be displayed.  Setting it replaces the Rtf property.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)]
		public string Xhtml
		{
			set
			{
				XmlTranslator translator = new XmlTranslator(value);
				// Rtf is assigned before errors, so if conversion or the assignment throws, Errors
				// still holds the earlier list.
				this.Rtf = translator.ToRtfDocument().ToString();
				// The field is replaced rather than cleared, so a list taken from Errors earlier
				// stays unchanged.
				errors = translator.Errors;
			}
		}
	
		#endregion

		/// <summary>
		/// Contructor.
		/// </summary>
		public RtfHtmlTextBoxCTRL()
		{
			InitializeComponent();
			this.ReadOnly = true;
			// This style must be enabled before BackColor is set to Transparent, because Windows
			// Forms rejects a transparent back color otherwise.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
		}
		/// <internalonly />
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
