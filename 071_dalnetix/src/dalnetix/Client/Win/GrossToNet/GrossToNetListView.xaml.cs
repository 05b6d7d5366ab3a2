/*
 * Code-behind for the gross-to-net list view. The constructor loads the XAML and sets the frame
 * icon. Show makes a GrossToNetListPage the DataContext, so the XAML bindings resolve against it.
 * ShowLegacyHeader hands Windows Forms controls to the frame. The selection handler closes the
 * dropdown that holds the page-size list.
 */
#nullable enable

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using welvolor.dalnetix.Client.Win.Base.Shared;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.SharedResources;

namespace Dalnetix.Client.Win.GrossToNet
{
    /// <inheritdoc />
    public partial class GrossToNetListView
    {
        /// <inheritdoc />
        public GrossToNetListView()
        {
            InitializeComponent();
            frame.Icon = ModuleIcon.Get(ImageListFRM.Icons.G2N);
        }

        /// <inheritdoc />
        public void Show(GrossToNetListPage page)
        {
            DataContext = page;
        }

        public void ShowLegacyHeader(System.Windows.Forms.Control header, System.Windows.Forms.Control footer)
        {
            frame.LegacyFooter = footer;
            frame.LegacyHeader = header;
        }

        /// <summary>
        /// Closes the page size dropdown once the user has picked a value.
        /// </summary>
        private void PageSizes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes that only remove items, such as a cleared selection, leave the dropdown
            // open.
            if (e.AddedItems.Count == 0)
                return;

            var parent = (DependencyObject)sender;
            while (parent != null)
            {
                if (parent is FilterChip chip)
                {
                    chip.IsOpen = false;
                    return;
                }

                // When an element has no logical parent, the walk uses its visual parent. It ends
                // once both return null at the root, so it does nothing if no FilterChip is found.
                parent = LogicalTreeHelper.GetParent(parent) ?? VisualTreeHelper.GetParent(parent);
            }
        }
    }
}
