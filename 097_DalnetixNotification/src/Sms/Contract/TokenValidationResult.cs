/*
 * Reports whether a code passed validation, together with any failure messages.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Notification.Sms.Contract
{
    public class TokenValidationResult
    {
        public bool IsValid { get; set; }
        public IList<string> Messages { get; set; }
        public bool HasMessages => (Messages != null && Messages.Any());

        /// <summary>
        /// Builds a failure that carries exactly one message.
        /// </summary>
        public static TokenValidationResult Failed(string message)
        {
            TokenValidationResult rv = new TokenValidationResult();
            rv.IsValid = false;
            rv.Messages = new List<string>();
            rv.Messages.Add(message);
            return rv;
        }

        /// <summary>
        /// A success leaves Messages null, which HasMessages treats the same as an empty list.
        /// </summary>
        public static TokenValidationResult OK()
        {
            return new TokenValidationResult() { IsValid = true };
        }
    }
}
