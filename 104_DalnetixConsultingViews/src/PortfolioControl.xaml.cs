/*
 * Shows the Portfolio held in DataContext and switches between the NoProducts message and the main
 * layout. NoProducts appears when the portfolio's product group has no suppliers from
 * PortfolioService. The check runs at construction, on Loaded, and whenever the portfolio raises
 * PropertyChanged for ProductGroup; the subscription lasts from Loaded until Unloaded. Expanding
 * or collapsing a co-field node copies its IsExpanded to every node with the same UpItemKey in the
 * portfolio's contracts. The mouse wheel scrolls the main viewer directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Presentation;
using UserControl = System.Windows.Controls.UserControl;

namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Interaction logic for PortfolioControl.xaml
    /// </summary>
    public partial class PortfolioControl : UserControl
    {
        public PortfolioControl()
        {
            InitializeComponent();
            // If DataContext is still null here, the check is skipped. Loaded repeats it once the
            // data is available.
            CheckProducts();
        }

        private void Portfolio_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Only a ProductGroup change re-runs the supplier check; other property changes are
            // ignored.
            if (e.PropertyName == "ProductGroup")
                CheckProducts();
        }

        /// <summary>
        /// Typed view of DataContext. It is null while no DataContext is set, and the cast throws
        /// for any other type.
        /// </summary>
        public Portfolio Portfolio
        {
            get { return (Portfolio)DataContext; }
        }

        private void CheckProducts()
        {
            // When the portfolio or its group is null, both visibilities keep their current
            // values.
            if (Portfolio != null && Portfolio.ProductGroup != null)
                if (!PortfolioService.Instance
                  .GetSuppliersOfProductGroup(Portfolio.ProductGroup.Id).Any())
                {
                    NoProducts.Visibility = Visibility.Visible;
                    LayoutRoot.Visibility = Visibility.Collapsed;
                }
                else
                {
                    NoProducts.Visibility = Visibility.Collapsed;
                    LayoutRoot.Visibility = Visibility.Visible;
                }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Pairs with the removal in Unloaded. It needs a non-null Portfolio at load time.
            Portfolio.PropertyChanged += Portfolio_PropertyChanged;
            CheckProducts();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Portfolio.PropertyChanged -= Portfolio_PropertyChanged;
        }

        private void Grid_Expanded(object sender, RoutedEventArgs e)
        {
            var treeiten = e.OriginalSource as FrameworkElement;
            ExpandCollapse(treeiten);
        }

        private void Grid_Collapsed(object sender, RoutedEventArgs e)
        {
            var treeiten = e.OriginalSource as FrameworkElement;
            ExpandCollapse(treeiten);
        }

        private void ExpandCollapse(FrameworkElement original)
        {
            // This regenerates the static Portfolio.Instance's VirtualContract, not the
            // DataContext portfolio's.
            Portfolio.Instance.VirtualContract.GenerateDisplayPattern();
            if (original != null)
            {
                var upGroup = original.DataContext as UserProfileGroup;
                // Co-field nodes and user-profile groups are routed to separate overloads of
                // HandleOfferedContractsTreeState.
                if (upGroup == null)
                {
                    var cofield = original.DataContext as Node<CoField>;
                    if (cofield != null)
                        HandleOfferedContractsTreeState(cofield);
                }
                else
                {
                    HandleOfferedContractsTreeState(upGroup);
                }
            }
        }

        private void HandleOfferedContractsTreeState(UserProfileGroup upGroup)
        {
        }

        private void HandleOfferedContractsTreeState(Node<CoField> cofield)
        {
            // Synchronizes only the trees of the DataContext portfolio's contracts.
            foreach (var contract in Portfolio.Contracts)
            {
                ExpandCollapse(contract.CoFields, cofield);
            }
        }

        private void ExpandCollapse(IEnumerable<UserProfileGroup> enumerable, Node<CoField> cofield)
        {
            foreach (var profile in enumerable)
                ExpandCollapse(profile.Children, cofield);
        }

        private void ExpandCollapse(IEnumerable<Node<CoField>> cofields, Node<CoField> cofield)
        {
            // This runs on every call, so recursion regenerates the pattern once for each nested
            // child list visited.
            Portfolio.Instance.VirtualContract.GenerateDisplayPattern();
            foreach (var field in cofields)
            {
                // Nodes match by UpItemKey, and the search continues into children after a match.
                if (field.Value.UpItemKey == cofield.Value.UpItemKey)
                    field.IsExpanded = cofield.IsExpanded;
                ExpandCollapse(field.Children, cofield);
            }
        }

        private void ExpandCollapse(IEnumerable<UserProfileGroup> profiles, UserProfileGroup upGroup)
        {
            foreach (var profile in profiles)
            {
                if (profile.Id == upGroup.Id)
                {
                    profile.IsExpanded = upGroup.IsExpanded;
                }
            }
        }

        private void MainScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Only this viewer moves: at offset 240, a wheel-down Delta of -120 moves it to 360.
            // Handled suppresses the default scroll step.
            var source = (ScrollViewer)sender;
            source.ScrollToVerticalOffset(source.ContentVerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void Grid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the preview event stops right-button presses from reaching the elements
            // below this grid.
            e.Handled = true;
        }
    }
}
