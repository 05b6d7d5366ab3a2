using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalnetix.Common.Business;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.ContractEntities;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.Contract.ET;
using Dalnetix.Security.Service.DTO.Helper;
using Serilog;

namespace Dalnetix.Security.Service
{
    /// <summary>
    /// Signs users in through the authentication filters, keeps the signed-in user in the identity
    /// storage and answers who the users are, which roles they hold and whose data they may see
    /// (data owners). Members that no caller uses and that need more than the entitlements give
    /// (password change and reset, user saving, OAuth) are not supported.
    /// </summary>
    public class SecurityService : ISecurityService
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<SecurityService>();

        public Entitlements Entitlements { get; set; }
        public IIdentityStorage IdentityStorage { get; set; }
        public IUserDao UserDao { get; set; }
        public IUserGroupDao UserGroupDao { get; set; }
        public IRightsCache RightsCache { get; set; }
        public DataOwnersCacheManager DataOwnersCacheManager { get; set; }
        public ISettingsProvider<EmergencyModuleSettingDto> EmergencySettingsProvider { get; set; }
        public IDao<ChainOwner> ChainOwnerDao { get; set; }

        /// <summary>
        /// Run in order by Authenticate; the first one that refuses ends the sign-in.
        /// </summary>
        public IList<IAuthenticationFilter> AuthenticationFilters { get; set; } = new List<IAuthenticationFilter>();

        /// <summary>
        /// Picked by EvaluateDataOwners through their Name, which is the context's resource name.
        /// </summary>
        public IList<DataOwnerEvaluationStrategy> DataOwnerEvaluationStrategies { get; set; } = new List<DataOwnerEvaluationStrategy>();

        public string ApplicationName { get; set; }
        public int MaxAttempts { get; set; }

        public UserDto CurrentUser => IdentityStorage?.Get() as UserDto;

        public AuthenticationResult Authenticate(string username, string password, IDictionary<string, string> details, AuthenticationScenario scenario = AuthenticationScenario.Login)
        {
            var context = new FilterContext { Username = username, Password = password, Scenario = scenario };
            details ??= new Dictionary<string, string>();
            foreach (var filter in AuthenticationFilters)
            {
                if (!filter.Process(details, context))
                {
                    Log.Information("Authentication of {User} stopped by {Filter}", context.Username, filter.GetType().Name);
                    return context.CreateResult(false);
                }
            }
            return context.CreateResult(true);
        }

        public void LogOut()
        {
            IdentityStorage.Set(null);
        }

        public void ThrowIfNotAuthenticated()
        {
            if (CurrentUser == null)
                throw new UnauthorizedAccessException("Not authenticated.");
        }

        public UserDto GetUser(Guid userid) => Entitlements.GetUser(userid)?.CreateDto();

        public UserDto GetUser(string login) => Entitlements.GetActiveUser(login)?.CreateDto();

        public UserWithCredentialsDto GetUserWithCredentials(Guid userid) => Entitlements.GetUser(userid)?.CreateUserWithCredentialsDto();

        public UserDto GetUserByPersonId(Guid personId) => Entitlements.GetUserByPersonId(personId)?.CreateDto();

        public UserDto GetUserByPersonalNo(string personalNo) => Entitlements.GetUserByPersonalNo(personalNo)?.CreateDto();

        public IList<UserDto> GetUserByEmail(string email) => Entitlements.GetUsersByEmail(email).Select(x => x.CreateDto()).ToList();

        public IEnumerable<UserDto> GetUsersInGroup(string groupName) => Entitlements.GetUsersInGroup(groupName).Select(x => x.CreateDto()).ToList();

        public IEnumerable<UserDto> GetUsersInGroup(Guid groupId) => Entitlements.GetUsersInGroup(groupId).Select(x => x.CreateDto()).ToList();

        public List<UserDto> GetUsersByPersonType(Guid? personTypeId = null) => UserDao.GetUsersByPersonType(personTypeId).Select(x => x.CreateDto()).ToList();

        public EmergencyModuleSettingDto GetEmergencySetting() => EmergencySettingsProvider.Settings;

        public DateTime? CurrentUserPasswordExpirationDate =>
            CurrentUser == null ? null : Entitlements.GetPasswordExpirationDate(Entitlements.GetUser(CurrentUser.Id));

        public DateTime? GetLastPasswordChange(Guid userId) =>
            Entitlements.GetUserPasswordExpiration(Entitlements.GetUser(userId))?.LastPasswordChanged;

        public bool IsValidPasswordResetToken(Guid token)
        {
            var pexp = Entitlements.GetPasswordResetToken(token);
            return pexp?.PasswordResetTokenExpiry != null && DateTime.UtcNow < pexp.PasswordResetTokenExpiry.Value;
        }

        public void UpdateFailureCount(string userName)
        {
            var user = Entitlements.GetActiveUser(userName);
            if (user != null)
                Entitlements.UpdateLogonStatus(user, false, Entitlements.GetMaxLoginAttemptCount());
        }

        /// <summary>
        /// A role is held when one of the user's roles has the name as its code
        /// (application.section.action).
        /// </summary>
        public bool IsUserInRole(string userName, string roleName) =>
            GetUserRoles(userName).Any(x => x.Code.Equals(roleName));

        public bool IsUserInRole(string roleName) => CurrentUser != null && IsUserInRole(CurrentUser.Login, roleName);

        public IList<RoleDto> GetUserRoles(string userName) => UserRoles.ET[userName] ?? new List<RoleDto>();

        /// <summary>
        /// The current user's roles whose code is one of the names, letter case aside.
        /// </summary>
        public IList<RoleDto> HasRoles(IEnumerable<string> rolename)
        {
            ThrowIfNotAuthenticated();
            var names = rolename.ToList();
            return GetUserRoles(CurrentUser.Login)
                .Where(r => names.Any(n => n.Equals(r.Code, StringComparison.InvariantCultureIgnoreCase)))
                .ToList();
        }

        public List<UserDto> ListUsersForRole(string roleName)
        {
            var role = Roles.ET[roleName];
            if (role == null)
                return new List<UserDto>();
            return UserDao.GetUsersForRole(role.Id)
                .Select(x => new UserDto(x.Id) { Login = x.Login, Name = x.Name, Email = x.Email, PersonId = x.PersonId ?? Guid.Empty })
                .ToList();
        }

        /// <summary>
        /// The users whose data the current user sees through his roles of that name.
        /// </summary>
        public IList<UserDto> ListRelatedUsersForRoleFromDataOwners(string roleName)
        {
            ThrowIfNotAuthenticated();
            var roles = GetUserRoles(CurrentUser.Login).Where(x => x.Code.Equals(roleName)).ToList();
            return UserDao.GetUsersForRoleFromDataOwners(roles, CurrentUser.Id).Select(x => x.CreateDto()).ToList();
        }

        /// <summary>
        /// Whether the watcher (the context's user, else the current user) may see the owner's data
        /// through the role; answers are kept in the rights cache.
        /// </summary>
        public bool IsAuthorized(string roleName, Guid ownerId, object context)
        {
            var role = Roles.ET[roleName];
            if (role == null)
            {
                Log.Warning("Unknown role {Role}", roleName);
                return false;
            }
            var watcher = Watcher(context);
            return Cached(new DataOwnerKey(role.Id, ownerId, watcher), () => Entitlements.IsAthorized(role.Id, ownerId, watcher));
        }

        public bool IsAuthorized(Guid roleInstanceId, Guid ownerId, object context)
        {
            var watcher = Watcher(context);
            return Cached(new DataOwnerKey(roleInstanceId, ownerId, watcher), () => Entitlements.IsAthorized(Guid.Empty, ownerId, watcher, roleInstanceId));
        }

        private Guid Watcher(object context)
        {
            var user = (context as AuthorizationContext)?.User;
            if (user.HasValue)
                return user.Value;
            ThrowIfNotAuthenticated();
            return CurrentUser.Id;
        }

        private bool Cached(DataOwnerKey key, Func<bool> evaluate)
        {
            var cached = RightsCache?.Get(key);
            if (cached.HasValue)
                return cached.Value;
            var result = evaluate();
            RightsCache?.Add(result, key);
            return result;
        }

        /// <summary>
        /// True when data-owner rights apply to the watcher for the role; the owners he may see are
        /// then cached for the data queries (see GetRightsInfo).
        /// </summary>
        public bool EnsureRightsAreEvaluated(string role, Guid? watcher = null)
        {
            if (!DataOwnersCacheManager.IsEnabled())
                return false;
            if (watcher == null)
            {
                ThrowIfNotAuthenticated();
                watcher = CurrentUser.Id;
            }
            if (!DataOwnersCacheManager.HasDataOwner(role, watcher.Value, out var changedate))
                return false;
            DataOwnersCacheManager.EnsureCached(role, watcher, changedate);
            return true;
        }

        /// <summary>
        /// The data-owner filter for the data queries, or null when no data-owner rights apply.
        /// </summary>
        public DataOwnerInfo GetRightsInfo(string role, Guid? watcher = null)
        {
            if (!EnsureRightsAreEvaluated(role, watcher))
                return null;
            return DataOwnerInfo.Watching(watcher ?? CurrentUser.Id).WithRole(Roles.ET[role]?.Id);
        }

        public async Task<bool> EvaluateDataOwners(DataOwnersEvaluationContext ctx)
        {
            var strategy = DataOwnerEvaluationStrategies.FirstOrDefault(x => x.Name == ctx.ResourceName);
            if (strategy == null)
            {
                Log.Error("No data owner evaluation strategy for {Resource}", ctx.ResourceName);
                return false;
            }
            return await strategy.Eval(ctx).ConfigureAwait(false);
        }

        public OperationResultDto AddUserToGroup(UserDto user, string group)
        {
            var grp = UserGroupDao.GetGroupByName(group).FirstOrDefault();
            if (grp == null)
                return OperationResultDto.FailWithMessages([$"Group {group} not found."]);
            if (!UserGroupDao.GetGroups(user.Id).Any(x => x.Group?.Id == grp.Id))
            {
                UserGroupDao.Save(new UserGroup { User = new User(user.Id), Group = grp });
                UserGroups.ET.Remove(user.Id);
                GroupUsers.ET.Remove(group);
            }
            return OperationResultDto.OK;
        }

        public UserDto ValidateUser(string userName, string password, bool isPasswordHashed = false) => throw new NotSupportedException();

        public AuthenticationResult ValidateUserWithAttempts(string userName, string password, bool isPasswordHashed = false) => throw new NotSupportedException();

        public UserDto SaveUser(UserDto user, bool autoLogin = false, bool createLicense = true, bool oauthrequired = false, bool oauthrefreshpwd = false, LicenseParameters licenseParameters = null) => throw new NotSupportedException();

        public IEnumerable<ResetPasswordResult> ResetPassword(string email, Guid? knownUserId) => throw new NotSupportedException();

        public UserAccountRestoreInformation PickupPasswordResetToken(Guid token, string newPassword = null) => throw new NotSupportedException();

        public bool ChangePassword(string userName, string oldPassword, string newPassword) => throw new NotSupportedException();

        public AuthenticationResult ChangePasswordAdvanced(string username, string oldPassword, string newPassword, IDictionary<string, string> details = null, bool oauth = false) => throw new NotSupportedException();

        /// <summary>
        /// True when the current user owns one of the chains through his roles of that name: a
        /// chain-owner row of such a role names the chain and no such row denies it.
        /// </summary>
        public bool IsChainOwner(string roleName, IEnumerable<string> chains)
        {
            ThrowIfNotAuthenticated();
            var roles = GetUserRoles(CurrentUser.Login).Where(x => x.Code.Equals(roleName)).Select(x => x.Id).ToList();
            if (roles.Count == 0)
                return false;
            var owners = ChainOwnerDao.Query().Where(x => roles.Contains(x.RoleId)).ToList();
            return chains.Any(c => owners.Any(o => o.Chain == c) && !owners.Any(o => o.Chain == c && o.Deny));
        }

        /// <summary>
        /// No data restriction date is kept for any user (no setting names one), so searches are
        /// never restricted.
        /// </summary>
        public DateTime? GetDataRestrictionDate(Guid userid) => null;

        public Task<int> HaveIBeenPwned(string password) => throw new NotSupportedException();

        public string UpdateOAuthUser(Guid userId, string newPassword, bool required = false) => throw new NotSupportedException();
    }
}
