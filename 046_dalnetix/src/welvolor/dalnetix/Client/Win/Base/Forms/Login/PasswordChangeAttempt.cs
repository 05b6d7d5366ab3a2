/*
 * Outcome of a password change: success, error text, and an optional new password hash.
 */
using TelsaVio.Communication.Messages;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Login
{
	public sealed record PasswordChangeAttempt(bool Success, string Error, string PasswordHash = null);
}
