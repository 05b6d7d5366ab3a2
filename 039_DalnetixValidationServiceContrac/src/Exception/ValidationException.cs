/*
 * Wraps another exception in an ApplicationException; passing only the inner exception chains to
 * the two-argument constructor with an empty message.
 */
using System;

namespace Dalnetix.Validation.Service.Contract.Exception
{
    public class ValidationException : ApplicationException
    {
        public ValidationException():base()
        {
        }

        public ValidationException(System.Exception ex):this(string.Empty,ex)
        {
        }

        public ValidationException(string msg, System.Exception ex):base (msg, ex)
        {
        }
    }
}
