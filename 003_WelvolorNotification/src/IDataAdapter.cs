using System;
using Welvolor.Templates;

namespace Welvolor.Notification {

  /// <summary>
  /// Shapes one event's source data for rendering; Event and Data are set before GetRenderSettings
  /// is asked for formatting rules.
  /// </summary>
  public interface IDataAdapter {

    // --- get/set Properties -------------------

    // Reference to notification event
    INotificationEvent Event { get; set; }

    // Source data requested for notification
    Object Data { get; set; }

    // --- Interface Methods --------------------

    // Provide Template format definition meta data
    // (like Text escaping discipline)
    ProcessingInfo GetRenderSettings();
  }
}
