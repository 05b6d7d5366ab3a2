/*
 * Provides a toolbar of buttons, one per state shift offered by the state machine for a section.
 * RefreshAsync loads the shifts through AsyncHelper, then clears the old buttons, orders them by
 * the user's saved layout and inserts new ones. Each button keeps its shift in its Tag, so a click
 * raises StateShiftRequested carrying that shift. The enabled flag is stored so that buttons
 * created by later refreshes take the current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Client.Win.App.Controls.Base;
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.StateMachine;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Shared;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
	public class StateShiftRequestedEventArgs : EventArgs
	{
		public StateShiftVO Shift { get; set; }
	}

	public class StateMachineToolbar : ToolbarBase
	{
		internal const string ToolbarName = "tbData_FSM";
		private readonly SectionType _section;
		/// <summary>
		/// Kept so that buttons inserted after Enable was called still match the toolbar's state.
		/// </summary>
		private bool _enabled = true;

		public StateMachineToolbar(SectionType section, UltraToolbarsManager manager, IQuickCustomizerControlReference FormReference = null) : base(ToolbarName, manager, null, FormReference)
		{
			_section = section;
			Key = ToolbarName;
			Settings.ToolDisplayStyle = ToolDisplayStyle.TextOnlyAlways;
			// The toolbar registers itself with the manager, so no caller has to add it.
			manager.Toolbars.Add(this);
		}

		public event EventHandler<StateShiftRequestedEventArgs> StateShiftRequested;

		private void InsertButton(StateShiftVO shift, bool visible)
		{
			// The key prefix tbData_FSM_ is what ToolbarManager_ToolClick checks to recognise its
			// own buttons.
			var button = new ButtonTool($"tbData_FSM_{shift.Key}")
			{
				SharedProps =
				{
					Caption = Caption(shift)
				}
			};

			// Activity shifts that set a type use that activity type's icons instead of a named
			// icon; if no type or detail is found, the button gets no image.
			if (_section == SectionType.Activity && shift.ShiftActionKey.Contains("SET_TYPE:"))
			{
				var activityType = ActivityType(shift);
				if (activityType?.ActivityDetail != null)
				{
					button.SharedProps.AppearancesSmall.Appearance.Image = activityType.ActivityDetail.SmallIcon;
					button.SharedProps.AppearancesLarge.Appearance.Image = activityType.ActivityDetail.LargeIcon;
				}
			}
			else
			{
				button.SharedProps.AppearancesSmall.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName(shift.IconName);
				button.SharedProps.AppearancesLarge.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName(shift.IconName);
			}

			button.SharedProps.Tag = shift;
			button.SharedProps.Enabled = _enabled;

			// The tool must be in the manager's collection before it is added to this toolbar, and
			// visibility is then set on the toolbar's own instance looked up by key.
			ToolbarsManager.Tools.Add(button);
			Tools.Add(button);
			Tools[button.Key].CustomizedVisible = visible ? DefaultableBoolean.True : DefaultableBoolean.False;
		}

		public void Enable(bool value)
		{
			_enabled = value;

			foreach (var tool in Tools)
			{
				tool.SharedProps.Enabled = value;
			}
		}

		public System.Threading.Tasks.Task RefreshAsync(TypeVO state = null, UserVO owner = null, UserVO referenced = null, string form = null, IPreconditionHandler preconditionHandler = null) => AsyncHelper.RunAsync(
				() => LoadShifts(_section, state, owner, referenced, preconditionHandler),
				shifts =>
				{
					// Old buttons are taken out of the manager's shared tool collection before
					// InsertButton adds new ones, which may reuse the same keys.
					while (Tools.Count > 0)
					{
						ToolbarsManager.Tools.Remove(Tools[Tools[0].Key]);
					}

					Tools.Clear();
					foreach ((StateShiftVO shift, bool visible) in OrderShifts(shifts, form, ToolbarsManager.Toolbars.Cast<UltraToolbar>().Select(t => t.Key)))
					{
						InsertButton(shift, visible);
					}
				});

		/// <summary>
		/// Without a state, only the section is passed, and no owner, referenced user or
		/// precondition handler is used.
		/// </summary>
		internal static List<StateShiftVO> LoadShifts(SectionType section, TypeVO state, UserVO owner, UserVO referenced, IPreconditionHandler preconditionHandler) => state != null
			? AppSession.Instance.StateMachine.GetShiftsForSectionAndState(section, state, owner, AppSession.Instance.DataOwnerUser.Values, referenced, preconditionHandler)
			: AppSession.Instance.StateMachine.GetShiftsForSectionAndState(section, null);

		/// <summary>
		/// Saved settings are read for every toolbar key, so a value stored under a later toolbar
		/// overwrites an earlier one for the same shift. If no index was saved at all, the loaded
		/// order is kept. Otherwise shifts without a saved index sort as 0; for example, with A=2,
		/// C=1 and B unsaved, the result is B, C, A, and OrderBy keeps ties in their input order. A
		/// button is visible unless a saved Visible value exists and is not 1.
		/// </summary>
		internal static List<(StateShiftVO shift, bool visible)> OrderShifts(List<StateShiftVO> shifts, string form, IEnumerable<string> toolbarKeys)
		{
			var toolIndices = new Dictionary<string, int>();
			var toolVisibles = new Dictionary<string, bool>();

			if (form != null)
			{
				var usrSetting = AppSession.Instance.WinClientUserSetting;
				foreach (string toolbarKey in toolbarKeys)
				{
					foreach (var shift in shifts)
					{
						if (int.TryParse(usrSetting.GetWinClientUserSetting($"Forms\\{form}\\{toolbarKey}\\{ToolbarName}_{shift.Key}.Index"), out int toolIndex))
						{
							toolIndices[shift.Key] = toolIndex;
						}

						if (int.TryParse(usrSetting.GetWinClientUserSetting($"Forms\\{form}\\{toolbarKey}\\{ToolbarName}_{shift.Key}.Visible"), out int visible))
						{
							toolVisibles[shift.Key] = visible == 1;
						}
					}
				}
			}

			return shifts
				.OrderBy(s => toolIndices.Count == 0 ? shifts.IndexOf(s) : toolIndices.TryGetValue(s.Key, out int index) ? index : 0)
				.Select(s => (s, !toolVisibles.TryGetValue(s.Key, out bool v) || v))
				.ToList();
		}

		/// <summary>
		/// The caption is looked up under tbData_FSM_&lt;key&gt;. The second argument to that
		/// lookup is the text found under the bare shift key, which is itself looked up with the
		/// shift's Name as its second argument.
		/// </summary>
		internal static string Caption(StateShiftVO shift) => SharedStringsHelper.Text($"{ToolbarName}_{shift.Key}", SharedStringsHelper.Text(shift.Key, shift.Name));

		internal static ActivityTypeVO ActivityType(StateShiftVO shift)
		{
			// ShiftActionKey is split on '|', and the first part containing SET_TYPE: is used.
			// With that prefix removed, the rest is the activity type key, so a part such as
			// SET_TYPE:T1 gives T1.
			var typeProperty = shift.ShiftActionKey.Split('|').FirstOrDefault(p => p.Contains("SET_TYPE:"));

			return typeProperty != null
				? ActivityTypeSL.Instance.GetItemByKey(typeProperty.Replace("SET_TYPE:", ""))
				: null;
		}

		/// <summary>
		/// Value changes have no meaning for these plain buttons.
		/// </summary>
		protected override void ToolbarManager_ToolValueChanged(object sender, ToolEventArgs e) { }

		protected override void ToolbarManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			// The manager is shared by several toolbars, so clicks on tools from other toolbars
			// are ignored here.
			if (!e.Tool.Key.StartsWith((ToolbarName + "_")))
				return;

			StateShiftRequested?.Invoke(sender, new() { Shift = (StateShiftVO)e.Tool.SharedProps.Tag });
		}

		public override void ParentForm_Shown(object sender, EventArgs e) { }
	}
}
