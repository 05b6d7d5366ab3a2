/*
 * Web exception that records a category from ExceptionType in its Data dictionary under the key
 * "type", stored as the enum name. The static GetType reads that category back from any
 * WebException, returning Other when it is absent or cannot be read.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace TelsaVio.Shared
{
	public class WebServiceException : System.Net.WebException
	{
        public WebServiceException(string message, Exception innerException = null, ExceptionType type = ExceptionType.Other)
            : base(message, innerException)
        {
            // Stored as the name string, which GetType parses back with Enum.TryParse.
            Data.Add(TypeKey, type.ToString());
        }

        public static ExceptionType GetType(WebException exception)
        {
            try
            {
                // An exception never tagged by this constructor has no key and counts as Other.
                if (!exception.Data.Contains(TypeKey))
                    return ExceptionType.Other;
                ExceptionType type;
                return Enum.TryParse((string)exception.Data[TypeKey], out type)
                           ? type
                           : ExceptionType.Other;
            }
            catch (Exception)
            {
                // Any failure, including a null argument or a non-string stored value, also falls
                // back to Other.
                return ExceptionType.Other;
            }
        }

        #region Nested type: ExceptionType

        public enum ExceptionType : byte
        {
            UserNotAuthorized = 0,
            SynchronizationNotAllowed = 1,
            Other = 2,
            TooMuchLoginAttempts = 3,
            PasswordExpired = 4,
            LoginNameNotFoundOrDuplicate = 5,
            PasswordExistsInHistory = 6,
            PasswordNotComplexEnough = 7,
            AccountLockedOut = 8,
            ForbiddenPassword = 9
        }

        #endregion

        private const string TypeKey = "type";
	}
}
