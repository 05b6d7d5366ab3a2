/*
 * Code-behind for a partial control class. Construction loads the markup-defined layout through
 * InitializeComponent, and the class also declares a routed-event handler with the standard sender
 * and RoutedEventArgs signature.
 */
using System.Diagnostics.CodeAnalysis;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Presentation;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;

namespace Dalnetix.Consulting.Views
{
    [SuppressMessage("ReSharper", "Null")]
    [SuppressMessage("ReSharper", "RedundantTypeArgumentsOfMethod")]
    public partial class AggregatedContractNumbersOnlyControl
    {

        public AggregatedContractNumbersOnlyControl()
        {
            InitializeComponent();
        }


        protected void cf_ExpandedCollapsed(object sender, RoutedEventArgs e)
        {
        }
    }

}
