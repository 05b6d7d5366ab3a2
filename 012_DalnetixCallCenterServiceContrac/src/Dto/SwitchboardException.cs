/*
 * Base switchboard exception; its constructor stores the message in SwitchboardMessage, which
 * subclasses pass through.
 */
using System;

namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public class SwitchboardException : Exception
    {
        public SwitchboardException(string message)
        {
            SwitchboardMessage = message;
        }

        public string SwitchboardMessage { get; set; }
    }
}
