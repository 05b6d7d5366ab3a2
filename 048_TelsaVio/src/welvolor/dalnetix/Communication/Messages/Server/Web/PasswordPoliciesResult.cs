using System;
using System.Collections.Generic;

using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Communication.Messages.Server.Web
{
    /// <summary>
    /// Contains password policy configuration for the full as it was determined on the server.
    /// </summary>
    public class PasswordPoliciesResult
    {
        /// <summary>
        /// Preferences describing password quality (complying with certain rules).
        /// </summary>
        public PasswordPolicyVO CurrentPolicy { get; set; }

        /// <summary>
        /// Specifies the behavior when new password is the same as old password.
        /// Use <see cref="PasswordHistoryVO"/> as integer (<see cref="object.ToString()"/>) for this property.
        /// </summary>
        public List<PasswordHistoryVO> History { get; set; }

        /// <summary>
        /// Specifies the age of a valid password.
        /// Use <see cref="PasswordExpiryVO"/> (as its value of type <see cref="TimeSpan"/>.
        /// </summary>
        public List<PasswordExpiryVO> Expiry { get; set; }
    }
}
