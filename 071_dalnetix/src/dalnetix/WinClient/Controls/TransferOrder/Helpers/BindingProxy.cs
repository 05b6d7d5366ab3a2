using System.Windows;

namespace Dalnetix.WinClient.Controls.TransferOrder.Helpers
{
  /// <summary>
  /// A Freezable inherits the DataContext even outside the visual tree, so bindings there can reach
  /// data through Data.
  /// </summary>
  public class BindingProxy : Freezable
  {
    /// <summary>
    /// Freezable requires this override to create new instances when the proxy is copied.
    /// </summary>
    protected override Freezable CreateInstanceCore()
    {
      return new BindingProxy();
    }

    public object Data
    {
      get { return (object)GetValue(DataProperty); }
      set { SetValue(DataProperty, value); }
    }

    // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty DataProperty =
        DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
  }
}
