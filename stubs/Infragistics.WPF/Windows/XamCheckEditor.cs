// Stand-in for Infragistics for WPF (Infragistics.Windows.Editors.XamCheckEditor): a check box.
using System.Windows.Controls;

namespace Infragistics.Windows.Editors;

public class XamCheckEditor : CheckBox
{
}
