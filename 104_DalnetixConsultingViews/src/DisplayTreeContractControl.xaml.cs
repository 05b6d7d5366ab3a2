namespace Dalnetix.Consulting.Views
{
  using UserControl = System.Windows.Controls.UserControl;

  /// <summary>
  /// Control for select one contract type.
  /// </summary>
  public partial class DisplayTreeContractControl : UserControl
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DisplayTreeContractControl()
    {
      // Markup-only control with no code-behind logic.
      this.InitializeComponent();
    }
  }
}
