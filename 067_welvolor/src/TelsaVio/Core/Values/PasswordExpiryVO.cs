/*
 * Holds one user's password-expiry and login-attempt state: the expiry type, the user id, three
 * dates and a failed-attempt count. All six properties are marked IncludeInVOCompare.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class PasswordExpiryVO:BaseVO
	{
		[IncludeInVOCompare]
		public PasswordExpiryTypeVO Type { get; set; }
		[IncludeInVOCompare]
		public Guid UserId { get; set; }
		[IncludeInVOCompare]
		public DateTime LastLoginAttemptDate { get; set; }
		[IncludeInVOCompare]
		public int UnsuccesssLoginAttemptCount { get; set; }
		[IncludeInVOCompare]
		public DateTime LastPasswordChangeDate { get; set; }
		[IncludeInVOCompare]
		public DateTime PasswordExpiryDate { get; set; }
	}
}
