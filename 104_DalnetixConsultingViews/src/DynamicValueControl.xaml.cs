namespace Dalnetix.Consulting.Views
{
  using UserControl = System.Windows.Controls.UserControl;

  /// <summary>
  /// Interaction logic for DynamicValueControl.xaml
  /// </summary>
  public partial class DynamicValueControl : UserControl
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DynamicValueControl()
    {
      // Markup-only control with no code-behind logic.
      this.InitializeComponent();
    }
  }
}
