/*
 * WPF control that sets its frame's contract icon on creation, binds a supplied page as its data
 * context, and hands a Windows Forms header to its frame.
 */
namespace TelsaVio.Client.Win.App.Forms.Finance.Contract;

using System.Windows.Controls;

public partial class ContractListView : UserControl
{
    public ContractListView()
    {
	    InitializeComponent();
	    this.frame.Icon = dalnetix.Client.Smart.Shared.ModuleIcon.Get(dalnetix.Client.Win.SharedResources.ImageListFRM.Icons.Contract);
    }

    public void Show(ContractListPage page)
    {
	    // Bindings in the control's markup resolve against this page.
	    base.DataContext = page;	
    }
    public void ShowLegacyHeader(System.Windows.Forms.Control header)
    {
	    frame.LegacyHeader = header;	
    }	
}
