using System;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    /// <summary>
    /// The input file holds a value that cannot be processed; the message tells the user which
    /// value to correct.
    /// </summary>
    public class UserInputException : Exception
    {
        public UserInputException(string message) : base(message)
        {
        }
    }
}
