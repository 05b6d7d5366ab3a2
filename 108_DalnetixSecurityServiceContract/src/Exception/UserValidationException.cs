/*
 * Marks a failed user validation; it carries no data of its own.
 */
using System;

namespace Dalnetix.Security.Service.Contract.Exception
{
    public class UserValidationException : System.Exception
    {
        public UserValidationException() { }
    }
}
