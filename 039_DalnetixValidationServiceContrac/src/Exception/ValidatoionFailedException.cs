/*
 * Declares an ApplicationException subtype whose only constructor takes no arguments, so it
 * carries no message.
 */
using System;

namespace Dalnetix.Validation.Service.Contract.Exception
{
    public class ValidatoionFailedException : ApplicationException
    {
        public ValidatoionFailedException()
        {
        }
    }
}
