/*
 * Gathers the state of one authentication run in a string-keyed dictionary: credentials, the user,
 * flags set along the way, messages and a hash. IAuthenticationFilter.Process receives it together
 * with the request parameters. Each property reads and writes its own dictionary entry, so a
 * missing entry reads as null for reference types and as false or the enum default for value
 * types. CreateResult turns the gathered state into an AuthenticationResult, picks one result code
 * by a fixed precedence and passes each message through ServiceLocator.
 */
using Dalnetix.Security.Service.Contract.DTO;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Security.Service.Contract
{
    public class FilterContext : Dictionary<string, object>
    {
        /// <summary>
        /// Messages starts as an empty list because CreateResult reads its Count directly, so it
        /// must not be null when CreateResult runs.
        /// </summary>
        public FilterContext()
        {
            Messages = new List<string>();
        }

        public UserDto User
        {
            get
            {
                object o = null;
                TryGetValue("user", out o);
                return o as UserDto;
            }
            set
            {
                this["user"] = value;
            }
        }

        public System.Guid? AppInstance
        {
            get
            {
                object o;
                TryGetValue("appinstance", out o);
                return o as System.Guid?;
            }
            set
            {
                this["appinstance"] = value;
            }
        }

        public bool Result
        {
            get
            {
                object o;
                TryGetValue("result", out o);
                // An entry that is missing or not a bool reads as false, as in every bool property
                // here.
                return (o as bool? ).GetValueOrDefault();
            }
            set
            {
                this["result"] = value;
            }
        }

        public bool IsHashed
        {
            get
            {
                object o;
                TryGetValue("ishashed", out o);
                return (o as bool?).GetValueOrDefault();
            }
            set
            {
                this["ishashed"] = value;
            }
        }

        public string Username
        {
            get
            {
                object o;
                TryGetValue("username", out o);
                return o as string;
            }
            set
            {
                this["username"] = value;
            }
        }

        public string Password
        {
            get
            {
                object o;
                TryGetValue("password", out o);
                return o as string ;
            }
            set
            {
                this["password"] = value;
            }
        }

        public IList<string> Messages
        {
            get {
                object o = null;
                TryGetValue("messages", out o);
                return o as IList<string>;
            }
            set {
                this["messages"] = value;
            }
        }

        public bool MustBeChanged
        {
            get
            {
                object o;
                TryGetValue("mustbechanged", out o);
                return (o as bool? ).GetValueOrDefault();
            }
            set
            {
                this["mustbechanged"] = value;
            }
        }

        public bool PwdWarning
        {
            get
            {
                object o;
                TryGetValue("pwdwarning", out o);
                return (o as bool?).GetValueOrDefault();
            }
            set
            {
                this["pwdwarning"] = value;
            }
        }

        public bool AccLocked
        {
            get
            {
                object o;
                TryGetValue("acclocked", out o);
                return (o as bool?).GetValueOrDefault();
            }
            set
            {
                this["acclocked"] = value;
            }
        }

        public AuthenticationScenario Scenario
        {
            get
            {
                object o;
                TryGetValue("scenario", out o);
                // A missing entry reads as the enum's default value.
                return (o as AuthenticationScenario? ).GetValueOrDefault();
            }
            set
            {
                this["scenario"] = value;
            }
        }

        public bool FeatureDisabled
        {
            get
            {
                object o;
                TryGetValue("featuredisabled", out o);
                return (o as bool?).GetValueOrDefault();
            }
            set
            {
                this["featuredisabled"] = value;
            }
        }


        public bool DeviceNotAuthorized
        {
            get
            {
                object o;
                TryGetValue("devicenotauthorized", out o);
                return (o as bool?).GetValueOrDefault();
            }
            set
            {
                this["devicenotauthorized"] = value;
            }
        }

        public string Hash
        {
            get
            {
                object o = null;
                TryGetValue("hash", out o);
                return o as string;
            }
            set
            {
                this["hash"] = value;
            }
        }


        /// <summary>
        /// Creates an <see cref="AuthenticationResult"/> from the values held in the context.
        /// </summary>
        public AuthenticationResult CreateResult(bool res) {
            // Only MustBeChanged, PwdWarning, User and Hash are copied over. AccLocked,
            // FeatureDisabled and DeviceNotAuthorized show up only through ResultCode, and
            // Username, Password, IsHashed, AppInstance and Result are not carried into the
            // result.
            var result = new AuthenticationResult() {
                IsAuthenticated = res,
                MustBeChanged = MustBeChanged,
                PwdWarning=PwdWarning,
                User = User,
                Hash = Hash,
                ResultCode = DeriveResultCode(res)
            };
            // With no messages the result keeps Messages null, so HasMessages is false; otherwise
            // each entry is passed through Locator.GetMessage into a new list.
            if (Messages.Count > 0) {
                result.Messages = new List<string>();
                foreach (var m in Messages) { 
                    result.Messages.Add(Dalnetix.Core.ServiceLocator.Locator.GetMessage(m));

                }
            }

            return result;
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins. For example, MustBeChanged
        /// with res true gives MustChangePassword. The same with res false gives PasswordExpired in
        /// the Login scenario and InvalidCredentials in any other.
        /// </summary>
        private AuthenticationResultCode DeriveResultCode(bool res) {
            if (FeatureDisabled) return AuthenticationResultCode.FeatureDisabled;
            if (AccLocked) return AuthenticationResultCode.AccountLocked;
            // This check must stay above the res check, or a failed login with an expired password
            // would report InvalidCredentials.
            if (Scenario==AuthenticationScenario.Login && MustBeChanged && !res)
            {
                return AuthenticationResultCode.PasswordExpired;
            }
            // An unauthorized device on a locked account still reports AccountLocked, because that
            // check comes first.
            if (DeviceNotAuthorized) return AuthenticationResultCode.DeviceNotAuthorized;
            if (!res) return AuthenticationResultCode.InvalidCredentials;
            if (MustBeChanged) return AuthenticationResultCode.MustChangePassword;
            return AuthenticationResultCode.Success;
        }
    }
}
