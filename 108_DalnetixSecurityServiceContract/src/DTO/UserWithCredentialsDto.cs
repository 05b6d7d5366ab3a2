/*
 * A UserDto that also carries a password and its hash.
 */
namespace Dalnetix.Security.Service.Contract.DTO
{
    public class UserWithCredentialsDto : UserDto
    {
        public string PasswordHash { get; set; }
        public string Password { get; set; }
    }
}
