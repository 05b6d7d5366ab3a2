using System;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    public class PasswordExpiration : BaseObject
    {
        #region Constructors
        /// <summary>
        /// Type number 195 marks password-state rows built through this constructor.
        /// </summary>
        public PasswordExpiration()
        {
            BeTypeNumber = 195;
        }
        #endregion

        #region Properties

        /// <summary>
        /// True if the user's account is approved, false if it is not approved.
        /// </summary>
        public virtual bool IsApproved { get; set; }

        public virtual DateTime? LastActivity { get; set; }

        /// <summary>
        /// The most recent date and time the user logged in.
        /// </summary>
        public virtual DateTime? LastLogin { get; set; }

        /// <summary>
        /// The most recent date and time that the user's password was updated.
        /// </summary>
        public virtual DateTime? LastPasswordChanged { get; set; }

        /// <summary>
        /// True if the user is currently online, false if the user is not online.
        /// </summary>
        public virtual bool IsOnline { get; set; }

        public virtual DateTime? LastLockedOut { get; set; }

        /// <summary>
        /// Record expiry date
        /// </summary>
        public virtual DateTime? Expiry { get; set; }

        /// <summary>
        /// Counts failed attempts since FailedPasswordWindowStart; IsLockedOut compares it against
        /// the caller's maximum.
        /// </summary>
        public virtual int FailedPasswordAttemptCount { get; set; }

        /// <summary>
        /// Vypocteny cas, ke kteremu se pocitaji neuspesna zadani hesla
        /// </summary>
        public virtual DateTime? FailedPasswordWindowStart { get; set; }

        /// <summary>
        /// Typ, aktualni login (nebo prechodny, pokud je IsPasswordExpired == true) je uzivatelem povinne zmeneny login
        /// </summary>
        public virtual DramerexType Type { get; set; }

        /// <summary>
        /// Token pro reset hesla, je-li nastavene, reset hesla probiha
        /// </summary>
        public virtual Guid? PasswordResetToken { get; set; }

        /// <summary>
        /// Cas, kdy prestane platit PasswordResetToken
        /// </summary>
        public virtual DateTime? PasswordResetTokenExpiry { get; set; }

        public virtual User User { get; set; }
        #endregion

        #region Computed Properties

        /// <summary>
        /// Ve stavu, kdy bylo platinkovi vygenerovano id pro reset hesla
        /// </summary>
        public virtual bool IsPasswordResetPending => PasswordResetToken.HasValue;

        #endregion

        #region Methods

        /// <summary>
        /// Lockout needs both a reached attempt count and a still-open window; with no window start
        /// the account is never locked. Example: start 10:00, window 30, max 5, count 5 gives
        /// locked until 10:30 UTC, then unlocked with the count unchanged.
        /// </summary>
        public virtual bool IsLockedOut(int PasswordAttemptWindow, int MaxInvalidPasswordAttempts)
        {
            if (!FailedPasswordWindowStart.HasValue)
                return false;

            // The window length is taken in minutes; a zero or negative value makes the lockout
            // already expired.
            var acceptedFailedPwdTime = FailedPasswordWindowStart.Value.AddMinutes(PasswordAttemptWindow);
            // Now is converted with ToUtcKind before comparing, so FailedPasswordWindowStart is
            // expected to hold a UTC time.
            return FailedPasswordAttemptCount >= MaxInvalidPasswordAttempts && DateTime.Now.ToUtcKind() < acceptedFailedPwdTime;
        }

        /// <summary>
        /// Clears the failure counter, the lockout time and any pending reset token in one step, so
        /// IsPasswordResetPending becomes false afterwards.
        /// </summary>
        public virtual void ResetPolicyState()
        {
            FailedPasswordAttemptCount = 0;
            FailedPasswordWindowStart = null;
            LastLockedOut = null;
            PasswordResetToken = null;
            PasswordResetTokenExpiry = null;
        }

        #endregion
    }
}
