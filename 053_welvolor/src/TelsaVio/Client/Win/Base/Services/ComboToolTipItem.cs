/*
 * Customises tooltips for editor buttons on Infragistics combo editors. For the first two
 * right-hand buttons of an UltraComboEditor, it shows the text stored in the button's Tag and
 * moves the tooltip 20 pixels right and down from the button's top-left corner, converted to
 * screen coordinates. Every other element keeps the default tooltip unchanged.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using System;
using System.Drawing;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// this is a class that is used for changing the default
    /// tooltip of combos in Memphis
    /// </summary>
    public class ComboToolTipItem : IToolTipItem
    {
        #region IToolTipItem Members

        ToolTipInfo IToolTipItem.GetToolTipInfo(System.Drawing.Point mousePosition, Infragistics.Win.UIElement element, Infragistics.Win.UIElement previousToolTipElement, Infragistics.Win.ToolTipInfo toolTipInfoDefault)
        {
            if (element is EditorButtonUIElement)
            {
                EditorButton button = element.GetContext(typeof(EditorButton)) as EditorButton;
                UltraComboEditor combo = element.Control as UltraComboEditor;

                // Elements that are not combo buttons, or have no button context, keep the default
                // tooltip and position.
                if ((button == null) || (combo == null))
                {
                    return toolTipInfoDefault;
                }
                else if (button == combo.ButtonsRight.GetItem(0))
                {
                    // The button's Tag must be a string or null; any other type makes this cast
                    // throw.
                    toolTipInfoDefault.ToolTipText = (String)button.Tag;
                }
                else if (button == combo.ButtonsRight.GetItem(1))
                {
                    toolTipInfoDefault.ToolTipText = (String)button.Tag;
                }
                else 
                {
                    return toolTipInfoDefault;
                }
                // The offset is added in the control's own coordinates and then converted, so the
                // tooltip appears just below and to the right of the button.
                toolTipInfoDefault.Location = element.Control.PointToScreen(Point.Add(element.Rect.Location, new Size(20, 20)));
            }
            return toolTipInfoDefault;
        }

        #endregion
    }
}
