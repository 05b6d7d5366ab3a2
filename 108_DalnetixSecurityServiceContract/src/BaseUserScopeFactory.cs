/*
 * Abstract base for user scope factories. Its static Factory slot is read by
 * BaseWebSessionlessIdentityStorage whenever there is no HTTP context, so it must be assigned
 * before then.
 */
namespace Dalnetix.Security.Service.Contract
{
    public abstract class BaseUserScopeFactory : IUserScopeFactory
    {
        public static IUserScopeFactory Factory { get; set; }

        public abstract IUserScope CurrentScope { get; set; }

        public abstract IUserScope CreateScope(Dalnetix.Security.Service.Contract.DTO.UserDto user);

        protected BaseUserScopeFactory()
        {

        }
    }
}
