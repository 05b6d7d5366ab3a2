/*
 * Numeric editor subclass that adds no behaviour beyond an empty constructor.
 */
using Infragistics.Windows.Editors;

namespace Dalnetix.WinClient.Base.Controls
{
    public class AutoFocusableXamNumericEditor : XamNumericEditor
    {
        public AutoFocusableXamNumericEditor()
        {
        }
    }
}
