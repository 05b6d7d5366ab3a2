/*
 * Records one stored password hash for a user id and login name.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class PasswordHistoryVO:BaseVO
	{
		public Guid UserId { get; set; }
		public string LoginName { get; set; }
		public string PasswordHash { get; set; }
	}
}
