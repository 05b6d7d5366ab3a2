/*
 * WPF user control that sets its frame's issue icon when built, and shows an issue list page by
 * making that page its data context.
 */
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;

using System.Windows.Controls;

namespace Dalnetix.Client.Win.Issues
{
    /// <summary>
    /// Interaction logic for IssueListView.xaml
    /// </summary>
    public partial class IssueListView : UserControl
    {
        public IssueListView()
        {
            InitializeComponent();
            // This must come after InitializeComponent, which assigns the named frame element.
            this.frame.Icon = ModuleIcon.Get(ImageListFRM.Icons.Issue);
        }
        public void Show(IssueListPage page)
        {
            this.DataContext = page;
        }
    }
}
