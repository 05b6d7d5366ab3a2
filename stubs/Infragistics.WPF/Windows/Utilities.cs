// Stand-in for Infragistics for WPF (Infragistics.Windows.Utilities): finds elements below a given
// element in the visual tree.
using System;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Windows;

public static class Utilities
{
    /// <summary>First descendant, breadth first, whose Name is the given name; null if none.</summary>
    public static DependencyObject? GetDescendantFromName(DependencyObject parent, string name) =>
        Find(parent, d => d is FrameworkElement fe && fe.Name == name);

    /// <summary>
    /// First descendant, breadth first, of the given type (or of a derived type when
    /// allowSubclasses is set); null if none.
    /// </summary>
    public static DependencyObject? GetDescendantFromType(DependencyObject parent, Type type, bool allowSubclasses) =>
        Find(parent, d => allowSubclasses ? type.IsInstanceOfType(d) : d.GetType() == type);

    private static DependencyObject? Find(DependencyObject? parent, Func<DependencyObject, bool> match)
    {
        if (parent == null)
        {
            return null;
        }

        var queue = new System.Collections.Generic.Queue<DependencyObject>();
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            var current = queue.Dequeue();
            if (current is not Visual and not System.Windows.Media.Media3D.Visual3D)
            {
                continue;
            }

            var count = VisualTreeHelper.GetChildrenCount(current);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(current, i);
                if (match(child))
                {
                    return child;
                }

                queue.Enqueue(child);
            }
        }

        return null;
    }
}
