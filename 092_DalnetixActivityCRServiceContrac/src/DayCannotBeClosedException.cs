/*
 * Defines an exception for a day that cannot be closed, optionally carrying a message.
 */
using System;

namespace Dalnetix.ActivityCR.Service.Contract
{
    public class DayCannotBeClosedException : Exception
    {
        public DayCannotBeClosedException()
        { }

        public DayCannotBeClosedException(string message) : base(message)
        { }
    }
}
