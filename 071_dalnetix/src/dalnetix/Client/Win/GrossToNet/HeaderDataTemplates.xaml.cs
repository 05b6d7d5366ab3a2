/*
 * Loads a XAML resource dictionary of header templates and reports binding validation errors
 * raised inside it to the element's view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dalnetix.Client.Win.GrossToNet;

public partial class HeaderDataTemplates: ResourceDictionary
{
  public HeaderDataTemplates()
  {
    InitializeComponent();
  }
  
  private void Validation_OnError(object sender, ValidationErrorEventArgs e)
  {
    if(sender is not FrameworkElement {DataContext: dalnetix.Client.Presentation.Shared.BaseViewModel viewModel}) return;
    
    // Passes true when an error is added and false when it is removed.
    viewModel.ValidationError(e.Action == ValidationErrorEventAction.Added);
  }
}
