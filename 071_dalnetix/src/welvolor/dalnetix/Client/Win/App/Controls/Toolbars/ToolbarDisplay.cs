/*
 * Toolbar display modes: image with text, image only or text only, with ImageAndText at zero.
 */
namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars;

public enum ToolbarDisplay
{
    ImageAndText, 
    ImageOnly, 
    TextOnly
}
