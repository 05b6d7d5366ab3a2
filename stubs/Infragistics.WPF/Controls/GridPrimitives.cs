// Stand-in for Infragistics for WPF (Infragistics.Controls.Grids.Primitives): the cell elements of a
// XamGrid that cell styles are written for.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Grids.Primitives;

/// <summary>
/// The element of a grid cell. A style written for it is applied to the grid's DataGridCell by
/// carrying its setters and triggers over.
/// </summary>
public class CellControl : ContentControl
{
    private static readonly DependencyProperty SourceStyleProperty =
        DependencyProperty.RegisterAttached("SourceStyle", typeof(Style), typeof(CellControl));

    internal static Style? ToCellStyle(Style? style)
    {
        if (style == null)
        {
            return null;
        }

        var cellStyle = new Style(typeof(DataGridCell));
        foreach (var setter in style.Setters)
        {
            cellStyle.Setters.Add(setter);
        }

        foreach (var trigger in style.Triggers)
        {
            cellStyle.Triggers.Add(trigger);
        }

        cellStyle.Setters.Add(new Setter(SourceStyleProperty, style));
        return cellStyle;
    }

    internal static Style? Unwrap(Style? cellStyle)
    {
        if (cellStyle == null)
        {
            return null;
        }

        foreach (var setter in cellStyle.Setters)
        {
            if (setter is Setter s && s.Property == SourceStyleProperty)
            {
                return (Style)s.Value;
            }
        }

        return cellStyle;
    }
}

/// <summary>The element that hosts the editor of a cell in edit mode.</summary>
public class EditorCellValuePresenter : ContentControl
{
}
