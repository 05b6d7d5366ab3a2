/*
 * Creates user scopes and exposes the current one as a settable property.
 */
namespace Dalnetix.Security.Service.Contract
{
    public interface IUserScopeFactory
    {
        IUserScope CreateScope(Dalnetix.Security.Service.Contract.DTO.UserDto user);

        IUserScope CurrentScope { get; set; }

    }
}
