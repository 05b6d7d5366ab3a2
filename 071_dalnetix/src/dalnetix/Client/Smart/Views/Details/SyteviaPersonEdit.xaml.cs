/*
 * Dialog window that closes itself when its view model raises ClosingRequest and passes the result
 * on as DialogResult. Initialize must run after DataContext is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Presentation.Shared;

namespace dalnetix.Client.Smart.Views.Details;

public partial class SyteviaPersonEdit : Window, IBaseControl<SyteviaPersonEditViewModel>
{
    public SyteviaPersonEdit()
    {
        InitializeComponent();
    }

    public SyteviaPersonEditViewModel ViewModel => (SyteviaPersonEditViewModel)DataContext;

    void OnClose(object sender, bool result)
    {
        try
        {
            // Setting DialogResult throws InvalidOperationException when the window was not opened
            // with ShowDialog; the catch lets Close still run.
            this.DialogResult = result;
        }
        catch (InvalidOperationException) {}
        this.Close();
    }

    private void Validation_OnError(object sender, ValidationErrorEventArgs e)
    {
        // Passes true when a validation error is added and false when one is removed.
        ViewModel.ValidationError(e.Action == ValidationErrorEventAction.Added);
    }

    public void Initialize(params object[] parameters)
    {
        ViewModel.ClosingRequest += this.OnClose;
    }
}
