using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dalnetix.Consulting.Views
{
    public class SliderIgnoreDelta : Slider
    {
        protected override void OnThumbDragDelta(DragDeltaEventArgs e)
        {            
            // Drag deltas are not passed to the base Slider, so dragging the thumb does not move
            // the value.
        }
    }
}
