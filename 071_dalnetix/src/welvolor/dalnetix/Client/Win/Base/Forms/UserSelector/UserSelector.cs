/*
 * Opens a modal user picker and returns what the user chose. Show copies the options into a
 * UserTreeSelectorViewModel, seeds it with the preselected users, starts its loading and hands it
 * to a UserSelectorWindow. If the dialog is confirmed, the view model's selected users, org units
 * and inactive toggles are packed into a UserSelectorResult. Otherwise the caller gets null.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Themes;
using TelsaVio.Core.Values;
using dalnetix.Client.Win.SharedStrings.Resources;

namespace welvolor.dalnetix.Client.Win.Base.Forms.UserSelector
{
  public sealed class UserSelectorOptions
  {
    /// <summary>
    /// Defaults allow multiple selection with at least one user and no upper bound.
    /// </summary>
    public UserSelectionMode SelectionMode { get; init; } = UserSelectionMode.Multiple;
    public int MinSelected { get; init; } = 1;
    public int MaxSelected { get; init; } = int.MaxValue;

    public IReadOnlyCollection<UserVO>? AllowedUsers { get; init; }
    public bool AllowAllUsers { get; init; }

    /// <summary>
    /// Passed to SetSelection unchanged, so it may be null.
    /// </summary>
    public IEnumerable<UserVO>? SelectedUsers { get; init; }
    public bool ShowInactiveUsers { get; init; }
    public bool ShowInactiveOrgUnits { get; init; }
    public bool CanToggleInactiveUsers { get; init; } = true;
    public bool CanToggleInactiveOrgUnits { get; init; } = true;
    public string? Title { get; init; }
  }

  public sealed record UserSelectorResult(
    List<UserVO> Users,
    List<OrgUnitVO> OrgUnits,
    bool ShowInactiveUsers,
    bool ShowInactiveOrgUnits);

  public static class UserSelectorDialog
  {
    public static UserSelectorResult? Show(IWin32Window? owner, UserSelectorOptions options)
    {
      var vm = new UserTreeSelectorViewModel
      {
        SelectionMode = options.SelectionMode,
        MinSelected = options.MinSelected,
        MaxSelected = options.MaxSelected,
        AllowedUsers = options.AllowedUsers,
        AllowAllUsers = options.AllowAllUsers,
        ShowInactiveUsers = options.ShowInactiveUsers,
        ShowInactiveOrgUnits = options.ShowInactiveOrgUnits,
        CanToggleInactiveUsers = options.CanToggleInactiveUsers,
        CanToggleInactiveOrgUnits = options.CanToggleInactiveOrgUnits
      };
      // The preselection is applied before LoadAsync is started and before the window is built.
      vm.SetSelection(options.SelectedUsers);
      vm.LoadAsync();

      // Only Multiple mode gets the plural subtitle; every other mode uses the plain one.
      var subtitle = options.SelectionMode == UserSelectionMode.Multiple
        ? Strings.UserSelector_SubtitleMultiple
        : Strings.UserSelector_Subtitle;
      var window = new UserSelectorWindow(vm, options.Title ?? Strings.UserSelector_Title, subtitle);
      window.SetOwner(WindowOwner.TopLevelHandle(owner));
      // ShowDialog returns a nullable bool here; only true produces a result, while false or null
      // yields null.
      return window.ShowDialog() == true
        ? new UserSelectorResult(vm.SelectedUsers, vm.SelectedOrgUnits, vm.ShowInactiveUsers, vm.ShowInactiveOrgUnits)
        : null;
    }
  }
}
