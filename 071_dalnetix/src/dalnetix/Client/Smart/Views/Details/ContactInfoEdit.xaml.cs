/*
 * Code-behind for a dialog that edits contact information through ReactiveUI bindings to a
 * ContactInfoEditViewModel. On activation it binds the institution panel's visibility, binds the
 * e-mail and oracle notification checkboxes both ways with their visibility driven by the model's
 * enabled flags, and wires the save button to the model's command. All bindings are disposed when
 * the view deactivates.
 */
using welvolor.dalnetix.Client.Win.App.Themes;
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Presentation.Details.Model;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows;

namespace dalnetix.Client.Smart.Views.Details;

public partial class ContactInfoEdit : DialogWindowBase, IViewFor<ContactInfoEditViewModel>
{
    /// <summary>
    /// A dependency property lets XAML bindings and ReactiveUI set the view model.
    /// </summary>
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(ContactInfoEditViewModel), typeof(ContactInfoEdit));

    public ContactInfoEditViewModel ViewModel
    {
        get => (ContactInfoEditViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // Casting here throws if an object of another type is assigned through the interface.
        set => ViewModel = (ContactInfoEditViewModel)value;
    }

    public ContactInfoEdit()
    {
        InitializeComponent();

        this.WhenActivated(disposables =>
        {
            // Show Institution panel only for Institution
            this.OneWayBind(ViewModel, vm => vm.IsInstitution, v => v.PnlInstitution.Visibility)
                .DisposeWith(disposables);

            // Show notification switches only where they are available
            this.OneWayBind(ViewModel, vm => vm.NotifyByEmailEnabled, v => v.CheckNotifyEmail.Visibility)
                    .DisposeWith(disposables);
            // Two-way binding, so ticking the box writes back to NotifyByEmail.
            this.Bind(ViewModel, vm => vm.NotifyByEmail, v => v.CheckNotifyEmail.IsChecked)
                    .DisposeWith(disposables);

            this.OneWayBind(ViewModel, vm => vm.NotifyToOracleEnabled, v => v.CheckNotifyOracle.Visibility)
                    .DisposeWith(disposables);
            this.Bind(ViewModel, vm => vm.NotifyToOracle, v => v.CheckNotifyOracle.IsChecked)
                    .DisposeWith(disposables);

            // BindCommand runs SaveContact when BtnSave is clicked.
            this.BindCommand(ViewModel, vm => vm.SaveContact, v => v.BtnSave)
                .DisposeWith(disposables);
        });
    }


    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        // Setting DialogResult on a window shown with ShowDialog closes it and returns false.
        DialogResult = false;
    }
}
