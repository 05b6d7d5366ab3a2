/*
 * Code-behind for the call-center person edit dialog: it passes button and validation events to
 * its view model and closes itself when the view model asks. Initialize must run after DataContext
 * is set, because it casts DataContext to the base person edit view model and subscribes OnClose
 * to ClosingRequest.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Common.Service.Contract.Dto;

namespace dalnetix.Client.Smart.Views.Details;

public partial class PersonOnlineEditCallCenter : IBaseControl<PersonOnlineEditCallCenterViewModel>
{
    public PersonOnlineEditCallCenter()
    {
        InitializeComponent();
    }

    public void Initialize(params object[] parameters)
    {
        ((PersonOnlineEditBaseViewModel<PersonSimpleDto>)ViewModel).ClosingRequest += OnClose;
    }

    private void OnClose(object sender, bool result)
    {
        try
        {
            // Setting DialogResult throws InvalidOperationException when the window was not opened
            // with ShowDialog; the exception is swallowed so that Close still runs.
            DialogResult = result;
        }
        catch (InvalidOperationException)
        {
        }

        Close();
    }

    public PersonOnlineEditCallCenterViewModel ViewModel => (PersonOnlineEditCallCenterViewModel)DataContext;

    private void ChangeInstitution(object sender, RoutedEventArgs e)
    {
        ViewModel.ChangeInstitution();
    }

    private void Validation_OnError(object sender, ValidationErrorEventArgs e)
    {
        // The view model gets true when a binding error is added and false when one is removed.
        ViewModel.ValidationError(e.Action == ValidationErrorEventAction.Added);
    }

    private void RemoveInstitution(object sender, RoutedEventArgs e)
    {
        ViewModel.RemoveInstitution();
    }
}
