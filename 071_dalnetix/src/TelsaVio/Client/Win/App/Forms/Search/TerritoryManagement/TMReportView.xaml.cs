using System.Windows;
using System.Windows.Controls;
using welvolor.dalnetix.Client.Win.Base.Shared;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;

namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement
{
    /// <summary>
    /// The host of the Territory Management report page.
    /// </summary>
    public partial class TMReportView : UserControl
    {
        public TMReportView()
        {
            InitializeComponent();
            frame.Icon = ModuleIcon.Get(ImageListFRM.Icons.TM);
        }

        public void Show(TMReportPage page) => DataContext = page;

        /// <summary>Shows the legacy header and footer controls in the frame</summary>
        public void ShowLegacyHeader(System.Windows.Forms.Control header, System.Windows.Forms.Control footer)
        {
            frame.LegacyFooter = footer;
            frame.LegacyHeader = header;
        }

        #region Events
        /// <summary>
        /// Closes the chip holding the list once an item was selected.
        /// </summary>
        void ChoiceList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, such as when ReportChanged resets the area, must leave the chip
            // as it is.
            if (e.AddedItems.Count == 0)
                return;

            DependencyObject node = (DependencyObject)sender;
            while (node is not null)
            {
                if (node is FilterChip chip)
                {
                    chip.IsOpen = false;
                    return;
                }
                // The walk stops at the first chip upward and ends quietly if there is none.
                node = LogicalTreeHelperParent(node);
            }
        }

        /// <summary>
        /// The selector lists are templated without a logical tree of their own and so <c>LogicalTreeHelper.GetParent</c>
        /// ends short of the chip.
        /// </summary>
        static DependencyObject LogicalTreeHelperParent(DependencyObject d)
        {
            // The logical parent is preferred; the visual parent is used only when both logical
            // lookups give null.
            var parent = System.Windows.LogicalTreeHelper.GetParent(d) ?? (d as FrameworkElement)?.Parent;
            if (parent is not null)
                return parent;
            //Popup and the templated trees carry no logical parent, step straight over.
            return System.Windows.Media.VisualTreeHelper.GetParent(d);
        }
        #endregion
    }
}
