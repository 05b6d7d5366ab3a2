using System;
using System.Collections.Generic;
using System.Reactive;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using ReactiveUI;

namespace TelsaVio.Client.Win.App.Forms.Finance.ExpenseDiary;

/// <summary>
/// Period row for the diary header selector: exposes the period's display name
/// and keeps the period together with its diary status.
/// </summary>
public sealed record ExpenseDiaryPeriod(PeriodVO Period, DiaryVO.DiaryStatus Status)
{
    /// <summary>Gets the period label shown by the selector.</summary>
    public string Name => Period.DisplayName;
}

/// <summary>
/// Desktop header model: owns selector state, warning state and diary commands.
/// </summary>
public sealed class ExpenseDiaryHeader : ReactiveObject
{
    /// <summary>
    /// Users starts as an empty list so that CanChooseUser can read Count before any assignment.
    /// Setting Users to null makes CanChooseUser throw.
    /// </summary>
    private IReadOnlyList<UserVO> _users = [];
    private UserVO _selectedUser;
    private IReadOnlyList<ExpenseDiaryPeriod> _periods = [];
    private ExpenseDiaryPeriod _selectedPeriod;
    private bool _showAllPeriods;
    private string _currentPeriodText;
    private string _warning;
    private bool _canOpenDiary;
    private bool _canCloseDiary;

    /// <summary>
    /// Initializes the open and close commands over the given callbacks.
    /// </summary>
    public ExpenseDiaryHeader(
        Action openDiary,
        Action closeDiary)
    {
        // The commands have no can-execute condition. CanOpenDiary and CanCloseDiary are separate
        // flags that the view binds to.
        OpenDiaryCommand = ReactiveCommand.Create(openDiary);
        CloseDiaryCommand = ReactiveCommand.Create(closeDiary);
    }

    /// <summary>Gets the form caption.</summary>
    public string Caption { get; init; }

    /// <summary>Gets the toggle text.</summary>
    public string ShowAllPeriodsText { get; init; }

    /// <summary>Gets the open command text.</summary>
    public string OpenDiaryText { get; init; }

    /// <summary>Gets the close command text.</summary>
    public string CloseDiaryText { get; init; }

    /// <summary>Gets the users available in the user selector.</summary>
    public IReadOnlyList<UserVO> Users
    {
        get => _users;
        set
        {
            // RaiseAndSetIfChanged compares with the default equality. For a list that means
            // reference equality, so assigning the same list instance again raises nothing, even
            // if its contents changed.
            this.RaiseAndSetIfChanged(ref _users, value);
            // CanChooseUser has no backing field and depends on Users, so its change is raised by
            // hand here. Without it, a bound selector keeps its old enabled state.
            this.RaisePropertyChanged(nameof(CanChooseUser));
        }
    }

    /// <summary>Gets whether user selection is available.</summary>
    public bool CanChooseUser => Users.Count > 1;

    /// <summary>Gets or sets the active selected user.</summary>
    public UserVO SelectedUser
    {
        get => _selectedUser;
        set => this.RaiseAndSetIfChanged(ref _selectedUser, value);
    }

    /// <summary>Gets the period choices.</summary>
    public IReadOnlyList<ExpenseDiaryPeriod> Periods
    {
        get => _periods;
        set => this.RaiseAndSetIfChanged(ref _periods, value);
    }

    /// <summary>Gets or sets the selected period.</summary>
    public ExpenseDiaryPeriod SelectedPeriod
    {
        get => _selectedPeriod;
        // ExpenseDiaryPeriod is a record and compares by value. Assigning a new instance with an
        // equal period and status raises no change.
        set => this.RaiseAndSetIfChanged(ref _selectedPeriod, value);
    }

    /// <summary>Gets or sets whether all periods are shown.</summary>
    public bool ShowAllPeriods
    {
        get => _showAllPeriods;
        set => this.RaiseAndSetIfChanged(ref _showAllPeriods, value);
    }

    /// <summary>Gets or sets the current period summary text.</summary>
    public string CurrentPeriodText
    {
        get => _currentPeriodText;
        set => this.RaiseAndSetIfChanged(ref _currentPeriodText, value);
    }

    /// <summary>Gets or sets the warning text.</summary>
    public string Warning
    {
        get => _warning;
        set => this.RaiseAndSetIfChanged(ref _warning, value);
    }

    /// <summary>Gets or sets whether the open action is available.</summary>
    public bool CanOpenDiary
    {
        get => _canOpenDiary;
        set => this.RaiseAndSetIfChanged(ref _canOpenDiary, value);
    }

    /// <summary>Gets or sets whether the close action is available.</summary>
    public bool CanCloseDiary
    {
        get => _canCloseDiary;
        set => this.RaiseAndSetIfChanged(ref _canCloseDiary, value);
    }

    /// <summary>Gets the open command.</summary>
    public ReactiveCommand<Unit, Unit> OpenDiaryCommand { get; }

    /// <summary>Gets the close command.</summary>
    public ReactiveCommand<Unit, Unit> CloseDiaryCommand { get; }
}
