namespace Welvolor.Notification {
  /// <summary>
  /// Definition of a named event; its Id identifies it, while template, adapter and channel can
  /// change.
  /// </summary>
  public interface INotificationEvent {

    // Get event's unique id
    string Id { get; }

    // GET/SET Template definition
    string Template { get; set; }

    // GET/SET Data Adapter assignable classes names
    string DataAdapterClass { get; set; }

    // GET/SET Channel assignable classes names
    string ChannelClass { get; set; }

    /// <summary>
    /// Gives a separate copy, so changes need not touch the registered definition.
    /// </summary>
    INotificationEvent Clone();
  }
}
