/*
 * Code-behind for a tree control of co-field nodes. Its static key handler, shared with the other
 * co-field trees, turns keypad plus, keypad minus and the main minus key into characters inserted
 * at the caret of the focused text box. It also stops double-clicks before the tree handles them.
 */
using System.Diagnostics.CodeAnalysis;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Consulting.Presentation;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dalnetix.Consulting.Views
{
    [SuppressMessage("ReSharper", "RedundantTypeArgumentsOfMethod")]
    public partial class CofieldsNumbersOnlyControl
    {
        public CofieldsNumbersOnlyControl()
        {
            InitializeComponent();
        }


        private void TreeView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            HandleTreeExpanders(e);
        }

        public static void HandleTreeExpanders(KeyEventArgs e)
        {
            string operatorToInsert;
            // Only Shift on its own counts here, so Shift combined with Ctrl or Alt gives the
            // plain minus character.
            var isShiftPressed = e.KeyboardDevice.Modifiers == ModifierKeys.Shift;

            switch (e.Key)
            {
                case Key.Subtract:
                    operatorToInsert = isShiftPressed ? "_" : "-";
                    break;
                case Key.Add:
                    operatorToInsert = "+";
                    break;
                case Key.OemMinus:
                    operatorToInsert = isShiftPressed ? "_" : "-";
                    break;
                default:
                    return;
            }

            // The key is marked handled even when no text box has focus, so the tree never acts on
            // these keys.
            e.Handled = true;

            var textInput = Keyboard.FocusedElement as TextBox;
            if (textInput != null)
            {
                // Setting Text moves the caret, so the old index is kept and the caret is put back
                // just past the insert: "12" with the caret at 1 and Subtract gives "1-2" with the
                // caret at 2.
                var caretIndex = textInput.CaretIndex;
                textInput.Text = textInput.Text.Insert(textInput.CaretIndex, operatorToInsert);
                textInput.CaretIndex = caretIndex + 1;
            }
        }


        private IEnumerable<Node<CoField>> CoFields
        {
            get { return DataContext as IEnumerable<Node<CoField>>; }
        }


        private Node<CoField> FindNext(Node<CoField> item)
        {
            return item.Children.Any() ? item.Children.First() : null;
        }


        private void TreeView_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
