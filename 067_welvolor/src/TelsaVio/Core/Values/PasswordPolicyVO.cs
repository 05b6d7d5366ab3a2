using System;
using System.Collections.Generic;


namespace TelsaVio.Core.Values
{
	/// <summary>
	/// Password rules; the initialised values apply to every freshly constructed policy until
	/// overwritten.
	/// </summary>
	public class PasswordPolicyVO : BaseVO
	{
		/// <summary>
		/// Maximum password age in days GRDC25
		/// </summary>
		public int MaxPasswordAgeInDays { get; set; } = 30;

		/// <summary>
		/// Warn before expiration in days GRDC27
		/// </summary>
		public int WarnBeforeExpirationInDays { get; set; } = 3;

		/// <summary>
		/// New users must change password on first server login GRDC28
		/// </summary>
		public bool NewUsersMustChangePasswordOnFirstServerLogin { get; set; } = true;

		/// <summary>
		/// Lock after unsuccessful login attempts  GRDC29
		/// </summary>
		public bool LockAfterUnsuccessfulLoginAttempts { get; set; } = true;

		/// <summary>
		/// Maximum login attempts COUNT GRDC26
		/// </summary>
		public int MaxLoginAttemptsCount { get; set; } = 5;

		/// <summary>
		/// Time to wait until unlock (In minutes) GRDC28
		/// </summary>
		public int TimeToWaitUntilUnLockInMinutes { get; set; } = 15;

		/// <summary>
		/// List of character groups GRDC31
		/// </summary>
		public List<PolicyCharGroupVO> PolicyCharacterGroups { get; set; } = new List<PolicyCharGroupVO>();
		/// <summary>
		/// Leaves PolicyCharacterGroups as an empty list, never null.
		/// </summary>
		public PasswordPolicyVO() : base()
		{
		}
		
		/// <summary>
		/// Does not chain to a base constructor explicitly, so only Id differs from the
		/// parameterless form.
		/// </summary>
		public PasswordPolicyVO(Guid pId)
		{
			Id = pId;
		}
		
		public bool ExpirePasswords { get; set; } //GRSC24

		/// <summary>
		/// Warn before exporation GRSC26
		/// </summary>
		public bool WarnBeforeExpiration { get; set; }


		/// <summary>
		/// When false, PasswordHistoryLength should have no effect on validation.
		/// </summary>
		public bool UsePasswordHistory { get; set; }// GRSC27

		/// <summary>
		/// Password history length GRSC25
		/// </summary>
		public int PasswordHistoryLength { get; set; }

		/// <summary>
		/// Use complexity rules GRSC28
		/// </summary>
		public bool UseComplexityRules { get; set; }
	}
}
