using Dalnetix.Core.ServiceLocator;
using Dalnetix.Security.Service.Contract;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using Welvolor.Dalnetix.Common;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using welvolor.dalnetix.Communication.Messages.Server.Web;

namespace TelsaVio.Core.Objects
{
	/// <summary>
	/// Account passowrd policy.
	/// </summary>
	public class PasswordPolicyBO : IBusinessObject
	{
        #region private fields

        /// <summary>
        /// Lazily filled cache shared by every caller. It stays null while no policy can be loaded,
        /// so each later access tries the database again.
        /// </summary>
        private static PasswordPolicyBO _currentPasswordPolicy = null;

        private PasswordPolicyVO _vo = new PasswordPolicyVO();

        #endregion private fields


        #region private constructors

        /// <summary>
        /// Private, so instances come only from the static accessors, which share one cached
        /// policy.
        /// </summary>
        private PasswordPolicyBO()
		{
		}

		#endregion private constructors


		#region public properties

		/// <summary>
		/// Account password policy value object.
		/// </summary>
		public PasswordPolicyVO Values
		{
			get
			{
				return _vo;
			}

			set
			{
				_vo = value;
			}
		}

		public IValueObject ValuesVO
		{
			get
			{
				return _vo;
			}
		}

        /// <summary>
        /// Retrieves the current password policy business object
        /// </summary>
        public static PasswordPolicyBO CurrentPasswordPolicy
        {
            get
            {
                if (_currentPasswordPolicy == null)
                {
                    _currentPasswordPolicy = new PasswordPolicyBO();

                    // If loading fails, the half-filled instance is dropped here. Callers then get
                    // null rather than a policy with default values.
                    if (!_currentPasswordPolicy.findCurrentPolicy())
                    {
                        _currentPasswordPolicy = null;
                    }
                }

                return _currentPasswordPolicy;
            }
        }

        /// <summary>
        /// Retrieves the current password policy business object or a new instance if not stored in the database
        /// </summary>
        public static PasswordPolicyBO CurrentPasswordPolicyOrCreateNew 
        {
            get
            {
                // Reading CurrentPasswordPolicy first still tries a database load. The unsaved
                // fallback is written into the shared cache, so later reads of
                // CurrentPasswordPolicy return this empty instance and no longer retry the load.
                if (CurrentPasswordPolicy == null)
                {
                    _currentPasswordPolicy = new PasswordPolicyBO();
                }
                
                return _currentPasswordPolicy;
            }
        }



        #endregion public properties


        #region public methods

        /// <summary>
	    /// Stores the password policy value object in the database
	    /// </summary>
	    /// <param name="pChangeUser">Parameter is used for auditing purposes</param>
	    /// <returns>True, if VO was saved successfully; false otherwise</returns>
	    public bool save(UserVO pChangeUser)
		{
			return PasswordPolicyDO.Instance.save(_vo, pChangeUser);
		}

		/// <summary>
		/// Nov je metoda pre popd na ziskanie loginu a metode save bez parametra. Jej vyuzitie je v locale
		/// </summary>
		/// <returns></returns>
		public bool save()
		{
			UserVO user = new UserVO();
			// A fixed login is used as the audit user when no changing user is available.
			user.LoginName = "DataAdmin";

			return save(user);
		}

		#region Character Groups

		/// <summary>
		/// This method stores a password policy character group to the database.
		/// </summary>
		/// <param name="pVO"></param>
		/// <param name="pChangeUser">Parameter is used for auditing purposes</param>
		public static void saveCharGroup(CharGroupVO pVO, UserVO pChangeUser)
		{
			PasswordPolicyDO.Instance.saveCharGroup(pVO, pChangeUser);
		}

		/// <summary>
		/// This method deletes a password policy character group from the database.
		/// </summary>
		/// <param name="pVO"></param>
		/// <param name="pChangeUser">Parameter is used for auditing purposes</param>
		public static void deleteCharGroup(CharGroupVO pVO, UserVO pChangeUser)
		{
			PasswordPolicyDO.Instance.deleteCharGroup(pVO, pChangeUser);
		}

		/// <summary>
		/// Deletes a password policy-character group linking entry from the database
		/// </summary>
		/// <param name="pVO"></param>
		/// <param name="pChangeUser">Parameter is used for auditing purposes</param>
		public static void deletePolicyCharGroup(PolicyCharGroupVO pVO, UserVO pChangeUser)
		{
			PasswordPolicyDO.Instance.deletePolicyCharGroup(pVO, pChangeUser);
		}

		#endregion Character Groups
		#region Password Policy


		/// <summary>
		/// Loads the password policy value object with values from the database
		/// </summary>
		/// <returns>True, if the VO was loaded successfully; false otherwise</returns>
		public bool findCurrentPolicy()
		{
			return PasswordPolicyDO.Instance.findCurrentPolicy(_vo);
		}


		/// <summary>
		/// reinicializuje data v password policy tak, ako ci je to prvykrat stiahnute z databazy
		/// </summary>
		/// <returns></returns>
		public bool reload()
		{
			// Replaces the value object instead of refilling it. References obtained earlier
			// through Values keep the old data.
			this._vo = new PasswordPolicyVO();
			return PasswordPolicyDO.Instance.findCurrentPolicy(this._vo);
		}

		/// <summary>
		/// Loads the passwor policy from a dataset
		/// </summary>
		/// <param name="ds"></param>
		/// <returns>True, if the VO was loaded successfully; false otherwise</returns>
		public bool loadFromDataSet(DataSet ds)
		{
			// A fresh value object is created so that fields absent from the dataset do not keep
			// values from an earlier load.
			_vo = new PasswordPolicyVO();
			return PasswordPolicyDO.Instance.populateFromDataSet(_vo, ds);
		}



		/// <summary>
		/// Verifies a new password candidate against the stored current password policy<br />
		/// It is presumed that a UserBO instance is loaded with the new user settings
		/// </summary>
		/// <param name="pLoginName">Userlogin</param>
		/// <param name="pPasswordPlain">Password plaintext</param>
		/// <param name="pUnmetList">Returns CharGroupVO item, which does not meet the complexity</param>
		/// <returns></returns>
		public NewPasswordVerificationResult VerifyNewPassword(string pLoginName, string pPasswordPlain, ref List<PolicyCharGroupVO> pUnmetList)
		{
			// The hash is computed once and used for both the history lookup and the server list
			// of forbidden passwords. Both compare hashes, never the plaintext.
			string passwordHash = UserBO.HashPassword(pPasswordPlain);

            // The checks run in a fixed order: history, then complexity, then the forbidden list.
            // Only the first failure is reported. pUnmetList is filled only when the complexity
            // check runs and fails.
            if (Values.UsePasswordHistory)
            {
                if (isPasswordHashInPasswordHistory(pLoginName, passwordHash, Values.PasswordHistoryLength))
                {
                    return NewPasswordVerificationResult.PasswordExistsInHistory;
                }
            }
            
            if (Values.UseComplexityRules)
            {
                if (!passwordMeetsComplexityRequirement(pPasswordPlain, ref pUnmetList))
                {
                    return NewPasswordVerificationResult.PasswordNotComplexEnough;
                }
            }

            // server check of "forbidden passwords"
            var sec = Locator.Get<ISecurityService>("SecurityService");
            // A null forbidden list makes the comparison null, not true, so the password passes
            // this check.
            if (sec.GetEmergencySetting().Passwords?.Contains(passwordHash) == true)
            {
                return NewPasswordVerificationResult.ForbiddenPassword;
            }
            
			return NewPasswordVerificationResult.OK;
		}

		/// <summary>
		/// This method retrieves all password policy character groups from the database
		/// </summary>
		/// <returns></returns>
		public static List<CharGroupVO> GetCharGroupList()
		{
			return PasswordPolicyDO.Instance.GetCharGroupList();
		}

		#region Password History

		/// <summary>
		/// Loads the Password History for a specific Login-ID
		/// </summary>
		/// <param name="pLoginName">Login-ID to load the password history</param>
		/// <returns>List of Password-History-VOs</returns>
		public List<PasswordHistoryVO> loadPasswordHistory(string pLoginName, int pMaxHistoryDepth)
		{
			return PasswordPolicyDO.Instance.loadPasswordHistory(pLoginName, pMaxHistoryDepth);
		}

		/// <summary>
		/// Stores the complete Password-History-List for one login
		/// </summary>
		/// <param name="pList">The Password-History;<br /> Values are stored using a single transaction</param>
		/// <param name="pChangeUser">Parameter is used for auditing purposes</param>
		/// <returns></returns>
		public bool savePasswordHistory(List<PasswordHistoryVO> pList, UserVO pChangeUser)
		{
			return PasswordPolicyDO.Instance.savePasswordHistory(pList, pChangeUser);
		}

		/// <summary>
		/// Checks whether a login password has already been used or not
		/// </summary>
		/// <param name="pLoginName">Login</param>
		/// <param name="pPasswordhash">Hashed password value</param>
		/// <param name="pMaxHistoryDepth">MaxHistoryDepth to check</param>
		/// <returns>True, if password is already in password history<br />False, otherwise</returns>
		public bool isPasswordHashInPasswordHistory(string pLoginName, string pPasswordhash, int pMaxHistoryDepth)
		{
			List<PasswordHistoryVO> history = loadPasswordHistory(pLoginName, pMaxHistoryDepth);

			bool result = false;

			// Entries are compared with CompareHashedPassword rather than string equality, so the
			// comparison rule stays with UserBO. The loop stops at the first match.
			foreach (PasswordHistoryVO vo in history)
			{
				if (UserBO.CompareHashedPassword(pPasswordhash, vo.PasswordHash))
				{
					return true;
				}
			}

			return result;
		}

		#endregion Password History

		/// <summary>
		/// Gets one PasswordExpriy entry from the database
		/// </summary>
		/// <param name="pUser"></param>
		/// <param name="pPasswordExpiryType"></param>
		/// <returns></returns>
		public PasswordExpiryVO GetPasswordExpiry(UserVO pUser, PasswordExpiryTypeVO pPasswordExpiryType)
		{
			PasswordExpiryVO result = PasswordPolicyDO.Instance.GetPasswordExpiry(pUser, pPasswordExpiryType);

			if (result == null)
			{
				result = GetDefaultPasswordExpiry(pUser, pPasswordExpiryType);
			}

			return result;
		}

		private PasswordExpiryVO GetDefaultPasswordExpiry(UserVO pUser, PasswordExpiryTypeVO pPasswordExpiryType)
		{
			// DateTime.MinValue marks "not set" for every date in this class. The default entry is
			// built in memory only and is not written to the database.
			return new PasswordExpiryVO { Type = pPasswordExpiryType, UserId = pUser.Id, UnsuccesssLoginAttemptCount = 0, LastLoginAttemptDate = DateTime.MinValue, LastPasswordChangeDate = DateTime.MinValue, PasswordExpiryDate = DateTime.MinValue };
		}

		/// <summary>
		/// Gets one PasswordExpriy entry from the database
		/// </summary>
		/// <param name="pLoginName"></param>
		/// <param name="pPasswordExpiryType"></param>
		/// <returns></returns>
		public PasswordExpiryVO GetPasswordExpiryForLogin(string pLoginName, PasswordExpiryTypeVO pPasswordExpiryType)
		{
			UserBO user = new UserBO();
			if (!user.findByLogin(pLoginName))
			{
				// Returns null for an unknown login instead of a default entry, so callers must
				// handle null.
				return null;
			}

			return GetPasswordExpiry(user.Values, pPasswordExpiryType);
		}

		public static List<PasswordExpiryVO> GetPasswordExpiryList(string pLoginName)
		{
			return PasswordPolicyDO.Instance.GetPasswordExpiryList(pLoginName);
		}

		public void SavePasswordExpiryList(List<PasswordExpiryVO> pList, UserVO pChangeUser)
		{
			foreach (PasswordExpiryVO vo in pList)
			{
				savePasswordExpiry(vo, pChangeUser);
			}
		}

		/// <summary>
		/// Checks whether the maximum amount of login attempts has been exceeded or not
		/// </summary>
		/// <param name="pPasswordExpiry"></param>
		/// <returns></returns>
		public bool ExceededLoginAttempts(PasswordExpiryVO pPasswordExpiry)
		{
			if (!Values.LockAfterUnsuccessfulLoginAttempts)
			{
				return false;
			}

			// Uses >=, so with MaxLoginAttemptsCount = 3 the third failed attempt already counts
			// as exceeded.
			return pPasswordExpiry.UnsuccesssLoginAttemptCount >= Values.MaxLoginAttemptsCount;
		}

		/// <summary>
		/// Determines whether another login attempt is allowed or not, depending on the password policy and whether the max amount of logins has been exceeded or not
		/// </summary>
		/// <param name="pPasswordExpiry"></param>
		/// <returns></returns>
		public bool NewLoginAttemptAllowed(PasswordExpiryVO pPasswordExpiry)
		{
			if (!Values.LockAfterUnsuccessfulLoginAttempts)
			{
				return true;
			}

			if (ExceededLoginAttempts(pPasswordExpiry))
			{
				// Strictly greater than the wait time. With a 15-minute wait and the last attempt
				// at 10:00, a new attempt is allowed only after 10:15, not at exactly 10:15.
				return DateTime.Now.Subtract(pPasswordExpiry.LastLoginAttemptDate).TotalMinutes > Values.TimeToWaitUntilUnLockInMinutes;
			}

			return true;
		}

		public DateTime GetNewLoginAttemptDateTime(PasswordExpiryVO pPasswordExpiry)
		{
			if (!Values.LockAfterUnsuccessfulLoginAttempts)
			{
				return DateTime.Now;
			}



			// The unlock time is computed from the last attempt even when the count is below the
			// limit. The caller decides whether it is relevant.
			return pPasswordExpiry.LastLoginAttemptDate.AddMinutes(Values.TimeToWaitUntilUnLockInMinutes);
		}

		/// <summary>
		/// Saves the password expiry instance to the database
		/// </summary>
		/// <param name="pVO"></param>
		/// <param name="pChangeUser">Parameter is used for auditing purposes</param>
		public void savePasswordExpiry(PasswordExpiryVO pVO, UserVO pChangeUser)
		{
			// A null entry is skipped silently. This lets SavePasswordExpiryList pass lists that
			// contain null entries.
			if (pVO == null)
			{
				return;
			}

			PasswordPolicyDO.Instance.savePasswordExpiry(pVO, pChangeUser);
		}

		/// <summary>
		/// Updates the password expiry date of the instance in the database
		/// </summary>
		/// <param name="pVO"></param>
		/// <param name="pChangeUser">Parameter is used for auditing purposes</param>
		public static void updatePasswordExpiryDate(PasswordExpiryVO pVO, UserVO pChangeUser)
		{
			PasswordPolicyDO.Instance.updatePasswordExpiryDate(pVO, pChangeUser);
		}

		/// <summary>
		/// Sets the expiry date of a password expiry entry in the database
		/// </summary>
		/// <param name="PasswordExpirationID"></param>
		/// <param name="ExpirationDate"></param>
		public static void SetPasswordExpiryDate(Guid PasswordExpirationID, DateTime? ExpirationDate)
		{
			PasswordPolicyDO.Instance.SetPasswordExpiryDate(PasswordExpirationID, ExpirationDate);
		}

		public void ResetPasswordExpiryAfterSuccessfulLogin(PasswordExpiryVO pPasswordExpiry)
		{
			if (pPasswordExpiry == null)
			{
				return;
			}

			// Changes the object in memory only. The caller must call savePasswordExpiry to
			// persist the reset.
			pPasswordExpiry.UnsuccesssLoginAttemptCount = 0;
			pPasswordExpiry.LastLoginAttemptDate = DateTime.Now;
		}

		public void ResetPasswordExpiryAfterPasswordChange(UserVO pUser, DateTime pChangeDate, UserVO pChangeUser)
		{
			ResetPasswordExpiryAfterPasswordChange(pUser, pChangeDate, pChangeUser, false);
		}

		public void ResetPasswordExpiryAfterPasswordChange(UserVO pUser, DateTime pChangeDate, UserVO pChangeUser, bool pChangedByAdmin)
		{
			PasswordPolicyDO.Instance.ResetPasswordExpiryAfterPasswordChange(pUser, pChangeDate, pChangeUser, pChangedByAdmin);
		}

		public void UpdatePasswordExpiryAfterUnSuccessfulLogin(PasswordExpiryVO pPasswordExpiry)
		{
			if (pPasswordExpiry == null)
			{
				return;
			}

			// Changes the object in memory only. The timestamp set here is the starting point of
			// the lockout wait in NewLoginAttemptAllowed.
			pPasswordExpiry.UnsuccesssLoginAttemptCount = pPasswordExpiry.UnsuccesssLoginAttemptCount + 1;
			pPasswordExpiry.LastLoginAttemptDate = DateTime.Now;
		}

		/// <summary>
		/// Determines in how many days spin the user's password will expire
		/// </summary>
		/// <param name="pPasswordExpiry"></param>
		/// <returns></returns>
		public int DaysToExpiry(PasswordExpiryVO pPasswordExpiry)
		{
			DateTime expiryDate = DateTime.MinValue;

			// The precedence matches IsPasswordExpired. An explicit expiry date wins, then last
			// change plus the maximum age, then the full maximum age counted from now.
			if (pPasswordExpiry.PasswordExpiryDate != DateTime.MinValue)
			{
				expiryDate = pPasswordExpiry.PasswordExpiryDate;
			}
			else if (pPasswordExpiry.LastPasswordChangeDate != DateTime.MinValue)
			{
				expiryDate = pPasswordExpiry.LastPasswordChangeDate.AddDays(Values.MaxPasswordAgeInDays);
			}
			else
			{
				expiryDate = DateTime.Now.AddDays(Values.MaxPasswordAgeInDays);
			}

			// The cast truncates toward zero. 2.9 days left gives 2, and half a day past expiry
			// gives 0, not -1.
			return (int)expiryDate.Subtract(DateTime.Now).TotalDays;

		}

		/// <summary>
		/// Determines whether the user has a valid password or not, depending on the password policy configuration and the type of application type he tries to log into
		/// </summary>
		/// <param name="pPasswordExpiry"></param>
		/// <returns></returns>
		public bool IsPasswordExpired(PasswordExpiryVO pPasswordExpiry)
		{
			if (!Values.ExpirePasswords)
			{
				return false;
			}

			// With both dates unset, the password counts as expired only for the server expiry
			// type when new users must change their password on first server login.
			if (pPasswordExpiry.PasswordExpiryDate == DateTime.MinValue && pPasswordExpiry.LastPasswordChangeDate == DateTime.MinValue)
			{
				if (pPasswordExpiry.Type.IsEzenServerExpiryType && Values.NewUsersMustChangePasswordOnFirstServerLogin)
				{
					return true;
				}

				return false;
			}

			// An explicit expiry date overrides the date computed from the last change. A future
			// expiry date therefore keeps the password valid even when the change date is older
			// than the maximum age.
			if (pPasswordExpiry.PasswordExpiryDate != DateTime.MinValue)
			{
				if (pPasswordExpiry.PasswordExpiryDate < DateTime.Now)
				{
					return true;
				}

				return false;
			}

			if (pPasswordExpiry.LastPasswordChangeDate != DateTime.MinValue)
			{
				if (pPasswordExpiry.LastPasswordChangeDate.AddDays(Values.MaxPasswordAgeInDays) < DateTime.Now)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Nastavi token pre viazne APK zariadenia
		/// </summary>
		/// <returns></returns>
		public static void resetPasswordTokens(List<UserVO> pUsers, UserVO pChangeUser)
		{
			PasswordPolicyDO.Instance.resetPasswordTokens(pUsers, pChangeUser);
		}

		/// <summary>
		/// Determines whether a plaintext password meets the requirements of the password policy rules or not
		/// </summary>
		/// <param name="pPlainTextPassword">Plaintext Password value</param>
		/// <param name="pUnmetList">List of </param>
		/// <returns>True, if it meets the complexity requirements; false otherwise</returns>
		public bool passwordMeetsComplexityRequirement(string pPlainTextPassword, ref List<PolicyCharGroupVO> pUnmetList)
		{
			// When complexity rules are off, this returns before touching pUnmetList, so the list
			// keeps whatever it held before.
			if (!Values.UseComplexityRules)
			{
				return true;
			}

			bool result = true;

			// The caller's list must be non-null. It is cleared so it holds only the groups that
			// failed this call. Every group is checked, so all unmet groups are reported, not just
			// the first.
			pUnmetList.Clear();

			foreach (PolicyCharGroupVO policyCharGroupVO in Values.PolicyCharacterGroups)
			{
				int requiredCount = policyCharGroupVO.RequiredCharacterCount;
				int actualCount = 0;
				
				if (policyCharGroupVO.CharGroup.IsRegularExpression)
				{
					// For a regular expression group, the count is the number of matches, not the
					// number of characters. A pattern matching a run of digits counts "1234" once.
					actualCount = Regex.Matches(pPlainTextPassword, policyCharGroupVO.CharGroup.Characters).Count;
				}
				else
				{
					// For a plain character group, each occurrence counts, including repeats. With
					// the group "0123456789", the password "a11b" counts 2.
					actualCount = pPlainTextPassword.Count(c => policyCharGroupVO.CharGroup.Characters.Contains(c));
				}
				

				if (actualCount < requiredCount)
				{
					result = false;
					pUnmetList.Add(policyCharGroupVO);
				}
			}

			return result;
		}

		#endregion Password Policy

        #endregion public methods

        #region static methods

        public static async Task updateFromServer(MobileProxy px, UserVO localUser)
        {
	        var result =
		        await px.CallRestServiceAsync<welvolor.dalnetix.Communication.Messages.Server.Web.PasswordPoliciesResult>(
			        $"Sync/GetPasswordPolicy/{localUser.LoginName}", null, CancellationToken.None, false).ConfigureAwait(false);

	        // The server policy replaces the cached value object first, so the save that follows
	        // writes the server values. The policy is audited under the fixed login, while history
	        // and expiry entries are audited under localUser.
	        CurrentPasswordPolicyOrCreateNew.Values = result.CurrentPolicy;
	        CurrentPasswordPolicy.save();
	        CurrentPasswordPolicy.savePasswordHistory(result.History, localUser);
	        // Each expiry entry is saved one at a time. A failure partway through leaves the
	        // earlier entries stored.
	        CurrentPasswordPolicy.SavePasswordExpiryList(result.Expiry, localUser);
        }
        #endregion

        #region Enums

        /// <summary>
        /// Enum indicating the result of an attempt to verify a new password against the current password policy
        /// </summary>
        public enum NewPasswordVerificationResult
		{
			/// <summary>
			/// New Password is OK
			/// </summary>
			OK,

			/// <summary>
			/// New Password does exist in password history
			/// </summary>
			PasswordExistsInHistory,

			/// <summary>
			/// New Password does not meet complexity rules
			/// </summary>
			PasswordNotComplexEnough,

			/// <summary>
			/// Used by the server only, when the submitted hash is marked as "forbidden"
			/// </summary>
			ForbiddenPassword

		}

        #endregion Enums
    }
}
