/*
 * A Login with an old and a new password, all plain strings.
 */
namespace WebClient.Mobile.Queries.Sync
{
    public class ChangePasswordQuery
    {
        public string Login { get; set; }
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
