namespace Dalnetix.Consulting.Views
{
   using System.Windows;
   using UserControl = System.Windows.Controls.UserControl;

   /// <summary>
   /// Control for select one product and enter some propeties. Suitable for "Product/Value".
   /// </summary>
   public partial class ContractOfferControl : UserControl
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      public ContractOfferControl()
      {
         this.InitializeComponent();
      }

      /// <summary>
      /// Opens the product picker from the context menu.
      /// </summary>
      private void MenuItem_Click(object sender, RoutedEventArgs e)
      {
         this.ProductSelector.OpenDialog();
      }

      private void UserControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
      {
         // Marks the double-click handled so it does not reach the parent controls.
         e.Handled = true;
      }
   }
}
