// Stand-in for Infragistics for WPF: the list of brushes a chart or series paints its series or
// slices with, in order.
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Infragistics;

public class BrushCollection : ObservableCollection<Brush>
{
}
