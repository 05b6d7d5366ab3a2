/*
 * Code-behind for a user control that does nothing beyond loading its markup-defined layout
 * through InitializeComponent when it is constructed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Dalnetix.Consulting.Views
{
    [SuppressMessage("ReSharper", "Null")]
    [SuppressMessage("ReSharper", "RedundantTypeArgumentsOfMethod")]
    public partial class AggregatedContractControl : UserControl
    {
        public AggregatedContractControl()
        {
            InitializeComponent();
        }
    }
}
