/*
 * Wraps one user's value object and sends its loading, saving, login and password changes to the
 * user data layer, while static helpers pass list and report queries straight to that layer. Each
 * instance holds a single UserVO, and the finder and login methods often replace it wholesale, so
 * a reference taken from Values before such a call still points at the old object. Login first
 * checks the password policy's lockout and expiry state, then asks the data layer, then updates
 * and saves the expiry record. Only after a successful login does it load the person, cost
 * centers, settings, details, units and roles. Role checks read the Roles list that ReloadRoles
 * fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelsaVio.Data.Sql;
using TelsaVio.Shared;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects.Finance;
using Serilog;
using TelsaVio.Core.Objects.StaticLists;
using welvolor.dalnetix.Communication.Messages;
using welvolor.dalnetix.Common;
using welvolor.dalnetix.Core.Values;
using System.Diagnostics.CodeAnalysis;
using welvolor.dalnetix.Core.Values.RelationMap;
using welvolor.dalnetix.Core.Objects;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Summary description for User
    /// </summary>
    public class UserBO : IBusinessObject
    {
        /// <summary>
        /// Error codes reach callers as ints in ChangePasswordResult.ErrorType, so the declaration
        /// order fixes each number: UserNotAuthorized is 0, TooMuchLoginAttempts is 3 and
        /// ForbiddenPassword is 9. Inserting or reordering members changes the codes callers
        /// receive.
        /// </summary>
        public enum LoginExceptionType : byte
        {
            UserNotAuthorized,
            SynchronizationNotAllowed,
            Other,
            TooMuchLoginAttempts,
            PasswordExpired,
            LoginNameNotFoundOrDuplicate,
            PasswordExistsInHistory,
            PasswordNotComplexEnough,
            AccountLockedOut,
            ForbiddenPassword

        } //enum LoginExceptionType : byte

        #region Member Variables

        /// <summary>
        /// The one value object that every instance method reads and writes; it starts empty and is
        /// replaced by the finder and login methods.
        /// </summary>
        private UserVO _vo = new UserVO();

        /// <summary>
        /// Null until ReloadRoles runs; while it stays null, FindRole returns null and IsInRole
        /// returns false.
        /// </summary>
        public List<RoleVO> Roles { get; set; } = null;
        #endregion END Member Variables 

        #region Constructors

        public UserBO()
        {
        }//public UserBO()

        public UserBO(UserVO pVO) : this()
        {
            // A null argument is swapped for an empty value object, so later calls can dereference
            // _vo without checks.
            _vo = (pVO == null) ? new UserVO() : pVO;
        }//public UserBO(UserVO pVO)

        #endregion END Constructors

        #region IBusinessObject Members

        public UserVO Values
        {
            get
            {
                return _vo;
            }
            set
            {
                _vo = value;
            }
        }//public UserVO Values

        public IValueObject ValuesVO
        {
            get
            {
                return _vo;
            }
        }//public IValueObject ValuesVO

        /// <summary>
        /// Determines whether this instance is new.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is new; otherwise, <c>false</c>.
        /// </returns>
        public bool IsNew
        {
            get
            {
                return _vo.IsNew;
            }
        }//public bool IsNew

        /// <summary>
        /// Determines whether this instance is loaded.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is loaded; otherwise, <c>false</c>.
        /// </returns>
        public bool IsLoaded
        {
            get
            {
                return _vo.IsLoaded;
            }
        }//public bool IsLoaded

        /// <summary>
        /// Set only by loginHash, which resets it to false at the start of every attempt.
        /// </summary>
        public bool IsLoggedIn { get; private set; }

        /// <summary>
        /// Determines whether [is loaded].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is loaded]; otherwise, <c>false</c>.
        /// </returns>
        public bool ensureLoaded()
        {
            // A new, unsaved user has nothing to load, so this reports false without touching the
            // data layer.
            if (_vo.IsNew) return false;
            return _vo.IsLoaded || (find());
        }//public bool ensureLoaded

        /// <summary>
        /// Loads the cost center only on the same call that first loads the user; if the user is
        /// already loaded, it returns true without checking the cost center.
        /// </summary>
        public bool ensureLoaded(bool pLoadCostCenter)
        {
            if (_vo.IsNew) return false;
            if (!_vo.IsLoaded)
            {
                bool isFind = find();
                if (!isFind)
                    return false;
                if (pLoadCostCenter)
                {
                    EnsureCostCenterLoaded();
                }
            }
            return true;
        }//public bool ensureLoaded

        /// <summary>
        /// The pLoadAll steps run whenever the user was not yet loaded, whether or not find
        /// succeeded, and the method returns true in every case except a new user. Roles are
        /// reloaded last, so an exception there leaves the other parts loaded but Roles null.
        /// </summary>
        public bool ensureLoaded(bool pLoadCostCenter, bool pLoadAll)
        {
            if (_vo.IsNew) return false;

            if (!_vo.IsLoaded)
            {
                if (find())
                {
                    if (pLoadCostCenter)
                    {
                        EnsureCostCenterLoaded();
                    }
                }

                if (pLoadAll)
                {
                    EnsurePersonLoaded();
                    LoadAllocatedCostCenters();
                    LoadUserSettings();
                    LoadDetails();
                    loadOrgUnits();
                    LoadGeoUnits();
                    ReloadRoles();
                }
            }

            return true;
        }//public bool ensureLoaded


        /// <summary>
        /// Ignores this instance's state; the query uses only the passed manager and schedule day
        /// id.
        /// </summary>
        public DataSet listRepsForAM(UserVO vo, string pScheduledayId)
        {
            return UserDO.Instance.listRepsForAM(vo, pScheduledayId);
        }//public DataSet listRepsForAM

        /// <summary>
        /// AT: fetched from the cache now
        /// </summary>
        /// <param name="vo"></param>
        /// <returns></returns>
        [Obsolete("AT: fetched from the cache now")]
        public static ArrayList listRepsForAM(UserVO vo)
        {
            return UserDO.Instance.listRepsForAM(vo);
        }//public static ArrayList listRepsForAM

        public static List<UserVO> listSubordinatesInHistory(UserVO pAM, DateTime pFrom, DateTime pTo)
        {
            return UserDO.Instance.listSubordinatesInHistory(pAM, pFrom, pTo);
        }//public static List<UserVO> listSubordinatesInHistory(

        /// <summary>
        /// Saves the specified p change user.
        /// </summary>
        /// <param name="pChangeUser">The p change user.</param>
        /// <returns></returns>
        public bool save(UserVO pChangeUser)
        {
            // Persists the current value object; pChangeUser is passed through to the data layer
            // alongside it.
            return UserDO.Instance.save(_vo, pChangeUser);
        }//public bool save(UserVO pChangeUser)

        public bool find()
        {
            // find(Guid), find(PersonVO) and findWithDetails prepare _vo before calling this, so
            // the lookup works on the object they set up, and the result says whether a record was
            // found.
            return UserDO.Instance.find(_vo);
        }//public bool find()

        public bool findDeactivatedWithDetails()
        {
            return UserDO.Instance.findDeactivatedWithDetails(_vo);
        }

        public bool findDeactivatedWithDetailsByPerson(PersonVO pVO)
        {
            // Writes the person onto the current value object, so the person stays attached even
            // when no deactivated user is found.
            Values.Person = pVO;
            return UserDO.Instance.findDeactivatedWithDetailsByPerson(Values);
        }

        public bool findByLogin(string pLoginName)
        {
            return UserDO.Instance.findByLogin(pLoginName, _vo);
        }//public bool findByLogin(string pLoginName)

        public bool find(Guid pId)
        {

            // Discards the current value object and starts a fresh one carrying only the id.
            _vo = new UserVO(pId);
            return find();
        }//public bool find(Guid pId)

        public bool find(PersonVO pPerson)
        {
            // Starts a fresh value object with an empty id and only the person set, so the person
            // is the one criterion the lookup is given.
            _vo = new UserVO();
            _vo.SetEmptyId();
            _vo.Person = pPerson;
            return find();
        }//public bool find(PersonVO pPerson)

        public bool findWithDetails(PersonVO pPerson)
        {
            _vo = new UserVO();
            _vo.SetEmptyId();
            _vo.Person = pPerson;

            // Details are read only when the user was found.
            bool isFind = find();
            if (isFind)
                LoadDetails();
            return isFind;
        }//public bool find with details(PersonVO pPerson)

        public PersonVO findAMForUser()
        {
            return UserDO.Instance.findAMForUser(_vo);
        }//public PersonVO findAMForUser

        /// <summary>
        /// Walks from the user's person to its loaded manager, then finds the user attached to that
        /// manager's person. It returns null if either the manager load or the user lookup fails.
        /// </summary>
        public static UserVO findManagerForUser(UserVO user)
        {
            PersonBO personBO = new PersonBO(user?.Person);
            if (personBO.loadManager())
            {
                UserBO user2 = new UserBO();
                if (user2.find(user?.Person?.Manager?.Manager))
                {
                    return user2.Values;
                }
            }

            return null;
        }

        public static DataSet listAllPersonNamesUnderCostCenters()
        {
            return UserDO.Instance.listAllPersonNamesUnderCostCenters();
        }

        public UserVO LoginDomainName(string domainName)
        {
            // Replaces any prior state with a value object that holds just the domain name for the
            // data layer to look up.
            _vo = new UserVO();
            _vo.DomainName = domainName;

            var lr = UserDO.Instance.LoginDomainName(_vo);
            if (lr == LoginResult.LoggedSuccessfully)
            {
                // The full load happens only on success, but the value object is returned in every
                // case, so callers must check its state rather than assume a login.
                ensureLoaded(true, true);
            }

            return _vo;
        }

        public bool login(string pLoginName, string pPassword)
        {
            // Hashes the plain password (null stays null), fetches the server-side expiry record
            // for the login name, and reduces the detailed result to true only for a successful
            // login.
            return loginHash(pLoginName, (pPassword != null) ? HashPassword(pPassword) : null, PasswordPolicyBO.CurrentPasswordPolicy.GetPasswordExpiryForLogin(pLoginName, PasswordExpiryTypeSL.Server)) == LoginResult.LoggedSuccessfully;
        }

        public LoginResult loginHash(string pLoginName, string pPasswordHash, PasswordExpiryVO pPasswordExpiry)
        {
            // Each attempt starts from a blank value object, so a failed attempt never leaves a
            // previous user's data behind.
            _vo = new UserVO();
            IsLoggedIn = false;
            _vo.LoginName = pLoginName;
            _vo.PasswordHash = pPasswordHash;

            // Without an expiry record there is nothing to count attempts against, so the attempt
            // is refused as a bad password before the policy or the data layer is consulted.
            if (pPasswordExpiry == null)
            {
                return LoginResult.BadPassword;
            }

            // Reloads the shared policy before the attempt and expiry checks below read it.
            PasswordPolicyBO.CurrentPasswordPolicy.reload();

            // The login is blocked only when both conditions hold: a new attempt is not yet
            // allowed and the attempt count is exceeded. Either one alone lets the login proceed.
            if (!PasswordPolicyBO.CurrentPasswordPolicy.NewLoginAttemptAllowed(pPasswordExpiry) && PasswordPolicyBO.CurrentPasswordPolicy.ExceededLoginAttempts(pPasswordExpiry))
            {
                return LoginResult.TooMuchAttempts;
            }

            // Expiry is checked before the credentials, so an expired password is reported even
            // when the hash is wrong.
            if (PasswordPolicyBO.CurrentPasswordPolicy.IsPasswordExpired(pPasswordExpiry))
            {
                return LoginResult.PasswordExpired;
            }

            // This is the only step that compares the stored user with the login name and hash set
            // on _vo.
            LoginResult login = UserDO.Instance.loginHash(_vo);

            if (login == LoginResult.LoggedSuccessfully)
            {
                // IsLoggedIn is cleared at the start of each attempt, so it is true only after
                // Success.
                IsLoggedIn = true;
                PasswordPolicyBO.CurrentPasswordPolicy.ResetPasswordExpiryAfterSuccessfulLogin(pPasswordExpiry);
            }
            else if (login == LoginResult.BadPassword)
            {
                IsLoggedIn = false;
                // Only a bad password updates the expiry record here; any other failure result
                // leaves it as it was before the save below.
                PasswordPolicyBO.CurrentPasswordPolicy.UpdatePasswordExpiryAfterUnSuccessfulLogin(pPasswordExpiry);
            }

            // The expiry record is saved after every attempt that reached the data layer, whatever
            // the result.
            PasswordPolicyBO.CurrentPasswordPolicy.savePasswordExpiry(pPasswordExpiry, _vo);

            if (IsLoggedIn)
            {
                // The full load runs only after a successful login, once the expiry record is
                // already saved.
                ensureLoaded(true, true);
            }

            return login;
        }


        public static string HashPassword(string password)
        {
            // Both login and the password change send plain passwords through this, so the hashes
            // they compare come from the same function.
            return welvolor.dalnetix.Common.Utils.Cryptography.PasswordHasher.ComputeHash(password);
        }

        public bool delete(UserVO pChangeUser)
        {
            return UserDO.Instance.delete(_vo, pChangeUser);
        }//public bool delete()

        public static bool VerifyPassword(string pswPlainText, string pswHashed)
        {
            return welvolor.dalnetix.Common.Utils.Cryptography.PasswordHasher.VerifyHash(pswPlainText, pswHashed);
        }

        public static bool CompareHashedPassword(string pswHash1, string pswHash2)
        {
            // Compares the two hashes with plain ordinal string equality; two nulls compare equal.
            return pswHash1 == pswHash2;
        }

        public static List<UserVO> listAll()
        {
            return UserDO.Instance.listAll();
        }//public static List<UserVO> listAll()

        public static List<UserVO> listForBU(OrgUnitVO pBU)
        {
            return UserDO.Instance.listForBU(pBU);
        }

        public static List<UserVO> listUsersWithProductCostCenters(OrgUnitVO pBU)
        {
            return UserDO.Instance.listUsersWithProductCostCenters(pBU);
        }
        public ArrayList getOrgUnits()
        {
            // A user without a person has no units, so an empty list is returned instead of null.
            if (_vo.Person != null)
            {
                PersonBO person = new PersonBO(_vo.Person);
                // Units are fetched only when none are held yet, so an already filled list is
                // returned as it is.
                if (_vo.Person.OrgUnits == null || _vo.Person.OrgUnits.Count == 0)
                    person.loadOrgUnits();
                return person.Values.OrgUnits;
            }
            return new ArrayList();
        }

        public bool saveDetails(UserVO pChangeUser)
        {
            return UserDO.Instance.saveDetails(_vo, pChangeUser);
        }//public bool saveDetails()

        public void saveUserSetting(UserSettingVO vo, UserVO pChangeUser)
        {
            // Saves the given setting through its own business object; the user's loaded settings
            // list is not updated.
            UserSettingBO userSettingBO = new UserSettingBO(vo);
            userSettingBO.save(pChangeUser);
        }//public void saveUserSetting(

        public bool UserSetting(UserSettingVO.KeyEnum pKey)
        {
            // True when a setting with this key is present among the loaded settings.
            return GetUserSetting(pKey) != null;
        }

        public UserSettingVO GetUserSetting(UserSettingVO.KeyEnum pKey)
        {
            // Scans the settings loaded by LoadUserSettings in order, and the first match wins, so
            // any later duplicate of a key is ignored.
            foreach (UserSettingVO pl in Values.UserSettings)
            {
                if (pl.Key == pKey)
                {
                    return pl;
                }
            }
            return null;
        }

        public void LoadUserSettings()
        {
            // Replaces the whole settings list with the entries stored for this user's id under
            // the Default key.
            _vo.UserSettings = new UserSettingBO().findUserSetting(_vo.Id, UserSettingVO.KeyEnum.Default);
        }//public void LoadUserSettings()

        public void LoadAllocatedCostCenters()
        {
            // The current allocations must load; an error here propagates to the caller.
            _vo.AllocatedCostCenters = CostCenterBO.listAllocatedForRefObj(_vo);

            // Historical allocations are optional: a failure is logged and swallowed, leaving the
            // previous historical list on the value object.
            try
            {
                _vo.HistoricalAllocatedCostCenters = CostCenterBO.listAllocatedForRefObj_HistoricalOnly(_vo);
            }
            catch (Exception ex)
            {
                new BaseException("Missing Stored Procedure", ex).Log();
            }
        }//public void LoadAllocatedCostCenters()

        public void LoadDetails()
        {
            _vo.Details = UserDetailsBO.findForUser(Values);
        }//public void LoadDetails()

        public void loadOrgUnits()
        {
            new PersonBO(Values.Person, false).loadOrgUnits();
        }//public void loadOrgUnits()

        public void LoadGeoUnits()
        {
            new PersonBO(Values.Person, false).loadGeoUnits();
        }//public void LoadGeoUnits()

        public bool EnsureCostCenterLoaded()
        {
            // Returns whether the cost center referenced by the user could be loaded.
            var ccBO = new CostCenterBO(_vo.CostCenter);
            return ccBO.ensureLoaded();
        }

        public bool EnsurePersonLoaded()
        {
            var pBO = new PersonBO(Values.Person);
            return pBO.ensureLoaded(false, false, false);
        }

        public bool LoadFirstOpenDay()
        {
            ScheduleDayBO sdBO = new ScheduleDayBO();
            _vo.FirstOpenDay = sdBO.findFirstOpenForUser(_vo);

            // Success means a first open schedule day was found for this user.
            return _vo.FirstOpenDay != null;
        }//public bool LoadFirstOpenDay()

        public void setPwdHash(string pPwdHash, UserVO pChangeUser)
        {
            // The in-memory hash is updated before it is written, so it holds the new value even
            // if the save fails.
            _vo.PasswordHash = pPwdHash;
            UserDO.savePwdHash(_vo, pChangeUser);
        }//public void setPwdHash

        public static DataSet listAllSortNameTypeOrgUnitNames()
        {
            return UserDO.Instance.listAllSortNameTypeOrgUnitNames();
        }//public static DataSet listAllSortNameTypeOrgUnitNames()


        /// <summary>
        /// Change a password by someone.
        /// </summary>
        /// <param name="pNewPasswordHash">Hashed new password</param>
        /// <param name="pChangeDate"></param>
        /// <param name="pChangeUser">User who asks for change request (usually itself)</param>
        public void ChangePassword(string pNewPasswordHash, DateTime pChangeDate, UserVO pChangeUser)
        {
            // Shorthand for a change made by the user rather than an admin.
            ChangePassword(pNewPasswordHash, pChangeDate, pChangeUser, false);
        }

        /// <summary>
        /// Change a password by someone.
        /// </summary>
        /// <param name="pNewPasswordHash">Hashed new password</param>
        /// <param name="pChangeDate"></param>
        /// <param name="pChangeUser">User who asks for change request (usually itself)</param>
        /// <param name="pChangedByAdmin">whether it is changed by an admin or the user itself</param>
        public void ChangePassword(string pNewPasswordHash, DateTime pChangeDate, UserVO pChangeUser, bool pChangedByAdmin)
        {
            // The value object takes the new hash first; the data layer also receives the hash
            // separately as an argument.
            _vo.PasswordHash = pNewPasswordHash;

            UserDO.Instance.ChangePassword(_vo, pNewPasswordHash, pChangeDate, pChangeUser, pChangedByAdmin);
        }//public void ChangePassword


        public static DataSet ListForExport()
        {
            return UserDO.Instance.ListForExport();
        }

        public static List<UserVO> ListForAT(bool active = true)
        {
            return UserDO.Instance.ListForAT(active);
        }//public static List<UserVO> listForAT()

        public static List<UserVO> listAllForAT_Report(Guid pBUId)
        {
            return UserDO.Instance.listAllForAT_Report(pBUId);
        }//public static List<UserVO> listAllForAT_Report(Guid pBUId)

        public static List<UserVO> listAllForAT_Report(DateTime pDate)
        {
            return UserDO.Instance.listAllForAT_Report(pDate);
        }//public static List<UserVO> listAllForAT_Report(DateTime pDate)

        public static UserVO getUserInfoForAT(Guid pUserId)
        {
            return UserDO.Instance.getUserInfoForAT(pUserId);
        }//public static UserVO getUserInfoForAT(Guid pUserId)
        #endregion	//IBusinessObject Members

        public bool IsInRole(ApplicationType application, SectionType section, ActionType action)
        {
            // Resolves the current application instance from RoleBO and delegates.
            return IsInRole(application, section, action, RoleBO.GetApplicationInstance());
        }

        public bool IsInRole(ApplicationType application, SectionType section, ActionType action, ApplicationInstanceType appInstance)
        {
            // A null role list compares as false, so a user whose roles are not loaded is never in
            // a role.
            return FindRole(application, section, action, appInstance)?.Count > 0;
        }

        public List<RoleVO> FindRole(ApplicationType application, SectionType section, ActionType action)
        {
            return FindRole(application, section, action, RoleBO.GetApplicationInstance());
        }

        public List<RoleVO> FindRole(ApplicationType application, SectionType section, ActionType action, ApplicationInstanceType appInstance)
        {
            // Null, not an empty list, signals that roles were never loaded or that the last
            // reload failed.
            if (Roles == null)
            {
                return null;
            }
            // A role matches only when its application, section and action all equal the requested
            // ones.
            return Roles.Where(role => role.Definition.ApplicationType == application && role.Definition.SectionType == section && role.Definition.ActionType == action).ToList();
        }

        public void ReloadRoles()
        {
            try
            {
                Roles = RoleBO.ListForUser(this.Values);
            }
            catch (Exception)
            {
                // Clears the list before rethrowing, so a failed reload leaves no stale roles for
                // IsInRole to grant.
                Roles = null;
                throw;
            }
        }

        public static List<UserVO> listDoctors(List<GeoUnitVO> pGeoUnits, List<SpecializationVO> pSpecs, Guid pPersonType, string pFirstName, string pLastName)
        {
            return UserDO.Instance.listDoctors(pGeoUnits, pSpecs, pPersonType, pFirstName, pLastName);
        }

        public static List<UserVO> listUsersWithNoOrgUnits(bool pIncludeInactive)
        {
            return UserDO.Instance.listUsersWithNoOrgUnits(pIncludeInactive);
        }

        public List<GeneralNodeDto> FindRelations(UserVO owner)
        {
            return UserDO.Instance.FindRelations(Values, owner);
        }

        public static List<UserVO> ListActive()
        {
            return UserDO.Instance.ListActive();
        }

        public static ChangePasswordResult WmChangePassword(string pLoginName, string pOldPasswordEnncrypted, string pNewPasswordEncrypted, bool pVerifyNewPassword, out UserBO userBO)
        {
            // Cleared first, so the out parameter stays null on the not-found path and is set only
            // once a user is found.
            userBO = null;

            // Both passwords arrive encoded and are decoded before anything else, so a decode
            // failure surfaces before the user lookup.
            var oldPassword = welvolor.dalnetix.Common.Utils.Cryptography.Cipher.DecodeText(pOldPasswordEnncrypted);
            var newPassword = welvolor.dalnetix.Common.Utils.Cryptography.Cipher.DecodeText(pNewPasswordEncrypted);

            UserBO user = new UserBO();
            if (!user.findByLogin(pLoginName))
            {
                return new ChangePasswordResult()
                {
                    Message = "User " + pLoginName + " not found or duplicate",
                    ErrorType = (int)UserBO.LoginExceptionType.LoginNameNotFoundOrDuplicate
                };
            }
            // From here on the caller receives the found user, even if a later check rejects the
            // change.
            userBO = user;

            PasswordPolicyBO.CurrentPasswordPolicy.reload();


            // The attempt-limit check runs only when verification is requested; with
            // pVerifyNewPassword false, the attempt limits are not consulted.
            if (pVerifyNewPassword)
            {
                var pse = PasswordPolicyBO.CurrentPasswordPolicy.GetPasswordExpiryForLogin(pLoginName, PasswordExpiryTypeSL.Server);
                if (
                    !PasswordPolicyBO.CurrentPasswordPolicy.NewLoginAttemptAllowed(pse)
                    && PasswordPolicyBO.CurrentPasswordPolicy.ExceededLoginAttempts(pse)
                )
                {
                    return new ChangePasswordResult()
                    {
                        Message = "Too much login attempts",
                        ErrorType = (int)UserBO.LoginExceptionType.TooMuchLoginAttempts
                    };
                }
            }

            // Hashes the old password and compares it as a string against the stored hash, so the
            // check passes only when hashing the same text yields the stored string.
            var oldPasswordHash = HashPassword(oldPassword);
            if (!CompareHashedPassword(user.Values.PasswordHash, oldPasswordHash))
            {
                return new ChangePasswordResult()
                {
                    Message = "Invalid password",
                    ErrorType = (int)LoginExceptionType.UserNotAuthorized
                };
            }

            if (pVerifyNewPassword)
            {
                var unMetList = new List<PolicyCharGroupVO>();
                // Policy rules run only when requested, and unMetList collects the character
                // groups that the new password misses, for use in the complexity message. Any
                // result not handled by a case falls through to the change.
                switch (PasswordPolicyBO.CurrentPasswordPolicy.VerifyNewPassword(pLoginName, newPassword, ref unMetList))
                {
                    case PasswordPolicyBO.NewPasswordVerificationResult.OK:
                        break;
                    case PasswordPolicyBO.NewPasswordVerificationResult.PasswordExistsInHistory:
                        return new ChangePasswordResult()
                        {
                            Message = "Password already exists in history",
                            ErrorType = (int)LoginExceptionType.PasswordExistsInHistory
                        };
                    case PasswordPolicyBO.NewPasswordVerificationResult.PasswordNotComplexEnough:
                        return new ChangePasswordResult()
                        {
                            Message = $"Password does not meet these complexity requirements:{buildUmnetRulesString(unMetList)}",
                            ErrorType = (int)LoginExceptionType.PasswordNotComplexEnough
                        };
                    case PasswordPolicyBO.NewPasswordVerificationResult.ForbiddenPassword:
                        return new ChangePasswordResult()
                        {
                            Message = "Password cannot be set, please use another one",
                            ErrorType = (int)LoginExceptionType.ForbiddenPassword
                        };
                }
            }

            // Saves the new hash with the current local time and with the user recorded as the one
            // making the change.
            user.ChangePassword(HashPassword(newPassword), DateTime.Now, user.Values);

            // A successful result carries only the new hash; no ErrorType is set here.
            return new ChangePasswordResult()
            {
                PasswordHash = user.Values.PasswordHash
            };
        }

        public bool HasAdminTag()
        {
            // Delegates the admin-tag check for this user to the data layer.
            return UserDO.Instance.HasAdminTag(Values);
        }

        /// <summary>
        /// Joins the descriptions with commas and no spaces: groups described as Digits and Symbols
        /// give Digits,Symbols, and an empty list gives an empty string. The caller appends the
        /// result straight after the colon.
        /// </summary>
        private static string buildUmnetRulesString(List<PolicyCharGroupVO> pUnMetList)
        {
            string res = "";
            foreach (var pcgvo in pUnMetList)
            {
                if (res.Length>0)
                {
                    res += ",";
                }
                res += $"{pcgvo.CharGroup.Description}";
                
            }
            return res;
        }

    } //class UserBO : IBusinessObject
}
