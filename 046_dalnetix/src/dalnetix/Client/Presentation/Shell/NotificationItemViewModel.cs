namespace dalnetix.Client.Presentation.Shell;

using System.Reactive;
using ReactiveUI;

/// <summary>
/// One notification row — the <b>display projection</b> of a host
/// <see cref="NotificationInfo"/>: presentation data plus the command for its optional action.
/// </summary>
public class NotificationItemViewModel : ReactiveObject
{
    /// <summary>
    /// Initializes a row over a host notification; <paramref name="run"/> runs the
    /// notification's action and closes the flyout (the centre owns both).
    /// </summary>
    public NotificationItemViewModel(NotificationInfo info, Action<NotificationItemViewModel> run)
    {
        Info = info;
        // The command passes this row back to the centre, so Run acts on the row's own Info.
        Command = ReactiveCommand.Create(() => run(this));
    }

    /// <summary>The underlying host notification — the action source.</summary>
    public NotificationInfo Info { get; }

    /// <summary>The notification body, as supplied by the host.</summary>
    public string Text => Info.Text;

    /// <summary>The priority — ordering and colour.</summary>
    public NotificationLevel Level => Info.Level;

    /// <summary>When the notification was raised.</summary>
    public DateTime Time => Info.Time;

    /// <summary>
    /// Runs the notification's action (if any) and dismisses the flyout.
    /// </summary>
    public ReactiveCommand<Unit, Unit> Command { get; }
}
