/*
 * Code-behind for the read-only variant of the co-field tree. It sends its key handling to
 * CofieldsNumbersOnlyControl.HandleTreeExpanders, so plus and minus keys insert characters into a
 * focused text box instead of reaching the tree.
 */
using System.Diagnostics.CodeAnalysis;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Presentation;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using ReactiveUI;

namespace Dalnetix.Consulting.Views
{
    [SuppressMessage("ReSharper", "RedundantTypeArgumentsOfMethod")]
    public partial class CofieldsNumbersOnlyReadonlyControl
    {
        public CofieldsNumbersOnlyReadonlyControl()
        {
            InitializeComponent();
        }

        private void TreeView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            CofieldsNumbersOnlyControl.HandleTreeExpanders(e);
        }

        private IEnumerable<Node<CoField>> CoFields
        {
            get { return DataContext as IEnumerable<Node<CoField>>; }
        }


        private Node<CoField> FindNext(Node<CoField> item)
        {
            return item.Children.Any() ? item.Children.First() : null;
        }


        /// <summary>
        /// Marking the preview event handled keeps the double-click from reaching the tree items.
        /// </summary>
        private void TreeView_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
