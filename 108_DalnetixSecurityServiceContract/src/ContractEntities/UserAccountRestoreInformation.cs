/*
 * Holds a user name, password and last login that are set only through the constructor, because
 * every setter is private; ISecurityService.PickupPasswordResetToken returns it.
 */
using System;

namespace Dalnetix.Security.Service.Contract.ContractEntities
{
    public class UserAccountRestoreInformation
    {
        public string UserName { get; private set; }
        public string Password { get; private set; }
        public DateTime? LastLogin { get; private set; }

        public UserAccountRestoreInformation(string userName, string password, DateTime? lastLogin)
        {
            UserName = userName;
            Password = password;
            LastLogin = lastLogin;
        }
    }
}
