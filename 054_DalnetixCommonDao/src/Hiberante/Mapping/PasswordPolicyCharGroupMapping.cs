/*
 * Maps PasswordPolicyCharGroup onto dbo T0199_POLICYCHARGROUP. It pairs a required PasswordPolicy
 * with a CharGroup and stores a character count in CHARCOUNT_0199.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class PasswordPolicyCharGroupMapping : BaseMap<PasswordPolicyCharGroup>
	{
		public PasswordPolicyCharGroupMapping()
			: base(199u, Cluster.VersionId_1, false, true)
		{
			Table("`T0199_POLICYCHARGROUP`");
			base.Schema("dbo");
			References(x => x.Policy).Class(typeof(PasswordPolicy)).Not.Nullable()
				.Column("ID_0198_POLICY")
				.Fetch.Select();
			// Not.LazyLoad loads the CharGroup together with the row instead of through a proxy;
			// the reference may still be null.
			References(x => x.Group).Class(typeof(CharGroup)).Not.LazyLoad()
				.Column("ID_0197_CHARGROUP");
			Map(x => x.CharacterCount, "CHARCOUNT_0199");
		}
	}
}
