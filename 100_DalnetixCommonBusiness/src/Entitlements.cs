/*
 * Wraps the user, group, password-expiration and password-policy DAOs into account checks used
 * around logon and password management. Most password methods load the user's Server-type
 * PasswordExpiration record and combine it with CurrentPasswordPolicy. UpdateLogonStatus writes
 * the failed-attempt count and LastLockedOut that IsLockedOutByFailedAttempts later reads, and
 * RequestPasswordReset stores the token that GetPasswordResetToken looks up. The DAO properties
 * are injected and must be set before any call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using System.Resources;
using Spring.Util;
using Dalnetix.Security.Service.Contract.Exception;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.Dto;
using SecurityET = Dalnetix.Security.Service.Contract.ET;
namespace Dalnetix.Common.Business
{
    public class EntitlementException : ApplicationException
    {
        public EntitlementException() { }
        public EntitlementException(string msg, Exception inner) : base(msg, inner) { }
    }
    public class Entitlements
    {
        /// <summary>
        /// Lifetime of a password reset token; RequestPasswordReset adds it to UtcNow to set
        /// PasswordResetTokenExpiry.
        /// </summary>
        private const int TokenExpirationHours = 1;
        public IUserDao UserDao { get; set; }
        public IUserGroupDao UserGroupDao { get; set; }
        public IPasswordExpirationDao PasswordExpirationDao { get; set; }
        public IDao<PasswordPolicy> PasswordPolicyDao { get; set; }

        public PasswordPolicy CurrentPasswordPolicy
        {
            // Takes the first policy from List(true), or null when there is none; each read of
            // this property issues a new List call, so methods that touch it several times query
            // it each time.
            get { return PasswordPolicyDao.List(true).FirstOrDefault(); }
        }
        /// <summary>
        /// Exposes the UserDao's Find() method to the business layer
        /// </summary>
        /// <param name="id">The User GUID</param>
        /// <returns>The requested user entity</returns>
        public User GetUser(Guid id)
        {
            return UserDao.Find(id, false);
        }

        /// <summary>
        /// Gets the user with the specified personal number
        /// </summary>
        /// <param name="personalNo">The value to search for</param>
        /// <returns>The matching user</returns>
        public User GetUserByPersonalNo(string personalNo)
        {
            return UserDao.GetUserByPersonalNo(personalNo);
        }

        /// <summary>
        /// Exposes the UserDao's GetUserByEmail() method
        /// </summary>
        /// <param name="email">The email address</param>
        /// <returns>A sequence of zero or more users</returns>
        public IEnumerable<User> GetUsersByEmail(String email)
        {
            return UserDao.GetUserByEmail(email);
        }


        /// <summary>
        /// Gets all users in a given group
        /// </summary>
        /// <param name="groupName">The name of the group</param>
        /// <returns>A sequence of users</returns>
        public IEnumerable<User> GetUsersInGroup(string groupName)
        {
            // Only the first group returned for the name is used; an unknown name gives an empty
            // list rather than null.
            var grp = UserGroupDao.GetGroupByName(groupName).FirstOrDefault();
            if (grp == null)
                return new List<User>();
            return UserDao.GetUsers(grp.Id);
        }

        /// <summary>
        /// Gets all users in a given group
        /// </summary>
        /// <param name="groupId">The GUID of the group</param>
        /// <returns>A sequence of users</returns>
        public IEnumerable<User> GetUsersInGroup(Guid groupId)
        {
            return UserDao.GetUsers(groupId);
        }

        /// <summary>
        /// Returns the first user for the login whose ValidFrom/ValidTo range passes
        /// IsDateValidInclusive for the current date, or null; a null or blank login fails the
        /// AssertUtils check first.
        /// </summary>
        public User GetActiveUser(string login)
        {
            AssertUtils.ArgumentHasText(login, "login");

            var now = DateTime.Now.ToUtcDate();

            return UserDao.GetUser(login)
                .IsDateValidInclusive(_ => now, u => u.ValidFrom, u => u.ValidTo)
                .FirstOrDefault();
        }

        /// <summary>
        /// Records one logon attempt on the user's Server-type record, creating and resetting a new
        /// one when none exists, and saves it in every case. Success stores LastLogin (now when
        /// lastLogin is null) and resets the policy state. A failure increments
        /// FailedPasswordAttemptCount; once it reaches maxInvalidPasswordAttempts both lockout
        /// timestamps are set to now. Example with max 3: count 2 becomes 3 and locks; a later
        /// failure makes 4 and stamps LastLockedOut again, restarting the unlock period.
        /// </summary>
        public void UpdateLogonStatus(User user, bool success,
            int maxInvalidPasswordAttempts, DateTime? lastLogin = null)
        {
            AssertUtils.ArgumentNotNull(user, "User");

            var _lastLogin = lastLogin ?? DateTime.Now.ToUtcKind();

            var pexp = PasswordExpirationDao.FindByUserAndType(user, SecurityET.PasswordExpirationTypes.Server.Id);
            if (pexp == null)
            {
                pexp = new PasswordExpiration();
                pexp.Type = new Dalnetix.Common.Domain.DramerexType(SecurityET.PasswordExpirationTypes.Server.Id);
                pexp.User = user;
                pexp.ResetPolicyState();
            }


            if (success)
            {
                pexp.LastLogin = _lastLogin;
                pexp.ResetPolicyState();
            }
            else
            {
                var pwnum = ++pexp.FailedPasswordAttemptCount;
                if (pwnum >= maxInvalidPasswordAttempts)
                {
                    pexp.FailedPasswordWindowStart = DateTime.Now.ToUtcKind();
                    pexp.LastLockedOut = DateTime.Now.ToUtcKind();
                }
            }
            PasswordExpirationDao.Save(pexp);
        }

        /// <summary>
        /// A supplied roleinstance decides alone through the role-instance query and roleid is
        /// ignored; otherwise access is granted when GetDataOwners returns a non-null, non-empty
        /// result.
        /// </summary>
        public bool IsAthorized(Guid roleid, Guid ownerid, Guid watcherid,
            Guid? roleinstance = null)
        {
            if (roleinstance.HasValue)
                return IsAthorizedRoleInstance(roleinstance.Value, ownerid, watcherid);
            var data = UserDao.GetDataOwners(roleid, ownerid, watcherid);
            if (data != null && data.Count > 0)
                return true;
            return false;
        }

        bool IsAthorizedRoleInstance(Guid roleinstanceid, Guid ownerid, Guid watcherid)
        {
            var data = UserDao.GetDataOwnersByRoleInstance(roleinstanceid, ownerid, watcherid);
            if (data != null && data.Count > 0)
                return true;
            return false;
        }

        [Obsolete("Renamed — use IsAccountExpiredOrLockedOut (same behavior, name matches what it actually checks).")]
        public bool IsAccountLocked(User user)
        {
            return IsAccountExpiredOrLockedOut(user);
        }

        /// <summary>
        /// True when the record has an Expiry that is set, not DateTime.MinValue and earlier than
        /// local DateTime.Now; otherwise the failed-attempt lockout decides, and it treats a
        /// missing record as not locked.
        /// </summary>
        public bool IsAccountExpiredOrLockedOut(User user)
        {
            var pexp = PasswordExpirationDao.FindByUserAndType(user, SecurityET.PasswordExpirationTypes.Server.Id);
            if (pexp != null)
            {
                if (pexp.Expiry != null && pexp.Expiry != DateTime.MinValue && pexp.Expiry < DateTime.Now) return true;
            }
            return IsLockedOutByFailedAttempts(pexp);
        }

        /// <summary>
        /// Checks only the lockout caused by failed login attempts,
        /// based on the password policy's LockOnUnsuccessLogin and TimeBeforeUnlock settings.
        /// </summary>
        public bool IsLockedOutByFailedAttempts(User user)
        {
            var pexp = PasswordExpirationDao.FindByUserAndType(user, SecurityET.PasswordExpirationTypes.Server.Id);
            return IsLockedOutByFailedAttempts(pexp);
        }

        /// <summary>
        /// Locked only when a policy exists with LockOnUnsuccessLogin, the record exists and its
        /// count is at least MaxLoginAttempts. The lock lifts on its own after TimeBeforeUnlock
        /// minutes: LastLockedOut 10:00 with 15 minutes stays locked up to 10:15 exactly and is
        /// open after it. The count is not reset here, so the next failure locks again at once;
        /// with no LastLockedOut the lock lasts until the count drops below the maximum.
        /// </summary>
        bool IsLockedOutByFailedAttempts(PasswordExpiration pexp)
        {
            if (CurrentPasswordPolicy != null && CurrentPasswordPolicy.LockOnUnsuccessLogin && pexp != null &&
                CurrentPasswordPolicy.MaxLoginAttempts <= pexp.FailedPasswordAttemptCount)
            {
                if (pexp.LastLockedOut != null)
                {
                    if (pexp.LastLockedOut.Value.AddMinutes(CurrentPasswordPolicy.TimeBeforeUnlock) < DateTime.Now.ToUtcKind()) return false;
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Expiry is LastPasswordChanged plus MaxPwdAge days, e.g. a change on day D with MaxPwdAge
        /// 90 gives D+90; null when no change is recorded (null or MinValue), there is no policy,
        /// or ExpirePwd is not true.
        /// </summary>
        public DateTime? GetPasswordExpirationDate(User user)
        {
            var pexp = PasswordExpirationDao.FindByUserAndType(user, SecurityET.PasswordExpirationTypes.Server.Id);
            if (pexp != null && pexp.LastPasswordChanged != null && pexp.LastPasswordChanged != DateTime.MinValue)
            {
                if (CurrentPasswordPolicy == null) return null;
                if (CurrentPasswordPolicy.ExpirePwd == true)
                {
                    return pexp.LastPasswordChanged.Value.AddDays(CurrentPasswordPolicy.MaxPwdAge);
                }
            }
            return null;
        }

        /// <summary>
        /// Any recorded password change returns false whatever the policy says; only accounts
        /// without one follow the policy's MustChangePwd, and a missing policy gives false.
        /// </summary>
        public bool MustChangePassword(User user)
        {
            var pexp = PasswordExpirationDao.FindByUserAndType(user, SecurityET.PasswordExpirationTypes.Server.Id);
            if (pexp != null && pexp.LastPasswordChanged != null && pexp.LastPasswordChanged != DateTime.MinValue)
            {
                return false;
            }
            if (CurrentPasswordPolicy == null) return false;
            return CurrentPasswordPolicy.MustChangePwd;
        }

        /// <summary>
        /// The warning date is MaxPwdAge minus AdvWarnExpiry days after the last change, e.g. 90
        /// and 10 give 80 days; when no change is recorded the record's Adddate is the base
        /// instead. Null without a record, a policy, WarnExpiry or either date.
        /// </summary>
        public DateTime? GetPasswordWarnExpirationDate(User user)
        {
            var pexp = PasswordExpirationDao.FindByUserAndType(user, SecurityET.PasswordExpirationTypes.Server.Id);
            if (pexp != null)
            {
                if (CurrentPasswordPolicy == null) return null;
                if (CurrentPasswordPolicy.WarnExpiry == true)
                {
                    if (pexp.LastPasswordChanged != null && pexp.LastPasswordChanged != DateTime.MinValue)
                    {
                        return
                            pexp.LastPasswordChanged.Value.AddDays(CurrentPasswordPolicy.MaxPwdAge -
                                                                   CurrentPasswordPolicy.AdvWarnExpiry);
                    }
                    if (pexp.Adddate != null)
                    {
                        return
                            pexp.Adddate.Value.AddDays(CurrentPasswordPolicy.MaxPwdAge -
                                                                   CurrentPasswordPolicy.AdvWarnExpiry);
                    }
                }
            }
            return null;
        }

        public int GetMaxLoginAttemptCount()
        {
            // Falls back to 5 attempts when no password policy exists.
            if (CurrentPasswordPolicy != null)
                return CurrentPasswordPolicy.MaxLoginAttempts;
            else return 5;
        }

        /// <summary>
        /// Returns false when the user has no Server-type record. A still-valid pending token
        /// throws PasswordResetException with the remaining time: expiry 12:00 requested at 11:40
        /// gives TimeToExpire of 20 minutes. Otherwise a new Guid valid for TokenExpirationHours
        /// replaces any old token, is saved, and is returned through token.
        /// </summary>
        public bool RequestPasswordReset(User user, out Guid? token)
        {
            token = null;
            var pexp = PasswordExpirationDao.FindByUserAndType(user, SecurityET.PasswordExpirationTypes.Server.Id);

            if (pexp == null)
                return false;

            // UtcNow is used both to compare against and to store the expiry, so both sides of the
            // check are in UTC.
            var now = DateTime.UtcNow;

            if (pexp.IsPasswordResetPending && pexp.PasswordResetTokenExpiry != null)
            {
                if (now < pexp.PasswordResetTokenExpiry.Value)
                {
                    //Another request pending
                    throw new PasswordResetException()
                              {
                                  Reason = PasswordResetException.FailReason.PasswordResetIsPending,
                                  TimeToExpire = pexp.PasswordResetTokenExpiry.Value - now
                              };
                }

            }
            pexp.PasswordResetToken = Guid.NewGuid();
            pexp.PasswordResetTokenExpiry = now.AddHours(TokenExpirationHours);

            PasswordExpirationDao.Save(pexp);

            token = pexp.PasswordResetToken;

            return true;
        }

        public PasswordExpiration GetPasswordResetToken(Guid token)
        {
            // Looks up the record by token alone; its PasswordResetTokenExpiry is not compared
            // here.
            return PasswordExpirationDao.FindPassworResetToken(token);
        }

        public PasswordExpiration GetUserPasswordExpiration(User user)
        {
            return PasswordExpirationDao
                .FindByUserAndType(user, SecurityET.PasswordExpirationTypes.Server.Id);
        }

        public void SavePasswordexpiration(PasswordExpiration pexp)
        {
            PasswordExpirationDao.Save(pexp);
        }

        /// <summary>
        /// Resets the in-memory state and persists it in one call.
        /// </summary>
        public void ResetPasswordPolicyState(PasswordExpiration pexp)
        {
            pexp.ResetPolicyState();
            PasswordExpirationDao.Save(pexp);
        }
        public User GetUserByPersonId(Guid personId)
        {
            return UserDao.GetUserByPersonId(personId);
        }

	
    }
}
