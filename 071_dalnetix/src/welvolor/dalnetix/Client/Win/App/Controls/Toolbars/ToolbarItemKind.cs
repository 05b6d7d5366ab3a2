/*
 * Five toolbar item kinds, from Button at zero through to Separator.
 */
namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars;

public enum ToolbarItemKind
{
    Button, 
    Toggle, 
    Label, 
    Combo, 
    Separator
}
