/*
 * Declares a factory contract that turns a notification event and its source data into a data
 * adapter.
 */
using System;

namespace Welvolor.Notification {

  public interface IDataAdapterFactory {

    IDataAdapter GetDataAdapter(INotificationEvent ne, Object data);
  }
}
