/*
 * Code-behind for a dialog item control bound to a DiscountViewModelBase, passed in through the
 * constructor or set as DataContext. Pressing OK shows an information message box over the hosting
 * window, records that the window was closed through OK, and then closes that window.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Presentation.Shared;

namespace welvolor.dalnetix.Client.Win.App.GrossToNet.Controls
{
    /// <summary>
    /// Interaction logic for OperationSelectorItemControl.xaml
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public partial class OperationSelectorItemControl : UserControl, IBaseControl<DiscountViewModelBase>
    {
        public ReactiveCommand<Unit, Unit> OKCommand { get; private set; }

        public bool IsOKButtonVisible = true;

        /// <summary>
        /// Starts true and is set to false only by the OK handler just before it closes the window,
        /// so after the window has closed a caller can tell whether it was closed through OK.
        /// </summary>
        public bool wasClosed = true;

        public OperationSelectorItemControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Casts DataContext on each read, so it throws if DataContext holds another type and
        /// returns null if no DataContext is set.
        /// </summary>
        public DiscountViewModelBase ViewModel => (DiscountViewModelBase)DataContext;

        public OperationSelectorItemControl(DiscountViewModelBase viewModel) : this()
        {
            DataContext = viewModel;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {

            Window window = Window.GetWindow(this);
            AppMessageBox.Show(window, "Uloženo", "Inception",
            MessageBoxButton.OK, MessageBoxImage.Information);

            // The flag is set before Close so that anything reacting to the window closing already
            // sees the OK outcome.
            wasClosed = false;
            window.Close();

        }

        public void Initialize(params object[] parameters)
        {
         
        }
    }
}
