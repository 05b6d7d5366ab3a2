using System;

namespace Welvolor.Dalnetix.AdminTool.VO.LocalSecurity
{
    /// <summary>
    /// Local password policy. The field defaults describe a new policy: no expiry, a 30-day maximum
    /// age, a 3-day warning, a forced change on first login, and a lock after 5 failed attempts for
    /// 15 minutes.
    /// </summary>
    public class LocalPasswordPolicyVO
    {
        /// <summary>
        /// Each new policy gets its own Id unless a stored one is assigned.
        /// </summary>
        private Guid _id = Guid.NewGuid();

        private bool _expirePasswords;

        /// <summary>
        /// Used only when ExpirePasswords is true.
        /// </summary>
        private int _maxPasswordAgeInDays = 30;

        private bool _warnBeforeExpiration;

        /// <summary>
        /// Used only when WarnBeforeExpiration is true. With a 30-day age, the warning starts on
        /// day 27.
        /// </summary>
        private int _warnBeforeExpirationInDays = 3;

        /// <summary>
        /// Defaults to true, so new users must change their password unless this is turned off.
        /// </summary>
        private bool _newUsersMustChangePasswordOnFirstServerLogin = true;

        private bool _usePasswordHistory;

        /// <summary>
        /// Stays at 0 until set. It is used only with UsePasswordHistory.
        /// </summary>
        private int _passwordHistoryLength;

        private bool _useComplexityRules;

        /// <summary>
        /// Locking is on by default. The attempt count and wait time below apply only while it
        /// stays on.
        /// </summary>
        private bool _lockAfterUnsuccessfulLoginAttempts = true;

        /// <summary>
        /// With the defaults, the 5th failed attempt locks the account for 15 minutes.
        /// </summary>
        private int _maxLoginAttemptsCount = 5;

        private int _timeToWaitUntilUnLockInMinutes = 15;

        /// <summary>
        /// Never null by default, but the setter accepts null.
        /// </summary>
        private LocalCharGroupVOCollection _charGroups = new LocalCharGroupVOCollection();

        //
        // Remarks:
        //     Unique id of the password policy.
        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        //
        // Remarks:
        //     Determines if passwords should expire.
        public bool ExpirePasswords
        {
            get
            {
                return _expirePasswords;
            }
            set
            {
                _expirePasswords = value;
            }
        }

        //
        // Remarks:
        //     Determines the maximum password age in days
        public int MaxPasswordAgeInDays
        {
            get
            {
                return _maxPasswordAgeInDays;
            }
            set
            {
                _maxPasswordAgeInDays = value;
            }
        }

        //
        // Summary:
        //     Determine if users are to be warned the next time they login before their password
        //     is about to expire.
        public bool WarnBeforeExpiration
        {
            get
            {
                return _warnBeforeExpiration;
            }
            set
            {
                _warnBeforeExpiration = value;
            }
        }

        //
        // Summary:
        //     Determines the numer of days before the expiration of the password is shown to
        //     the user.
        public int WarnBeforeExpirationInDays
        {
            get
            {
                return _warnBeforeExpirationInDays;
            }
            set
            {
                _warnBeforeExpirationInDays = value;
            }
        }

        //
        // Summary:
        //     Determines if new users must change their password on first server login.
        public bool NewUsersMustChangePasswordOnFirstServerLogin
        {
            get
            {
                return _newUsersMustChangePasswordOnFirstServerLogin;
            }
            set
            {
                _newUsersMustChangePasswordOnFirstServerLogin = value;
            }
        }

        //
        // Remarks:
        //     Determines if a password history is to be used.
        public bool UsePasswordHistory
        {
            get
            {
                return _usePasswordHistory;
            }
            set
            {
                _usePasswordHistory = value;
            }
        }

        //
        // Remarks:
        //     The length of the password history.
        public int PasswordHistoryLength
        {
            get
            {
                return _passwordHistoryLength;
            }
            set
            {
                _passwordHistoryLength = value;
            }
        }

        //
        // Remarks:
        //     Determines if complexity rules should be used.
        public bool UseComplexityRules
        {
            get
            {
                return _useComplexityRules;
            }
            set
            {
                _useComplexityRules = value;
            }
        }

        //
        // Remarks:
        //     Determines if accounts are to be locked after a number of unsuccessfull login
        //     attempts.
        public bool LockAfterUnsuccessfulLoginAttempts
        {
            get
            {
                return _lockAfterUnsuccessfulLoginAttempts;
            }
            set
            {
                _lockAfterUnsuccessfulLoginAttempts = value;
            }
        }

        //
        // Remarks:
        //     The maximum number after which accounts will be locked.(if LockAfterUnsuccessfulLoginAttempts)
        public int MaxLoginAttemptsCount
        {
            get
            {
                return _maxLoginAttemptsCount;
            }
            set
            {
                _maxLoginAttemptsCount = value;
            }
        }

        //
        // Remarks:
        //     Determines the time to wait in minutes until an account is unlocked.
        public int TimeToWaitUntilUnLockInMinutes
        {
            get
            {
                return _timeToWaitUntilUnLockInMinutes;
            }
            set
            {
                _timeToWaitUntilUnLockInMinutes = value;
            }
        }

        /// <summary>
        /// Groups that complexity rules draw on. The whole collection can be swapped through the
        /// setter.
        /// </summary>
        public LocalCharGroupVOCollection CharacterGroups
        {
            get
            {
                return _charGroups;
            }
            set
            {
                _charGroups = value;
            }
        }

        /// <summary>
        /// One-line summary for logs. Values in brackets belong to the flag before them. The lock
        /// part reads as attempts/minutes, for example "lock account: True(5/15)". Character groups
        /// are not included.
        /// </summary>
        public override string ToString()
        {
            return string.Format("exp.pwds: {0}({1}); warn before exp.: {2}({3}); pwd change on 1st login: {4}; pwd history: {5}({6}); use compex.rules: {7}; lock account: {8}({9}/{10})", _expirePasswords, _maxPasswordAgeInDays, _warnBeforeExpiration, _warnBeforeExpirationInDays, _newUsersMustChangePasswordOnFirstServerLogin, _usePasswordHistory, _passwordHistoryLength, _useComplexityRules, _lockAfterUnsuccessfulLoginAttempts, _maxLoginAttemptsCount, _timeToWaitUntilUnLockInMinutes);
        }
    }
}
