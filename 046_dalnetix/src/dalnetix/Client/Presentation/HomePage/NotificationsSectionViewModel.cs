/*
 * Shows notifications newest first. SetNotifications clears and refills Items on each call and
 * sets IsEmpty from the resulting count, while OpenCommand runs the action carried by the chosen
 * notification itself.
 */
using System.Collections.ObjectModel;
using ReactiveUI;

namespace dalnetix.Client.Presentation.HomePage;

/// <summary>
/// One notification, with its open action bound.
/// </summary>
public sealed record NotificationItem(string Text, byte[]? Icon, HomeNotification Notification);

/// <summary>
/// Notifications section.
/// </summary>
public sealed class NotificationsSectionViewModel : HomeSectionViewModel
{
    public ObservableCollection<NotificationItem> Items { get; } = [];

    public NotificationsSectionViewModel(HomeSectionPlacement placement, string? caption)
        : base(placement, caption)
    {
        // The command invokes the notification's own Open delegate; when that delegate is null,
        // choosing the item does nothing.
        OpenCommand = ReactiveCommand.Create<NotificationItem>(item => item.Notification.Open?.Invoke());
    }

    public ReactiveCommand<NotificationItem, System.Reactive.Unit> OpenCommand { get; }

    public void SetNotifications(IEnumerable<HomeNotification> notifications)
    {
        Items.Clear();
        // Sorting by date in descending order puts the most recent notification at the top of the
        // list.
        foreach (var notification in notifications.OrderByDescending(n => n.Date))
        {
            Items.Add(new NotificationItem(notification.Text, notification.Icon, notification));
        }

        // Passing an empty sequence leaves Items empty and marks the section empty.
        IsEmpty = Items.Count == 0;
    }
}
