/*
 * Hosts a dialog window for a PersonOnlineEditViewModel and forwards button clicks and validation
 * errors to it. The view model closes the window by raising ClosingRequest, which works only once
 * Initialize has subscribed to that event.
 */
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Presentation.Shared;
using System.Windows;
using System.Windows.Controls;

namespace dalnetix.Client.Smart.Views.Details;

/// <summary>
/// Interaction logic for PersonOnlineEdit.xaml
/// </summary>
public partial class PersonOnlineEdit : Window, IBaseControl<PersonOnlineEditViewModel>, IBaseControl
{
    public PersonOnlineEdit()
    {
        InitializeComponent();
    }

    public void Initialize(params object?[] parameters)
    {
        ViewModel.ClosingRequest += OnClose;
    }

    public PersonOnlineEditViewModel ViewModel => (PersonOnlineEditViewModel)DataContext;

    
    private void OnClose(object? sender, bool result)
    {
        // Setting DialogResult throws InvalidOperationException when the window was not opened
        // with ShowDialog, and ignoring that exception still lets Close run.
        try
        {
            DialogResult = result;
        }
        catch (System.InvalidOperationException)
        {

        }

        Close();
    }

    private void ChangeInstitution(object sender, RoutedEventArgs e)
    {
        ViewModel.ChangeInstitution();
    }

    private void Validation_OnError(object? sender, ValidationErrorEventArgs e)
    {
        // A validation error that was added reports true, and one that was removed reports false.
        ViewModel.ValidationError(e.Action == ValidationErrorEventAction.Added);
    }

    private void RemoveInstitution(object sender, RoutedEventArgs e)
    {
        ViewModel.RemoveInstitution();
    }
}
