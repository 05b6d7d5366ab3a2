/*
 * Declares the security service. It covers authentication and password handling, user and group
 * lookups, role and data-owner authorization, and a few settings queries. Results come back as
 * this namespace's DTOs and contract entities, with AuthenticationResult reporting the outcome of
 * login and password-change calls.
 */
using Dalnetix.Security.Service.Contract.DTO;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.ContractEntities;
using Dalnetix.Security.Service.Contract.Dto;

namespace Dalnetix.Security.Service.Contract
{
    public interface ISecurityService
    {
        string ApplicationName { get; set; }

        /// <summary>
        /// Scenario defaults to Login, the only scenario FilterContext.DeriveResultCode can map to
        /// PasswordExpired.
        /// </summary>
        AuthenticationResult Authenticate(string username, string password, IDictionary<string, string> details, AuthenticationScenario scenario= AuthenticationScenario.Login);
        int MaxAttempts { get; set; }

        UserDto ValidateUser(string userName, string password, bool isPasswordHashed=false);
        AuthenticationResult ValidateUserWithAttempts(string userName, string password, bool isPasswordHashed=false);

        void LogOut();

        OperationResultDto AddUserToGroup(UserDto user, string group);

        /// <summary>
        /// Only user is required; the flags and licenseParameters, whose ValidFrom defaults to
        /// today, all have defaults.
        /// </summary>
        UserDto SaveUser(UserDto user, bool autoLogin = false,bool createLicense =true,bool oauthrequired=false, bool oauthrefreshpwd=false, LicenseParameters licenseParameters=null  );

        void UpdateFailureCount(string userName);

        UserDto GetUser(Guid userid);
        UserDto GetUser(string login);

        UserWithCredentialsDto GetUserWithCredentials(Guid userid);
        UserDto GetUserByPersonId(Guid personId);

        IEnumerable<UserDto> GetUsersInGroup(string groupName);

        IEnumerable<UserDto> GetUsersInGroup(Guid groupId);

        /// <summary>
        /// Returns a sequence, so one email can yield several ResetPasswordResult entries;
        /// knownUserId may be null.
        /// </summary>
        IEnumerable<ResetPasswordResult> ResetPassword(string email, Guid? knownUserId );

        bool IsUserInRole(string userName, string roleName);

        /// <summary>
        /// The two overloads name the role either by string or by role instance Guid; both take an
        /// owner Guid and an optional untyped context.
        /// </summary>
        bool IsAuthorized(string roleName, Guid ownerId, object context = null);

        bool IsAuthorized(Guid roleInstanceId, Guid ownerId, object context = null);

        bool IsUserInRole(string roleName);
        System.Collections.Generic.IList<RoleDto> HasRoles(IEnumerable<string> rolename);
        System.Collections.Generic.IList<RoleDto> GetUserRoles(string userName);

        System.Collections.Generic.List<UserDto> ListUsersForRole(string roleName);
        System.Collections.Generic.IList<UserDto> ListRelatedUsersForRoleFromDataOwners(string roleName);

        UserDto CurrentUser { get; }

        void ThrowIfNotAuthenticated();
        DateTime? CurrentUserPasswordExpirationDate { get; }
        DateTime? GetLastPasswordChange(Guid userId);

        /// <summary>
        /// Takes a reset token and an optional new password and returns the account's
        /// UserAccountRestoreInformation.
        /// </summary>
        UserAccountRestoreInformation PickupPasswordResetToken(Guid token, string newPassword = null);
        bool IsValidPasswordResetToken(Guid token);

        bool ChangePassword(string userName, string oldPassword, string newPassword);
        AuthenticationResult ChangePasswordAdvanced(string username, string oldPassword, string newPassword, IDictionary<string,string> details=null, bool oauth =false);

        System.Collections.Generic.IList<UserDto> GetUserByEmail(string email);

        bool IsChainOwner(string roleName, IEnumerable<string> chains);

        List<UserDto> GetUsersByPersonType(Guid? personTypeId = null);

        EmergencyModuleSettingDto GetEmergencySetting();

        UserDto GetUserByPersonalNo(string personalNo);
        DateTime? GetDataRestrictionDate(Guid userid);

        Task<int> HaveIBeenPwned(string password);

        string UpdateOAuthUser(Guid userId, string newPassword, bool required = false);

        /// <summary>
        /// Takes a context built with DataOwnersEvaluationContext's fluent methods and completes
        /// asynchronously with a bool.
        /// </summary>
        Task<bool> EvaluateDataOwners(DataOwnersEvaluationContext ctx);

        bool EnsureRightsAreEvaluated(string role, Guid? watcher = null);

        DataOwnerInfo GetRightsInfo(string role, Guid? watcher = null);
    }
}
