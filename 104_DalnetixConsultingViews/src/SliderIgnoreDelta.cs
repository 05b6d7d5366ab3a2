using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dalnetix.Consulting.Views
{
    public class SliderIgnoreDelta : Slider
    {
        protected override void OnThumbDragDelta(DragDeltaEventArgs e)
        {            
            // Drag deltas reach the base Slider unchanged, so dragging moves the value.
            base.OnThumbDragDelta(e);
        }
    }
}
