/*
 * Contract that sends an email for a named event with transfer order data, returning a boolean.
 */
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public interface ISendEmailProvider
    {
        bool SendEmail(string eventName, TransferOrderDto data, string from, string to, List<string> replyTo);
    }
}
