/*
 * holds a user selection for filtering, bound through ReactiveUI: the chosen users, the org units
 * they came from, flags for showing inactive entries, and an optional show-column toggle.
 * ChooseCommand opens a user selector seeded with the current state and, when it returns a result,
 * replaces the users and adds the allowed members of the chosen org units. ClearCommand empties
 * everything. Each change to the users raises notifications for the derived Summary, Names,
 * IsDefault and IsEmpty
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.UserSelector;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;

namespace dalnetix.Client.Smart.Shared;

public sealed class UserFilter : ReactiveObject
{
    private readonly IWin32Window _owner;
    private bool _showColumn;

    /// <summary>
    /// passed to the selector; the default sets no practical limit
    /// </summary>
    public int MaxSelected { get; init; } = int.MaxValue;

    public UserFilter(string label, IWin32Window owner, List<UserVO>? allowedUsers, string? showColumnText = null)
    {
        Label = label;
        _owner = owner;
        AllowedUsers = allowedUsers;
        ShowColumnText = showColumnText;
        ChooseCommand = ReactiveCommand.Create(() => AfterClick.Run(Choose));
        ClearCommand = ReactiveCommand.Create(Reset);
    }

    /// <summary>
    /// users holding the role get the data owner users for it; everyone else gets an empty list,
    /// which as AllowedUsers lets SetOrgUnits add no one
    /// </summary>
    public static List<UserVO> AllowedFor(SectionType section) =>
        AppSession.Instance.IsUserInRole(section, ActionType.PothsiGlobikouFilm)
            ? DataOwnersBO.ListDataOwnerUsersForRole(AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.WinClient, section, ActionType.PothsiGlobikouFilm, ApplicationInstanceType.Undefined), AppSession.Instance.DataOwnerUser.Values)
            : new List<UserVO>();

    private List<UserVO> _users = new();

    public string Label { get; }
    public List<UserVO>? AllowedUsers { get; }
    public IReadOnlyList<UserVO> Users => _users;
    public List<OrgUnitVO> OrgUnits { get; private set; } = new();
    public bool ShowInactiveUsers { get; set; }
    public bool ShowInactiveOrgUnits { get; set; }

    public string? ShowColumnText { get; }
    public bool HasShowColumn => ShowColumnText != null;

    public bool ShowColumn
    {
        get => _showColumn;
        set
        {
            this.RaiseAndSetIfChanged(ref _showColumn, value);
            // IsDefault depends on ShowColumn, so it is raised as well, even when the value did
            // not change
            this.RaisePropertyChanged(nameof(IsDefault));
        }
    }

    /// <summary>
    /// users A, B, C and D give "A, B +2"; one or two users are listed in full; no users gives null
    /// </summary>
    public string? Summary => _users.Count == 0 ? null :
        _users.Count <= 2 ? string.Join(", ", _users.Select(u => u.UserName)) :
        string.Join(", ", _users.Take(2).Select(u => u.UserName)) + " +" + (_users.Count - 2);

    public string Names => string.Join("; ", _users.Select(u => u.UserName));

    public bool IsDefault => _users.Count == 0 && !ShowColumn;
    public bool IsEmpty => _users.Count == 0;

    public ReactiveCommand<Unit, Unit> ChooseCommand { get; }
    public ReactiveCommand<Unit, Unit> ClearCommand { get; }

    public void SetUsers(IEnumerable<UserVO>? users)
    {
        // null entries are dropped and a null sequence becomes an empty list; ToList copies, so
        // later changes to the source do not reach the selection
        _users = users?.Where(u => u != null).ToList() ?? new List<UserVO>();
        RaiseUsers();
    }

    public void SetOrgUnits(List<OrgUnitVO>? orgUnits)
    {
        OrgUnits = orgUnits ?? new List<OrgUnitVO>();
        // members of each unit are appended to the current users rather than replacing them; a
        // member is added only when AllowedUsers is null or holds its Id, and only when no user
        // with that Id is already present
        foreach (var unit in OrgUnits)
            _users.AddRange(UserBO.listForBU(unit)
                .Where(u => (AllowedUsers == null || AllowedUsers.Any(a => a.Id == u.Id)) && !_users.Exists(r => r.Id == u.Id)));
        RaiseUsers();
    }

    public void Reset()
    {
        _users.Clear();
        OrgUnits.Clear();
        // going through the setter makes ShowColumn raise IsDefault as well
        ShowColumn = false;
        RaiseUsers();
    }

    private void Choose()
    {
        var result = UserSelectorDialog.Show(_owner, new UserSelectorOptions
        {
            MaxSelected = MaxSelected,
            AllowedUsers = AllowedUsers,
            SelectedUsers = _users,
            ShowInactiveUsers = ShowInactiveUsers,
            ShowInactiveOrgUnits = ShowInactiveOrgUnits
        });
        // a null result leaves the selection and both flags unchanged
        if (result == null)
            return;
        // the chosen users replace the selection first; SetOrgUnits then appends the org unit
        // members and raises the notifications
        _users = result.Users ?? new List<UserVO>();
        ShowInactiveUsers = result.ShowInactiveUsers;
        ShowInactiveOrgUnits = result.ShowInactiveOrgUnits;
        SetOrgUnits(result.OrgUnits);
    }

    private void RaiseUsers()
    {
        this.RaisePropertyChanged(nameof(Users));
        this.RaisePropertyChanged(nameof(Summary));
        this.RaisePropertyChanged(nameof(Names));
        this.RaisePropertyChanged(nameof(IsDefault));
        this.RaisePropertyChanged(nameof(IsEmpty));
    }
}
