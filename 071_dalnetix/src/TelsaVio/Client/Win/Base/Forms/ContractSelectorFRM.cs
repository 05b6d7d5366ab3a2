using System.Windows.Forms;

namespace TelsaVio.Client.Win.Base.Forms
{
	/// <summary>
	/// Dialog listing items to tick: MainList has a check box column and two text columns whose
	/// headers the caller names (e.g. "Cost Center", "Code"). The caller fills the rows before
	/// showing the dialog and reads the ticks back after OK; Cancel leaves them unread.
	/// </summary>
	public partial class ContractSelectorFRM : Form
	{
		public ContractSelectorFRM(string nameCaption, string codeCaption)
		{
			InitializeComponent();
			colName.Text = nameCaption;
			colCode.Text = codeCaption;
		}

		/// <summary>The rows to tick: sub-item 0 is the check box column, 1 the name, 2 the code.</summary>
		public ListView MainList => lvMain;

		private void chkAll_CheckedChanged(object sender, System.EventArgs e)
		{
			foreach (ListViewItem item in lvMain.Items)
			{
				item.Checked = chkAll.Checked;
			}
		}
	}
}
