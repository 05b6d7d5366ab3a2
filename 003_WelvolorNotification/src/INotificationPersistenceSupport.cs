using System;

namespace Welvolor.Notification {
  /// <summary>
  /// Loads event definitions and records each occurrence, including whether delivery succeeded.
  /// </summary>
  public interface INotificationPersistenceSupport {

    // --- Recover definition of registered Notification Event from
    //     persistence.

    INotificationEvent GetEvent(string nevent);

    // --- Store a notification occurance

    void Store(INotificationEvent ne, IDataAdapter da, bool sent, Object data);
  }
}
