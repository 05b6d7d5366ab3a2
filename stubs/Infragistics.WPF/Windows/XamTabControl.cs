// Stand-in for Infragistics for WPF (Infragistics.Windows.Controls.XamTabControl): a tab control.
using System.Windows.Controls;

namespace Infragistics.Windows.Controls;

public class XamTabControl : TabControl
{
}
