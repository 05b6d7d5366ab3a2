/*
 * Maps InstitutionNote as a subclass stored under discriminator value 12. It adds a required owner
 * User and optional Institution and StdQnrResult references, each loaded by a separate select.
 */
using Dalnetix.Common.Domain;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
	public class InstitutionNoteMapping : SubclassMap<InstitutionNote>
	{
		public InstitutionNoteMapping()
		{
			References((InstitutionNote x) => x.Owner).Class(typeof(User)).Not.Nullable()
				.Column("ID_0001_OWNER")
				.Fetch.Select();

			References((InstitutionNote x) => x.Institution).Class(typeof(Institution))
				.Column("ID_0001_REFBE")
				.Fetch.Select();

			References((InstitutionNote x) => x.Result).Class(typeof(StdQnrResult))
				.Column("ID_0001_RELBE1")
				.Fetch.Select();

			DiscriminatorValue(12);
		}
	}
}
