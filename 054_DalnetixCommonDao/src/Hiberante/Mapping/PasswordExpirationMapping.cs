/*
 * Maps PasswordExpiration onto T0195_PASSWORDEXPIRATION. It holds the last login, lockout and
 * password change dates, expiry, a failed attempt count with its window start, an approval flag, a
 * reset token with its expiry, and references to an expiry type and a User.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class PasswordExpirationMapping : BaseMap<PasswordExpiration>
	{
		public PasswordExpirationMapping() : base(195u, Cluster.VersionId_1, true, true)
		{
			// Unlike the other tables here, no schema is set and the name is not backtick-quoted,
			// so the configuration's default schema applies.
			Table("T0195_PASSWORDEXPIRATION");
			// Neither reference here sets Not.Nullable or a fetch mode, so both are nullable and
			// use the default fetch.
			References(x => x.Type, "ID_0023_EXPIRYTYPE");
			// Each of the six date columns in this mapping goes through
			// UtcDateTimeTypeWithConversion.
			Map((PasswordExpiration x) => x.LastLogin, "LASTLOGINDATE_0195").CustomType<UtcDateTimeTypeWithConversion>();
			Map((PasswordExpiration x) => x.FailedPasswordAttemptCount, "UNSUCCATTEMPTCOUNT_0195");
			Map((PasswordExpiration x) => x.LastPasswordChanged, "LASTPWDCHANGEDATE_0195").CustomType<UtcDateTimeTypeWithConversion>();
			Map((PasswordExpiration x) => x.Expiry, "EXPIRYDATE_0195").CustomType<UtcDateTimeTypeWithConversion>();
			Map((PasswordExpiration x) => x.IsApproved, "ISAPPROVED_0195");
			Map((PasswordExpiration x) => x.LastLockedOut, "LASTLOCKEDOUTDATE_0195").CustomType<UtcDateTimeTypeWithConversion>();
			Map((PasswordExpiration x) => x.FailedPasswordWindowStart, "FAILEDPASSWORD_ATTEMPT_WINDOWSTART_0195").CustomType<UtcDateTimeTypeWithConversion>();
			Map((PasswordExpiration x) => x.PasswordResetToken, "PASSWORDRESET_TOKEN_0195");
			Map((PasswordExpiration x) => x.PasswordResetTokenExpiry, "PASSWORDRESET_EXPIRE_0195").CustomType<UtcDateTimeTypeWithConversion>();
			References(x => x.User, "ID_0090");
		}
	}
}
