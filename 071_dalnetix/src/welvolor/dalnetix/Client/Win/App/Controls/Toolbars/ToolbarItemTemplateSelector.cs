/*
 * Returns the template set for a toolbar item's Kind, using five templates assigned as properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars;

public class ToolbarItemTemplateSelector : DataTemplateSelector
{
    public DataTemplate? Button { get; set; }
    public DataTemplate? Toggle { get; set; }
    public DataTemplate? Label { get; set; }
    public DataTemplate? Combo { get; set; }
    public DataTemplate? Separator { get; set; }

    public override DataTemplate? SelectTemplate(object item, DependencyObject container)
    {
        // Items that are not a ToolbarItem, null items, and kinds not listed all get a null
        // template.
        return (item as ToolbarItem)?.Kind switch
        {
            ToolbarItemKind.Button => Button,
            ToolbarItemKind.Toggle => Toggle,
            ToolbarItemKind.Label => Label,
            ToolbarItemKind.Combo => Combo,
            ToolbarItemKind.Separator => Separator,
            _ => null
        };
    }
}
