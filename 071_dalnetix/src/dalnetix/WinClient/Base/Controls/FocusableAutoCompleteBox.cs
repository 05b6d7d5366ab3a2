/*
 * Lets callers focus the inner text editor of the autocomplete box instead of the control itself.
 */
using System.Windows.Controls;
using WpfControls.Editors;

namespace Dalnetix.WinClient.Base.Controls
{
    public class FocusableAutoCompleteBox : AutoCompleteTextBox
    {
        public void Focus()
        {
            // Does nothing when the template holds no PART_Editor that is a TextBox.
            var editor = Template.FindName("PART_Editor", this) as TextBox;

            if(editor != null)
            {
                editor.Focus();
            }
        }
    }
}
