/*
 * Binds the view to the shared OfferedContracts instance and keeps the expand/collapse state of
 * co-field tree nodes consistent across every contract tree it shows. When a node is expanded or
 * collapsed, its IsExpanded value is copied to every node with the same UpItemKey in the meta
 * contract, the plain contracts, and each variant's offered, modified and result contracts. Two
 * scroll viewers are kept at the same vertical offset. Loading the control runs Cleanup on the
 * instance, and adding a variant numbers it one past the current variant count.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Presentation;

namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Interaction logic for Offers.xaml
    /// </summary>
    public partial class Offers : UserControl
    {
        public Offers()
        {
            // DataContext is set before InitializeComponent, so bindings created while the XAML
            // loads already resolve against the singleton.
            DataContext = OfferedContracts.Instance;
            InitializeComponent();
        }

        /// <summary>
        /// Any co-field change makes every offered variant recompute through Refresh. With no
        /// variants nothing happens.
        /// </summary>
        private void CoField_Changed(object sender, EventArgs e)
        {
            foreach (var variant in OfferedContracts.Instance.OfferedVariants)
                variant.Refresh();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            OfferedContracts.Instance.Cleanup();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void AddVariant_Click(object sender, RoutedEventArgs e)
        {
            // The new variant's number is the current count plus one, so with 2 variants the next
            // is 3.
            OfferedContracts.AddNewVariant(OfferedContracts.Instance.OfferedVariants.Count + 1);
        }

        /// <summary>
        /// Reads the DataContext back as the typed instance. If DataContext is replaced by another
        /// type, the cast throws.
        /// </summary>
        public OfferedContracts OfferedContracts
        {
            get { return (OfferedContracts)DataContext; }
        }

        private void Grid_Expanded(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the element that raised the routed event. A non-FrameworkElement
            // source becomes null, and ExpandCollapse checks for that.
            var treeiten = e.OriginalSource as FrameworkElement;
            ExpandCollapse(treeiten);
        }

        private void ExpandCollapse(FrameworkElement original)
        {
            // The display pattern is regenerated on every expand or collapse, even when the source
            // is not a co-field node.
            OfferedContracts.OptimalContract.GenerateDisplayPattern();
            if (original != null)
            {
                // Only sources whose DataContext is a Node<CoField> are synchronized. A
                // UserProfileGroup context, or any other context, stops here.
                var upGroup = original.DataContext as UserProfileGroup;
                if (upGroup == null)
                {
                    var cofield = original.DataContext as Node<CoField>;
                    if (cofield != null)
                        HandleOfferedContractsTreeState(cofield);
                }
            }
        }

        private void HandleOfferedContractsTreeState(Node<CoField> cofield)
        {
            // Without a meta contract no tree is synchronized, not even the variants' trees.
            if (OfferedContracts.MetaContract == null) return;
            ExpandCollapse(OfferedContracts.MetaContract.CoFields, cofield);
            foreach (var contract in OfferedContracts.Contracts)
            {
                ExpandCollapse(contract.CoFields, cofield);
            }
            foreach (var variant in OfferedContracts.OfferedVariants)
            {
                foreach (var contract in variant.Offered)
                {
                    ExpandCollapse(contract.CoFields, cofield);
                }

                foreach (var contract in variant.Modified)
                {
                    ExpandCollapse(contract.CoFields, cofield);
                }
                if (variant.OfferedResultContract != null)
                    ExpandCollapse(variant.OfferedResultContract.CoFields, cofield);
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

        private void ExpandCollapse(IEnumerable<UserProfileGroup> enumerable, Node<CoField> cofield)
        {
            foreach (var profile in enumerable)
                ExpandCollapse(profile.Children, cofield);
        }


        /// <summary>
        /// Walks the whole tree recursively and copies the source's IsExpanded to every node whose
        /// UpItemKey matches. It keeps descending after a match, so equal keys at different depths
        /// all follow. Example: collapsing a node with key K collapses each K node in every tree.
        /// </summary>
        private void ExpandCollapse(IEnumerable<Node<CoField>> cofields, Node<CoField> cofield)
        {
            foreach (var field in cofields)
            {
                if (field.Value.UpItemKey == cofield.Value.UpItemKey)
                    field.IsExpanded = cofield.IsExpanded;
                ExpandCollapse(field.Children, cofield);
            }
        }

        private void Grid_Collapsed(object sender, RoutedEventArgs e)
        {
            var treeiten = e.OriginalSource as FrameworkElement;
            ExpandCollapse(treeiten);
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The cast assumes the handler is attached only to ScrollViewers. Both viewers move to
            // the source's offset minus Delta: at offset 300, a wheel-up Delta of 120 puts both at
            // 180. Handled stops the default scroll.
            var source = (ScrollViewer)sender;
            MainScrollViewer.ScrollToVerticalOffset(source.ContentVerticalOffset - e.Delta);
            LeftScrollViewer.ScrollToVerticalOffset(source.ContentVerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void UserControl_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the preview event handled keeps right-button presses from reaching any
            // element inside the control.
            e.Handled = true;
        }

        private void MainScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The left viewer shows its horizontal scrollbar only while the main viewer's
            // ActualHeight exceeds its ViewportHeight.
            if (MainScrollViewer.ActualHeight - MainScrollViewer.ViewportHeight > 0)
                LeftScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
            else
                LeftScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            // Whichever viewer scrolled, the other is moved to its offset. Once both match,
            // setting the same offset changes nothing more.
            if (sender == LeftScrollViewer)
                MainScrollViewer.ScrollToVerticalOffset(LeftScrollViewer.VerticalOffset);
            else
                LeftScrollViewer.ScrollToVerticalOffset(MainScrollViewer.VerticalOffset);
        }
    }
}
