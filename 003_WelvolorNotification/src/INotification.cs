using System;

namespace Welvolor.Notification {
  /// <summary>
  /// Raises named events; the string overload looks up a registered event, the other takes one
  /// directly.
  /// </summary>
  public interface INotification {

    // Get previously registered event
    INotificationEvent GetEvent(string nevent);

    // Notify occurance on registered notification event
    // Data adapter is created by the factory which is defined
    // in the notification event instance.
    // Template and Channel must be compatible with each other and
    // with DataAdapter
    void Notify(string nevent, Object data);
    /// <summary>
    /// Skips the lookup by name; the event's template, adapter and channel must still be
    /// compatible.
    /// </summary>
    void Notify(INotificationEvent nevent, Object data);
  }
}
