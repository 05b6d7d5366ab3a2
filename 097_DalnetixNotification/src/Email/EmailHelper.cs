/*
 * Checks whether a string parses as a mail address, returning false instead of throwing.
 */
using System.Net.Mail;

namespace Dalnetix.Notification.Email
{
	public static class EmailHelper
	{
		public static bool IsValidEmail(string email)
		{
			try
			{
				var addr = new MailAddress(email);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
