using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Shared;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars
{
    /// <summary>
    /// State shift buttons of a <see cref="SectionType"/> as a <see cref="WpfToolbarHost"/> group.
    /// The <see cref="StateShiftRequested"/> event fires when a button is clicked, so that the caller
    /// is able to execute the state shift.
    /// </summary>
    public class WpfStateMachineToolbar
    {
        public const string Key = "tbData_FSM";
        private readonly WpfToolbarHost _host;
        private readonly SectionType _section;
        /// <summary>
        /// Remembered so that buttons rebuilt by RefreshAsync keep the state last set by Enable.
        /// </summary>
        private bool _enabled = true;
        public WpfStateMachineToolbar(SectionType section, WpfToolbarHost host, int band, int bandIndex)
        {
            _section = section;
            _host = host;
            Group = host.AddGroup(Key, SharedStringsHelper.Text(Key, "State shifts"), band, bandIndex);
            Group.ItemClick += delegate (object _, ToolbarItemEventArgs e)
            {
                // The cast assumes every button in this group carries a StateShiftVO in Tag, which
                // RefreshAsync always sets.
                StateShiftRequested?.Invoke(this, new StateShiftRequestedEventArgs { Shift = (StateShiftVO)e.Item.Tag });
            };
        }
        /// <summary>
        /// Places the group on the first band, after the groups the host already has.
        /// </summary>
        public WpfStateMachineToolbar(SectionType section, WpfToolbarHost host)
            : this(section, host, 0, host.Groups.Count)
        {
        }
        public ToolbarGroup Group { get; }
        /// <summary>
        /// Raised when the user clicks a state shift button, carrying the clicked <see cref="StateShiftVO"/>.
        /// </summary>
        public event EventHandler<StateShiftRequestedEventArgs> StateShiftRequested;
        /// <summary>
        /// Switches all state shift buttons on or off.
        /// </summary>
        public void Enable(bool value)
        {
            _enabled = value;
            foreach (var button in Group.Items) button.IsEnabled = value;
        }
        /// <summary>
        /// Recreates the state shift buttons for the given state, owner, referenced user and form.
        /// </summary>
        public Task RefreshAsync(TypeVO state = null, UserVO owner = null, UserVO referenced = null, string form = null,
            IPreconditionHandler preconditionHandler = null)
        {
            return AsyncHelper.RunAsync(
                () => StateMachineToolbar.LoadShifts(_section, state, owner, referenced, preconditionHandler),
                shifts =>
                {
                    // Old buttons are dropped before rebuilding, so a refresh never leaves stale
                    // shifts from a previous state behind.
                    Group.Items.Clear();
                    // Ordering also receives the keys of all host groups, and each entry pairs a
                    // shift with its visibility flag.
                    foreach (var entry in StateMachineToolbar.OrderShifts(shifts, form, _host.Groups.Select(g => g.Key)))
                    {
                        var shift = entry.Item1;
                        var button = Group.AddButton("tbData_FSM_" + shift.Key, StateMachineToolbar.Caption(shift), shift.IconName, ToolbarDisplay.ImageAndText);
                        // For user activity shifts that set a type, the activity's large icon
                        // replaces the shift icon when one exists.
                        if (_section == SectionType.USER_ACTIVITY && shift.ShiftActionKey.Contains("SET_TYPE:"))
                        {
                            var image = StateMachineToolbar.ActivityType(shift)?.ActivityDetail?.LargeIcon;
                            if (image != null) button.Image = WpfStyleHelper.ToImageSource(image);
                        }
                        button.Tag = shift;
                        button.IsVisible = entry.Item2;
                        // New buttons take the stored flag, so a refresh during a disabled phase
                        // does not re-enable them.
                        button.IsEnabled = _enabled;
                    }
                });
        }
    }
}
