/*
 * A toolbar whose buttons are rebuilt whenever Shifts is given a new value. Each shift becomes a
 * button labelled with its name and an image looked up by its icon name, with the shift kept in
 * Tag. A click raises StateShiftRequested carrying that shift, leaving the transition itself to
 * the subscriber.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using welvolor.dalnetix.Core.Values.StateMachine;
using dalnetix.Client.Win.SharedResources;

namespace dalnetix.Client.Smart.Shared
{
    public partial class StateMachineToolbar : ToolBar
    {
        /// <summary>
        /// The callback runs only when a different value is assigned, so adding to the same
        /// collection does not rebuild the buttons.
        /// </summary>
        public static readonly DependencyProperty ShiftsProperty =
            DependencyProperty.Register("Shifts", typeof(IEnumerable<StateShiftVO>), typeof(StateMachineToolbar),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, ShiftsChangedCallback));

        public StateMachineToolbar()
        {
            InitializeComponent();
        }

        public IEnumerable<StateShiftVO> Shifts
        {
            get { return (IEnumerable<StateShiftVO>)GetValue(ShiftsProperty); }
            set { SetValue(ShiftsProperty, value); }
        }

        private static void ShiftsChangedCallback(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            StateMachineToolbar stateMachineToolbar = (StateMachineToolbar)source;
            // Old buttons go first, so a null value leaves an empty toolbar.
            stateMachineToolbar.Items.Clear();
            IEnumerable<StateShiftVO> shifts = (IEnumerable<StateShiftVO>)e.NewValue;

            if (shifts == null)
            {
                return;
            }

            foreach (StateShiftVO shift in shifts)
            {
                Button btn = stateMachineToolbar.AddButton(shift.Name, ImageListFRM.Instance.ilstGetImageFromName(shift.IconName));
                // Tag carries the shift to btn_Click, which reads it back from the sender.
                btn.Tag = shift;
                btn.Click += stateMachineToolbar.btn_Click;
            }
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // Clicks are ignored while no one subscribes.
            if (StateShiftRequested == null) return;
            StateShiftVO requestedStateShift = (StateShiftVO)((Button)sender).Tag;
            StateShiftRequested(this, new StateShiftRequestedEventArgs { RequestedState = requestedStateShift });
        }

        public event EventHandler<StateShiftRequestedEventArgs> StateShiftRequested;

    }
    
    public class StateShiftRequestedEventArgs : EventArgs
    {
        public StateShiftVO RequestedState { get; set; }
    }
}
