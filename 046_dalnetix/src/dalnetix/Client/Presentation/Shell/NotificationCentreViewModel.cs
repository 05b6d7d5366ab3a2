namespace dalnetix.Client.Presentation.Shell;

using System.Collections.ObjectModel;
using System.Reactive;
using ReactiveUI;

/// <summary>
/// The header <b>bell</b>'s model — reads the host application's notifications through
/// <see cref="INotificationSource"/> and presents them as a flyout list with a dot.
/// </summary>
/// <remarks>
/// The list's upkeep lives in the source; the centre fetches the snapshot on each
/// <see cref="INotificationSource.Changed"/> and adds the unread count, and a pop-up
/// toast for new critical items.
/// </remarks>
public class NotificationCentreViewModel : ReactiveObject
{
    private readonly INotificationSource? _source;
    private readonly ObservableCollection<NotificationItemViewModel> _items = new();
    /// <summary>
    /// Seen state is keyed on object identity, so only the same Source instance across refreshes
    /// keeps its read state; equal but distinct objects count as unread.
    /// </summary>
    private readonly HashSet<object> _seen = new(ReferenceEqualityComparer.Instance);
    private bool _isOpen;
    private int _unreadCount;
    private NotificationItemViewModel? _toast;

    /// <summary>
    /// Initializes the centre over the host's notifications and snapshots the current
    /// list. A null <paramref name="source"/> leaves it empty.
    /// </summary>
    public NotificationCentreViewModel(INotificationSource? source)
    {
        _source = source;
        Items = new ReadOnlyObservableCollection<NotificationItemViewModel>(_items);
        ToggleCommand = ReactiveCommand.Create(() => { IsOpen = !IsOpen; });
        DismissToastCommand = ReactiveCommand.Create(() => { Toast = null; });

        if (_source is not null)
        {
            // The handler is never detached, so the source keeps this centre alive for as long as
            // the source lives.
            _source.Changed += (_, added) => Refresh(added);
            // Takes the initial snapshot with no added item, so no toast is raised at start.
            Refresh(null);
        }
    }

    /// <summary>The current notifications, for the flyout list.</summary>
    public ReadOnlyObservableCollection<NotificationItemViewModel> Items { get; }

    /// <summary>True while the list is empty — the flyout's empty state.</summary>
    public bool IsEmpty => _items.Count == 0;

    /// <summary>The most urgent level present — drives the dot's colour (null when empty).</summary>
    public NotificationLevel? HighestLevel =>
        _items.Count == 0 ? null : _items.Max(i => i.Level);

    /// <summary>How many current notifications have not been seen (opened or run).</summary>
    public int UnreadCount
    {
        get => _unreadCount;
        private set => this.RaiseAndSetIfChanged(ref _unreadCount, value);
    }

    /// <summary>
    /// Whether the flyout is open. Opening marks every notification seen.
    /// </summary>
    public bool IsOpen
    {
        get => _isOpen;
        set
        {
            // Marking seen runs on every assignment of true, even when the flyout was already
            // open.
            this.RaiseAndSetIfChanged(ref _isOpen, value);
            if (value)
            {
                Toast = null; // the flyout, not the pop-up, is the place to read it now
                MarkAllSeen();
            }
        }
    }

    /// <summary>The pop-up toast for the newest critical notification, or null when hidden.</summary>
    public NotificationItemViewModel? Toast
    {
        get => _toast;
        private set => this.RaiseAndSetIfChanged(ref _toast, value);
    }

    /// <summary>Toggles <see cref="IsOpen"/> — the bell's button.</summary>
    public ReactiveCommand<Unit, Unit> ToggleCommand { get; }

    /// <summary>Clears <see cref="Toast"/> — the pop-up's dismiss button.</summary>
    public ReactiveCommand<Unit, Unit> DismissToastCommand { get; }

    /// <summary>
    /// Rebuilds <see cref="Items"/> from the host's snapshot and updates the derived
    /// state. Called on every <see cref="INotificationSource.Changed"/> — a full rebuild
    /// of a small list, simpler than diffing. A fresh critical <paramref name="added"/>
    /// item raises the pop-up toast (never while the flyout is already open).
    /// </summary>
    public void Refresh(NotificationInfo? added)
    {
        // Only reached with a source; the constructor subscribes only when one is given.
        var all = _source!.GetNotifications();

        _items.Clear();
        foreach (var info in all)
            _items.Add(new NotificationItemViewModel(info, Run));

        // Both are computed from _items and raise no change of their own, so they are notified by
        // hand after the rebuild.
        this.RaisePropertyChanged(nameof(IsEmpty));
        this.RaisePropertyChanged(nameof(HighestLevel));

        // Drops seen entries for notifications that are gone, so the set never grows beyond the
        // current list.
        _seen.IntersectWith(all.Select(n => n.Source));
        // While the flyout is open, new items count as read at once; otherwise unread is the
        // number of current sources not yet seen.
        if (IsOpen)
            MarkAllSeen();
        else
            UnreadCount = all.Count(n => !_seen.Contains(n.Source));

        // A toast outliving its notification would offer an action on one that no
        // longer exists.
        if (Toast is not null && !all.Any(n => n.Source == Toast.Info.Source))
            Toast = null;

        // Only errors raise a toast, and it is taken from the rebuilt rows so it
        // shares the flyout item's command.
        if (added is not null && !IsOpen && added.Level >= NotificationLevel.Error)
            Toast = _items.FirstOrDefault(i => i.Info.Source == added.Source);
    }

    private void MarkAllSeen()
    {
        foreach (var item in _items)
            _seen.Add(item.Info.Source);
        UnreadCount = 0;
    }

    /// <summary>
    /// Row action: closes the flyout, clears the toast and runs the notification's
    /// action (when there is one).
    /// </summary>
    private void Run(NotificationItemViewModel item)
    {
        // Closing first keeps IsOpen's setter from marking everything seen while this item is run.
        IsOpen = false;
        Toast = null;

        // Opening the notification marks it seen.
        _seen.Add(item.Info.Source);
        // Recounted from the current rows instead of decremented, so opening an already seen item
        // changes nothing.
        UnreadCount = _items.Count(i => !_seen.Contains(i.Info.Source));

        // The action runs last, after the flyout and toast state is settled.
        item.Info.Action?.Invoke();
    }
}
