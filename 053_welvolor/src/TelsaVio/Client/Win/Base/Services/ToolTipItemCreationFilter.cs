/*
 * Hooks into Infragistics element creation so that every editor button element is given the combo
 * tooltip item. One instance of that item is created lazily and shared by all the buttons this
 * filter handles.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// this is a class that is used for changing the default
    /// tooltip of combos in Memphis
    /// </summary>
    public class ToolTipItemCreationFilter : IUIElementCreationFilter
    {
        private IToolTipItem toolTipItem;

        void IUIElementCreationFilter.AfterCreateChildElements(UIElement parent)
        {
            if (parent is EditorButtonUIElement)
            {
                parent.ToolTipItem = this.ToolTipItem;
            }
        }

        bool IUIElementCreationFilter.BeforeCreateChildElements(UIElement parent)
        {
            // Returning false lets the default child elements be created as usual.
            return false;
        }

        private IToolTipItem ToolTipItem
        {
            get
            {
                if (toolTipItem == null)
                {
                    toolTipItem = new ComboToolTipItem();
                }
                return toolTipItem;
            }
        }
    }
}
