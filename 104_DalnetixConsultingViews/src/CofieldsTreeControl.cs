/*
 * Code-behind for a user control whose construction only loads its markup-defined layout; it adds
 * no behaviour of its own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Interaction logic for CofieldsTreeControl.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "Null")]
    [SuppressMessage("ReSharper", "RedundantTypeArgumentsOfMethod")]
    public partial class CofieldsTreeControl : UserControl
    {
        public CofieldsTreeControl()
        {
            InitializeComponent();
        }
    }
}
