/*
 * Holds a user's Id, first name, last name, email, phone and password, all as plain strings.
 */
namespace Dalnetix.Security.Service.DTO
{
    public class OAuthUserDto
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Password { get; set; }
    }
}
