using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;


namespace TelsaVio.Client.Win.Base.Forms
{
	/// <summary>
	/// A plain 300 by 300 form. Dispose releases only the components container.
	/// </summary>
	public class SubmitterSelector : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public SubmitterSelector()
		{
			InitializeComponent();
		}
		
		#region Overrides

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "SubmitterSelector";
		}
		#endregion

	}
}
