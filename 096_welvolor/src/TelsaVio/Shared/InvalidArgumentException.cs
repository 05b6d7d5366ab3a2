using System;

namespace TelsaVio.Shared;

/// <summary>
/// Thrown when an argument's value is not one the method can take, naming the argument.
/// </summary>
public class InvalidArgumentException : ArgumentException
{
    public InvalidArgumentException(string message, string paramName) : base(message, paramName) { }
}
