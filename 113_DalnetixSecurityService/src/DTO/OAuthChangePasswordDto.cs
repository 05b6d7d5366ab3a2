/*
 * Holds an Id with an old and a new password, all as strings.
 */
namespace Dalnetix.Security.Service.DTO
{
    public class OAuthChangePasswordDto
    {
        public string Id { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
