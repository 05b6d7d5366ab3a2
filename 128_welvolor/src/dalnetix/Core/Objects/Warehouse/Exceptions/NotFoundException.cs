/*
 * Exception type that can be raised bare or with a message passed to Exception.
 */
using System;

namespace dalnetix.Core.Objects.Warehouse.Exceptions
{
    public class NotFoundException : Exception
    {
        public NotFoundException()
        {

        }

        public NotFoundException(string pMsg)  : base(pMsg)
        {

        }

    }
}
