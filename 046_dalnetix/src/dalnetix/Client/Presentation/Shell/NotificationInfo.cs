namespace dalnetix.Client.Presentation.Shell;

using System.Reactive;
using ReactiveUI;

/// <summary>
/// A notification the client bell presents — what it concerns, its text, level, time and
/// an optional action.
/// </summary>
/// <param name="Source">
/// What the notification concerns — the object identity the read state is keyed on.
/// The app must supply the same object instance across refreshes for that state to carry over.
/// </param>
/// <param name="Text">The message body.</param>
/// <param name="Level">The priority — ordering, colour and whether a pop-up toast is raised.</param>
/// <param name="Time">When the notification was raised.</param>
/// <param name="Action">
/// What running the notification does — opening a form, navigating to a section; null
/// for a textual notification nothing concrete runs.
/// </param>
public sealed record NotificationInfo(
    object Source,
    string Text,
    NotificationLevel Level,
    DateTime Time,
    Action? Action);
