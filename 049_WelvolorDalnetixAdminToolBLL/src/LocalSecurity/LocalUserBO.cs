/*
 * Reads and changes local user accounts through the core UserBO and PasswordPolicyBO. Listing
 * turns each row of the first table returned by listAllSortNameTypeOrgUnitNames into a
 * LocalUserVO. The password and login columns that may hold DBNull become null, 0 or an empty
 * string. The other methods write expiry dates, new passwords and token resets; most of them
 * record the acting user from CreateChangeUser. Every method rethrows failures as a
 * BusinessException with the original message and inner exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.LocalSecurity;
using TelsaVio.Core.Values;
using System.Data;
using TelsaVio.Core.Objects;

namespace Welvolor.Dalnetix.AdminTool.BLL.LocalSecurity
{
    public class LocalUserBO : BaseBO
    {

        /// <summary>
        /// Logger scoped to this class; it records each successful password change.
        /// </summary>
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<LocalUserBO>();

        public static LocalUserVOCollection ListAllSortNameTypeOrgUnitNames()
        {
            try
            {
                LocalUserVOCollection returnVOs = new LocalUserVOCollection();
                foreach (DataRow row in TelsaVio.Core.Objects.UserBO.listAllSortNameTypeOrgUnitNames().Tables[0].Rows)
                {
                    LocalUserVO userVO = new LocalUserVO();
                    // Id, sort name, login, type and org unit names are cast with no DBNull check,
                    // so a null in any of them throws and is rethrown as a BusinessException.
                    userVO.Id = (Guid)row["ID_0090"];
                    userVO.PasswordExpirationID = (row["ID_0195"] != DBNull.Value) ? (Guid?)row["ID_0195"] : null;
                    userVO.SortName = (string)row["SORTNAME_0010"];
                    userVO.Login = (string)row["LOGIN_0090"];
                    userVO.Type = (string)row["NAME_0023"];
                    userVO.OrgUnits = (string)row["ORGUNIT_NAMES"];
                    // Date columns go through ToString and DateTime.Parse, so the value is
                    // formatted and parsed again using the current culture.
                    userVO.LastLoginDate = (row["LASTLOGINDATE_0195"] != DBNull.Value) ? new DateTime?(DateTime.Parse(row["LASTLOGINDATE_0195"].ToString()))
                                        : null;
                    // A missing failed-login count becomes 0, not null.
                    userVO.UnsuccessfulLoginCount = (row["UNSUCCATTEMPTCOUNT_0195"] != DBNull.Value) ? int.Parse(row["UNSUCCATTEMPTCOUNT_0195"].ToString()) : 0;
                    userVO.LastPasswordChangeDate = (row["LASTPWDCHANGEDATE_0195"] != DBNull.Value) ? new DateTime?(DateTime.Parse(row["LASTPWDCHANGEDATE_0195"].ToString())) : null;
                    userVO.PasswordExpiryDate = (row["EXPIRYDATE_0195"] != DBNull.Value) ? new DateTime?(DateTime.Parse(row["EXPIRYDATE_0195"].ToString()))
                        : null;
                    userVO.ExpiryType = (row["EXPIRY_TYPE"] != DBNull.Value) ?(string)row["EXPIRY_TYPE"] :string.Empty;
                    userVO.ChangeUser = (row["CHANGEUSER_0195"] != DBNull.Value) ? (string)row["CHANGEUSER_0195"] : string.Empty;

                    returnVOs.Add(userVO);
                }
                return returnVOs;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        /// <summary>
        /// Only the password expiry date is written, and only when it differs from the original and
        /// is not null; if the original has a date and the modified copy has none, nothing is
        /// saved.
        /// </summary>
        public static void saveLocalUserData(LocalUserVO pLocalUserModified, LocalUserVO pLocalUserOriginal)
        {
            try
            {
                UserVO user = CreateChangeUser();

                if (pLocalUserModified.PasswordExpiryDate != pLocalUserOriginal.PasswordExpiryDate && pLocalUserModified.PasswordExpiryDate!=null)
                {
                    // The expiry record is typed as PasswordExpiryTypeSL.Server and carries the
                    // new date for this user's Id.
                    PasswordExpiryVO passwdExpVO = new PasswordExpiryVO()
                    {
                        UserId = pLocalUserModified.Id,
                        Type = TelsaVio.Core.Objects.StaticLists.PasswordExpiryTypeSL.Server,
                        PasswordExpiryDate = pLocalUserModified.PasswordExpiryDate.Value
                    };

                    PasswordPolicyBO.updatePasswordExpiryDate(passwdExpVO, user);
                }
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public static NewPasswordVerificationResult SetNewPasswordForUser(LocalUserVO pLocalUser, string pPassword)
        {
            try
            {
                UserVO changeUser = CreateChangeUser();

                TelsaVio.Core.Objects.UserBO userBo = new TelsaVio.Core.Objects.UserBO(new UserVO(pLocalUser.Id));
                // Loads the user so that Values.LoginName is filled in before the policy checks
                // the password.
                userBo.ensureLoaded();

                PasswordPolicyBO policy = PasswordPolicyBO.CurrentPasswordPolicy;

                List<TelsaVio.Core.Values.PolicyCharGroupVO> policyCharGroups = new List<PolicyCharGroupVO>();
                // Starts as ForbiddenPassword, so with no current policy the password is never
                // changed and that result is returned.
                PasswordPolicyBO.NewPasswordVerificationResult result = PasswordPolicyBO.NewPasswordVerificationResult.ForbiddenPassword;
                if (policy != null)
                {
                    // The policy checks the password against the login name; the char groups it
                    // fills through ref are not used afterwards.
                    result = policy.VerifyNewPassword(userBo.Values.LoginName, pPassword, ref policyCharGroups);
                }

                switch (result)
                {
                    case PasswordPolicyBO.NewPasswordVerificationResult.PasswordExistsInHistory:
                        return NewPasswordVerificationResult.PasswordExistsInHistory;
                    case PasswordPolicyBO.NewPasswordVerificationResult.OK:
                        // Only the OK branch writes anything: it stores the hashed password with
                        // DateTime.Now as the change time, under the acting user.
                        userBo.ChangePassword(TelsaVio.Core.Objects.UserBO.HashPassword(pPassword), DateTime.Now, changeUser,true);
                        // Serilog template with positional placeholders: the acting admin login
                        // first, then the target user's login.
                        Log.Information("admintool user {0} changed password for {1}",
                            changeUser.LoginName, pLocalUser.Login);
                        return NewPasswordVerificationResult.OK;
                    case PasswordPolicyBO.NewPasswordVerificationResult.PasswordNotComplexEnough:
                        return NewPasswordVerificationResult.PasswordNotComplexEnough;
                    // Any other core result, ForbiddenPassword included, maps to
                    // ForbiddenPassword.
                    default:
                        return NewPasswordVerificationResult.ForbiddenPassword;
                }
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        
        /// <summary>
        /// Passes the expiry ID and date straight to the core; unlike the other writes here, it
        /// supplies no change user.
        /// </summary>
        public static void SetPasswordExpiryDate(Guid PasswordExpirationID, DateTime? ExpirationDate)
        {
            try
            {
                PasswordPolicyBO.SetPasswordExpiryDate(PasswordExpirationID, ExpirationDate);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public static void ResetTokens(List<Guid> pUserIds)
        {
            try
            {
                UserVO changeUser = CreateChangeUser();
                // Wraps each Id in a UserVO; an empty list is passed through as empty, and a null
                // list makes Select throw, which is rethrown as a BusinessException.
                TelsaVio.Core.Objects.PasswordPolicyBO.resetPasswordTokens(pUserIds.Select(id => new TelsaVio.Core.Values.UserVO(id)).ToList(), changeUser);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
