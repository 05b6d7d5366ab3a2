/*
 * Maps ContractNote as a subclass, so rows whose discriminator is 3100 load as ContractNote.
 */
using FluentNHibernate.Mapping;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class ContractNoteMapping : SubclassMap<Dalnetix.Contract.Domain.ContractNote>
{
	public ContractNoteMapping()
	{
		// Owner is declared not-null, unlike the Contract and State references stored in the
		// generic columns below.
		References(x => x.Owner).Class(typeof(Dalnetix.Common.Domain.User)).Not.Nullable().Column("ID_0001_OWNER").Fetch.Select();
		References(x => x.Contract).Class(typeof(Dalnetix.Contract.Dao.Contract.Domain.ContractDomain)).Column("ID_0001_REFBE").Fetch.Select();
		References(x => x.State).Class(typeof(Dalnetix.Common.Domain.DramerexType)).Column("ID_0001_RELBE1").Fetch.Select();
		DiscriminatorValue(3100);
	}
}
