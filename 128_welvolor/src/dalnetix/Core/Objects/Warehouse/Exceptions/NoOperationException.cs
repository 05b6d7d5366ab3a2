/*
 * Exception type whose only constructor sets no message.
 */
using System;

namespace dalnetix.Core.Objects.Warehouse.Exceptions
{
    public class NoOperationException : Exception
    {
        public NoOperationException()
        {
            
        }

    }
}
