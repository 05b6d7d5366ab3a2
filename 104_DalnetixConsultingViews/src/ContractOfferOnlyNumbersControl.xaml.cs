namespace Dalnetix.Consulting.Views
{
   using System.Windows;

   /// <summary>
   /// Control for select one product and enter some propeties. Suitable for "Product/Value".
   /// </summary>
   public partial class ContractOfferOnlyNumbersControl
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      public ContractOfferOnlyNumbersControl()
      {
         this.InitializeComponent();
      }

      private void MenuItem_Click(object sender, RoutedEventArgs e)
      {
         this.ProductSelector.OpenDialog();
      }

      /// <summary>
      /// Marks the double-click handled so it does not bubble up to the parent.
      /// </summary>
      private void UserControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
         e.Handled = true;
      }

      /// <summary>
      /// Handled on the preview (tunnelling) pass, so the numbers-only fields never receive the
      /// double-click.
      /// </summary>
      private void Control_OnPreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
         e.Handled = true;
      }
   }
}
