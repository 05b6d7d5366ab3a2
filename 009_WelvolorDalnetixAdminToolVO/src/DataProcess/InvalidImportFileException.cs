/*
 * Exception for import files, with constructors for a plain message, a message with an inner
 * exception, and a composite format string whose arguments go to string.Format.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess
{
    public class InvalidImportFileException : Exception
    {
        #region Constructors (3)

        public InvalidImportFileException(string message) : base(message)
        {
        }

        public InvalidImportFileException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public InvalidImportFileException(string format, params object[] args) : base(string.Format(format, args))
        {
        }

        #endregion Constructors
    }
}
