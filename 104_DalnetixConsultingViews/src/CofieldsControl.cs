/*
 * Code-behind for a tree control that passes key presses to the shared handler in
 * CofieldsNumbersOnlyControl, which turns plus and minus keys into text in the focused text box.
 * It also stops double-clicks from reaching the tree.
 */
using System.Diagnostics.CodeAnalysis;
using Dalnetix.Consulting.Presentation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dalnetix.Consulting.Views
{
    [SuppressMessage("ReSharper", "RedundantTypeArgumentsOfMethod")]
    public partial class CofieldsControl
    {
        public CofieldsControl()
        {
            InitializeComponent();
        }


        private void TreeView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            CofieldsNumbersOnlyControl.HandleTreeExpanders(e);
        }


        private void TreeView_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
