using System.Windows;
using System.Windows.Controls;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;

namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement
{
    /// <summary>
    /// The host of the Territory Management configuration page.
    /// </summary>
    public partial class TMView : UserControl
    {
        public TMView()
        {
            InitializeComponent();
            frame.Icon = ModuleIcon.Get(ImageListFRM.Icons.TM);
        }

        /// <summary>The view model of the page being displayed</summary>
        public TMPage Page => DataContext as TMPage;

        /// <summary>Shows the <paramref name="page">view model</paramref></summary>
        public void Show(TMPage page) => DataContext = page;

        /// <summary>Shows the legacy header control in the frame</summary>
        public void ShowLegacyHeader(System.Windows.Forms.Control header) => frame.LegacyHeader = header;

        /// <summary>
        /// Nothing happens while no TMPage is the DataContext.
        /// </summary>
        void Save_Click(object sender, RoutedEventArgs e) => Page?.Save();
    }
}
