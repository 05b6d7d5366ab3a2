/*
 * Push message data exposing the recipient user id, which adapters read.
 */
using System;

namespace Dalnetix.Notification.Push.Contract
{
    public interface IPushMessageData
    {
        Guid To { get; set; }
    }
}
