/*
 * Business-layer exception; the two-argument form keeps the original failure as its inner
 * exception.
 */
using System;

public class BusinessException : ApplicationException
{
    public BusinessException (string message) : base(message)
    { }
    public BusinessException(string message, Exception innerException) : base(message, innerException)
    { }
}
