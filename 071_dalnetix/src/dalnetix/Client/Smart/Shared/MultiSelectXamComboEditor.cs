/*
 * A combo editor whose items can be checked by dragging the mouse across their checkboxes with the
 * left button held. The constructor gives every item control that picks up its implicit style from
 * this editor's resources handlers that record the checkbox under the pointer on enter and clear
 * it on leave. The editor's preview mouse-move handler toggles that recorded checkbox while the
 * left button is down. It remembers the last toggled checkbox so repeated move events over one
 * checkbox flip it only once. SelectItems marks items selected by matching their data, or a
 * KeyValuePair's key, against a list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Editors;
using Infragistics.Windows;

namespace dalnetix.Client.Smart.Shared
{
    public class MultiSelectXamComboEditor : XamComboEditor
    {
        #region Private Members

        /// <summary>
        /// Checkbox named "SelectedCheckbox" inside the item under the pointer; null outside items
        /// or when the item has no such checkbox, since the `as` cast yields null.
        /// </summary>
        private CheckBox itemCheckBox;
        /// <summary>
        /// Checkbox last toggled in the current drag; cleared when the button is released or the
        /// pointer reaches a gap, so the next checkbox reached toggles again.
        /// </summary>
        private CheckBox previousItemCheckbox;

        #endregion

        #region CTOR

        public MultiSelectXamComboEditor() : base()
        {
            IsEditable = false;
            AllowMultipleSelection = true;
            CheckBoxVisibility = Visibility.Visible;
            PreviewMouseMove += ComboEditor_PreviewMouseMove;

            // Keyed by the item control type, so the style is implicit and its event setters
            // attach to item controls created later, not only ones existing now.
            Style itemControlStyle = new Style(typeof(ComboEditorItemControl));
            itemControlStyle.Setters.Add(new EventSetter(MouseEnterEvent, new MouseEventHandler(itemControl_MouseEnter)));
            itemControlStyle.Setters.Add(new EventSetter(MouseLeaveEvent, new MouseEventHandler(itemControl_MouseLeave)));
            Resources.Add(typeof(ComboEditorItemControl), itemControlStyle);
        }

        #endregion

        #region Event Handlers
        void itemControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // Find the CheckBox's name is "SelectedCheckbox" in the current item.
            itemCheckBox = Utilities.GetDescendantFromName(sender as DependencyObject, "SelectedCheckbox") as CheckBox;
        }

        void itemControl_MouseLeave(object sender, MouseEventArgs e)
        {
            itemCheckBox = null;    // reset the current CheckBox.
        }

        void ComboEditor_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Both equal, including both null, means this checkbox was already toggled in this
            // drag (or there is none), so further move events change nothing.
            if (itemCheckBox == previousItemCheckbox)
            {
                return;
            }

            // stop when mouse isn't down, or on moving off the checkbox
            if (e.LeftButton != MouseButtonState.Pressed || itemCheckBox == null)
            {
                // Forgetting the last toggle lets a return to that same checkbox flip it again.
                previousItemCheckbox = null;
                return;
            }

            // A null (indeterminate) state counts as unchecked, so it becomes checked.
            itemCheckBox.IsChecked = !(itemCheckBox.IsChecked ?? false);
            previousItemCheckbox = itemCheckBox;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only ever sets IsSelected to true, so items already selected stay selected. Matching
        /// uses Equals: an item whose data is KeyValuePair(5, "x") is selected when the list holds
        /// a boxed 5.
        /// </summary>
        public void SelectItems(List<object> selection)
        {
            foreach (ComboEditorItem item in Items)
            {
                if (!selection.Contains(item.Data))
                {
                    // Data that is neither in the list nor a KeyValuePair<object, string> leaves
                    // the item untouched.
                    if (!(item.Data is System.Collections.Generic.KeyValuePair<object, string>))
                    {
                        continue;
                    }

                    if (!selection.Contains(((System.Collections.Generic.KeyValuePair<object, string>)item.Data).Key))
                    {
                        continue;
                    }
                }

                item.IsSelected = true;
            }
        }
        #endregion
    }
}
