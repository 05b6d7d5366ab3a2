using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	/// <summary>
	/// Passes false as the third base argument, unlike most mappings here.
	/// </summary>
	public class PasswordHistoryMapping : BaseMap<PasswordHistory>
	{
		public PasswordHistoryMapping() : base(196u, Cluster.VersionId_1, false, true)
		{
			Table("`T0196_PASSWORDHISTORY`");
			base.Schema("dbo");
			// Changedate and Changeuser (CHANGEDATE_0196, CHANGEUSER_0196) are mapped by the base
			// with the other stamps of cluster 1; mapping them again fails the configuration.
			// Login and hash columns carry the 0090 suffix, not 0196.
			Map((PasswordHistory x) => x.Login, "LOGIN_0090");
			Map((PasswordHistory x) => x.PasswordHash, "PWDHASH_0090");
			References((PasswordHistory x) => x.User).Class(typeof(User)).Not.Nullable()
				.Column("ID_0090")
				.Fetch.Select();
		}
	}
}
