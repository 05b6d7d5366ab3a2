/*
 * Backs a user picker that shows users under organisational units as a tree and supports single or
 * multiple selection. LoadAsync builds the tree on a background thread, and SetTree indexes every
 * user node by user id, because one user can appear under several units. A selection passed to
 * SetSelection before or during a load is held as pending ids and applied once the newest load
 * ends. Search text filters one node per user into Suggestions. TryConfirm checks the selection
 * count against MinSelected and MaxSelected. A version counter makes sure that only the latest
 * LoadAsync call writes results, errors or the loading flag.
 */
using System.Reactive;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.SharedStrings.Resources;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using ReactiveUI;
using Serilog;

namespace welvolor.dalnetix.Client.Win.Base.Forms.UserSelector;

public class UserTreeSelectorViewModel : ReactiveObject
{
    /// <summary>
    /// Upper bound on the suggestion list, applied after sorting by name.
    /// </summary>
    private const int MaxSuggestions = 50;

    public UserSelectionMode SelectionMode { get; init; } = UserSelectionMode.Multiple;

    public bool IsMultiple => SelectionMode == UserSelectionMode.Multiple;

    /// <summary>
    /// Defaults to no upper limit. TryConfirm compares it with the number of selected users.
    /// </summary>
    public int MaxSelected { get; set; } = int.MaxValue;

    public int MinSelected { get; set; }

    /// <summary>
    /// Ids of these users form the filter's allow-list. When this is null and AllowAllUsers is
    /// false, LoadAsync produces an empty tree.
    /// </summary>
    public IReadOnlyCollection<UserVO>? AllowedUsers { get; set; }

    public bool AllowAllUsers { get; set; }

    public bool CanToggleInactiveUsers { get; set; } = true;
    public bool CanToggleInactiveOrgUnits { get; set; } = true;

    private bool _showInactiveUsers;
    private bool _showInactiveOrgUnits;

    public bool ShowInactiveUsers
    {
        get => _showInactiveUsers;
        set
        {
            // Returning early when the value is unchanged avoids a needless reload.
            if (_showInactiveUsers == value)
            {
                return;
            }

            this.RaiseAndSetIfChanged(ref _showInactiveUsers, value);

            // A reload starts only after a tree exists. Before the first load the flag only feeds
            // the next filter. The call is not awaited, and LoadAsync handles its own exceptions.
            if (Roots != null)
            {
                _ = LoadAsync();
            }
        }
    }

    public bool ShowInactiveOrgUnits
    {
        get => _showInactiveOrgUnits;
        set
        {
            if (_showInactiveOrgUnits == value)
            {
                return;
            }

            this.RaiseAndSetIfChanged(ref _showInactiveOrgUnits, value);

            if (Roots != null)
            {
                _ = LoadAsync();
            }
        }
    }

    private IReadOnlyList<UserTreeNode>? _roots;
    private bool _isLoading;
    private string? _loadError;
    private UserTreeNode? _selectedNode;
    /// <summary>
    /// Null means there is nothing to apply. An empty set clears the selection when applied.
    /// </summary>
    private HashSet<Guid>? _pendingSelection;
    private string? _validationError;
    /// <summary>
    /// Set while UserNode_PropertyChanged copies a check state, so the copies it makes do not
    /// re-enter the handler.
    /// </summary>
    private bool _syncingUser;
    /// <summary>
    /// Incremented by each LoadAsync. A load whose captured number no longer matches is stale.
    /// </summary>
    private int _loadVersion;

    public IReadOnlyList<UserTreeNode>? Roots
    {
        get => _roots;
        private set => this.RaiseAndSetIfChanged(ref _roots, value);
    }

    public bool IsLoading
    {
        get => _isLoading;
        private set => this.RaiseAndSetIfChanged(ref _isLoading, value);
    }

    public string? LoadError
    {
        get => _loadError;
        private set
        {
            if (_loadError == value)
            {
                return;
            }

            this.RaiseAndSetIfChanged(ref _loadError, value);
            // ErrorMessage is derived from this value, so it needs its own change notice.
            this.RaisePropertyChanged(nameof(ErrorMessage));
        }
    }

    /// <summary>
    /// The inline message shown beneath the dialog: the current validation problem if any, otherwise the
    /// tree-load failure.
    /// </summary>
    public string? ErrorMessage => ValidationError ?? LoadError;

    public UserTreeNode? SelectedNode
    {
        get => _selectedNode;
        set
        {
            // Only user nodes can be selected. Passing an organisational unit or null clears the
            // selection and unmarks the old node.
            var leaf = value is { IsUser: true } ? value : null;

            if (ReferenceEquals(_selectedNode, leaf))
            {
                return;
            }

            if (_selectedNode != null)
            {
                _selectedNode.IsSelected = false;
            }

            _selectedNode = leaf;

            if (leaf != null)
            {
                leaf.IsSelected = true;
            }

            // Any change of selection clears a previous validation message.
            ValidationError = null;
            this.RaisePropertyChanged();
        }
    }

    public string? ValidationError
    {
        get => _validationError;
        private set
        {
            if (_validationError == value)
            {
                return;
            }

            this.RaiseAndSetIfChanged(ref _validationError, value);
            this.RaisePropertyChanged(nameof(ErrorMessage));
        }
    }

    public event EventHandler<UserTreeNode>? RevealRequested;
    public event EventHandler? ConfirmRequested;

    private string _searchText = "";
    private IReadOnlyList<UserTreeNode> _suggestions = [];
    /// <summary>
    /// Maps a user id to every node for that user. Element 0 stands for the user in suggestions,
    /// checks and SelectedUsers.
    /// </summary>
    private Dictionary<Guid, List<UserTreeNode>> _userNodes = [];
    private bool _isSuggestionsOpen;

    public string SearchText
    {
        get => _searchText;
        set
        {
            // Null is normalised to empty so that Trim in UpdateSuggestions cannot fail.
            value ??= "";

            if (_searchText == value)
            {
                return;
            }

            this.RaiseAndSetIfChanged(ref _searchText, value);
            UpdateSuggestions();
        }
    }

    public IReadOnlyList<UserTreeNode> Suggestions
    {
        get => _suggestions;
        private set
        {
            this.RaiseAndSetIfChanged(ref _suggestions, value);
            this.RaisePropertyChanged(nameof(HasNoSuggestions));
        }
    }

    public bool HasNoSuggestions => Suggestions.Count == 0;

    public bool IsSuggestionsOpen
    {
        get => _isSuggestionsOpen;
        set => this.RaiseAndSetIfChanged(ref _isSuggestionsOpen, value);
    }

    public ReactiveCommand<UserTreeNode, Unit> PickSuggestionCommand { get; }
    public ReactiveCommand<UserTreeNode, Unit> ActivateCommand { get; }
    
    public UserTreeSelectorViewModel()
    {
        PickSuggestionCommand = ReactiveCommand.Create<UserTreeNode>(PickSuggestion);
        ActivateCommand = ReactiveCommand.Create<UserTreeNode>(Activate);
    }

    private void UpdateSuggestions()
    {
        var text = SearchText.Trim();

        // Blank or whitespace-only text empties and closes the list.
        if (text.Length == 0)
        {
            Suggestions = [];
            IsSuggestionsOpen = false;
            return;
        }

        // Taking one node per user keeps a user listed under two units from appearing twice. The
        // name, login name or detail must contain the text, ignoring case.
        Suggestions = _userNodes.Values.Select(nodes => nodes[0])
            .Where(n => ContainsIgnoreCase(n.Name, text)
                        || ContainsIgnoreCase(n.LoginName, text)
                        || ContainsIgnoreCase(n.Detail, text))
            .OrderBy(n => n.Name, StringComparer.CurrentCultureIgnoreCase)
            .Take(MaxSuggestions)
            .ToList();
        IsSuggestionsOpen = true;
    }

    private void PickSuggestion(UserTreeNode? node)
    {
        if (node == null)
        {
            return;
        }

        IsSuggestionsOpen = false;

        // In multiple mode picking also checks the user. In single mode Reveal alone makes it the
        // selection.
        if (IsMultiple)
        {
            node.IsChecked = true;
        }

        Reveal(node);
    }

    private void Activate(UserTreeNode? node)
    {
        // Ignored in multiple mode and for organisational unit nodes. Otherwise the user is
        // selected and ConfirmRequested is raised.
        if (node is not { IsUser: true } || IsMultiple)
        {
            return;
        }

        SelectedNode = node;
        ConfirmRequested?.Invoke(this, EventArgs.Empty);
    }

    private void Reveal(UserTreeNode node)
    {
        // The parents are expanded before RevealRequested is raised, so the node is visible when
        // listeners handle it.
        node.ExpandParents();
        SelectedNode = node;
        RevealRequested?.Invoke(this, node);
    }

    /// <summary>
    /// Replaces the selection by id. The selection is applied once the tree is loaded, or straight away if
    /// it already is.
    /// </summary>
    public void SetSelection(IEnumerable<UserVO>? users)
    {
        // Null input becomes an empty set, which clears the selection. Null users are skipped.
        _pendingSelection = users?.Where(u => u != null).Select(u => u.Id).ToHashSet() ?? [];

        // During a load the pending ids are kept, and LoadAsync applies them when it finishes.
        if (Roots != null && !IsLoading)
        {
            ApplyPendingSelection();
        }
    }

    /// <summary>The selected users.</summary>
    public List<UserVO> SelectedUsers => IsMultiple
        ? _userNodes.Values.Where(nodes => nodes[0].IsChecked == true).Select(nodes => nodes[0].User).ToList<UserVO>()
        : SelectedNode is { } node
            ? [node.User]
            : [];

    /// <summary>
    /// The checked organisational units.
    /// </summary>
    public List<OrgUnitVO> SelectedOrgUnits => IsMultiple && Roots != null
        ? Roots.SelectMany(r => r.DescendantsAndSelf())
            .Where(n => n.IsOrgUnit && n.IsChecked == true)
            .Select(n => n.OrgUnit!)
            .DistinctBy(o => o.Id)
            .ToList<OrgUnitVO>()
        : [];

    /// <summary>
    /// Checks the selection, exposing the problem through <see cref="ValidationError"/>.
    /// </summary>
    public bool TryConfirm()
    {
        // Returns false without setting a message while a load is running.
        if (IsLoading)
        {
            return false;
        }

        var count = SelectedUsers.Count;

        // Only single mode requires a selection. For example, with MaxSelected 3 and four checked
        // users, the message is formatted with 3.
        if (!IsMultiple && count == 0)
        {
            ValidationError = Strings.UserSelector_SelectUser;
        }
        else if (count > MaxSelected)
        {
            ValidationError = string.Format(Strings.UserSelector_TooMany, MaxSelected);
        }
        else if (count < MinSelected)
        {
            ValidationError = string.Format(Strings.UserSelector_TooFew, MinSelected);
        }
        else
        {
            ValidationError = null;
        }

        return ValidationError == null;
    }

    /// <summary>
    /// LoadAsync uses these ids to keep the current selection across a reload.
    /// </summary>
    private HashSet<Guid> CurrentSelectionIds() => SelectedUsers.Select(u => u.Id).ToHashSet();

    private void ApplyPendingSelection()
    {
        var pending = _pendingSelection;
        // The pending ids are consumed once, so later loads do not apply them again.
        _pendingSelection = null;

        if (pending == null)
        {
            return;
        }

        if (IsMultiple)
        {
            // Applied per user - the same user may sit under several organisational units, in which case both
            // occurrences are checked
            foreach (var (id, nodes) in _userNodes)
            {
                var isChecked = pending.Contains(id);

                // Only the first node is compared and set. UserNode_PropertyChanged copies the new
                // state to the user's other nodes.
                if (nodes[0].IsChecked != isChecked)
                {
                    nodes[0].IsChecked = isChecked;

                    // Reveal the checked users, so that the selected users may be seen
                    if (isChecked)
                    {
                        nodes.ForEach(n =>
                        {
                            n.ExpandParents();
                        });
                    }
                }
            }

            return;
        }

        // Ids that are not in the tree are skipped, and the first matching node that is enumerated
        // is selected. If none matches, the selection is cleared.
        var node = pending.Select(id => _userNodes.GetValueOrDefault(id)?[0]).FirstOrDefault(n => n != null);

        if (node != null)
        {
            Reveal(node);
        }
        else
        {
            SelectedNode = null;
        }
    }

    ///<summary> Keeps a user's duplicate nodes aligned when one of them is checked.</summary>
    private void UserNode_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Reacts only to IsChecked changes, and not to the ones this handler makes itself.
        if (e.PropertyName != nameof(UserTreeNode.IsChecked) || _syncingUser)
        {
            return;
        }

        var node = (UserTreeNode)sender!;

        // Checking or unchecking a user clears the previous validation message.
        ValidationError = null;

        _syncingUser = true;

        try
        {
            foreach (var other in _userNodes[node.User.Id])
            {
                if (!ReferenceEquals(other, node))
                {
                    other.IsChecked = node.IsChecked;
                }
            }
        }
        finally
        {
            _syncingUser = false;
        }
    }

    public async Task LoadAsync()
    {
        var version = ++_loadVersion;

        // A reload keeps the current selection
        if (Roots != null && _pendingSelection == null)
        {
            _pendingSelection = CurrentSelectionIds();
        }

        IsLoading = true;
        LoadError = null;

        try
        {
            List<UserTreeNode> tree;

            // With no allowed users and AllowAllUsers off, the tree builder is not called at all.
            if (AllowedUsers == null && !AllowAllUsers)
            {
                tree = [];
            }
            else
            {
                // The filter is built on the calling thread and copies the flags and allowed ids
                // at the start of the load.
                var scope = new UserTreeFilter(ShowInactiveUsers, ShowInactiveOrgUnits,
                    AllowedUsers?.Where(u => u != null).Select(u => u.Id).ToHashSet(), DateTime.Today);

                tree = await Task.Run(() =>
                {
                    // A unit of work is begun on the worker thread before the tree is built there.
                    IUnitOfWorkScope.Instance.Begin();
                    return UserTreeBuilder.Build(IAppSession.Instance.OrgUnitTreeHelper, scope);
                });
            }

            // For example, if the inactive-users flag is toggled twice quickly, load 1 finishes
            // after load 2 has started and its tree is dropped.
            if (version != _loadVersion)
            {
                return;
            }

            SetTree(tree);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Loading the user tree failed");

            // Only the latest load may report its failure.
            if (version == _loadVersion)
            {
                LoadError = ex.Message;
            }
        }
        finally
        {
            if (version == _loadVersion)
            {
                // A stale load leaves IsLoading true, because the newer load still owns the flag.
                IsLoading = false;
            }
        }

        if (version == _loadVersion)
        {
            // This also runs after a failed load, and then the pending ids are applied to the tree
            // already shown. A stale load returns inside the try block and never reaches this
            // line.
            ApplyPendingSelection();
        }
    }

    private void SetTree(List<UserTreeNode> roots)
    {
        // Handlers are detached from the old nodes so that they stop syncing check states.
        foreach (var node in _userNodes.Values.SelectMany(n => n))
        {
            node.PropertyChanged -= UserNode_PropertyChanged;
        }

        // The field is cleared directly so the old node is not touched and no validation message
        // is reset. The notice is raised once the new tree is in place.
        _selectedNode = null;

        _userNodes = roots.SelectMany(r => r.DescendantsAndSelf())
            .Where(n => n.IsUser)
            .GroupBy(n => n.User!.Id)
            .ToDictionary(g => g.Key, g => g.ToList());

        foreach (var node in _userNodes.Values.SelectMany(n => n))
        {
            node.PropertyChanged += UserNode_PropertyChanged;
        }

        // Roots is published only after the index and the handlers are ready.
        Roots = roots;

        this.RaisePropertyChanged(nameof(SelectedNode));

        // Re-runs the current search against the new nodes, so no suggestion refers to the old
        // tree.
        UpdateSuggestions();
    }

    private static readonly ILogger Log = Serilog.Log.ForContext<UserTreeSelectorViewModel>();

    /// <summary>
    /// A null field never matches. The comparison ignores case using the current culture.
    /// </summary>
    internal static bool ContainsIgnoreCase(string? value, string text) =>
        value != null && value.Contains(text, StringComparison.CurrentCultureIgnoreCase);
}
