/*
 * Maps Street to the quoted dbo street table, with a name, a zip and a many-to-one link to its
 * City.
 */
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    internal class StreetMapping : BaseMap<Street>
    {
        public StreetMapping() : base(115u, Cluster.VersionId_1, true, true)
        {
            Table("`T0115_STREET`");
            Schema("dbo");
            Map(x => x.Name).Column("NAME_0115");
            Map(x => x.Zip).Column("ZIP_0115");

            // The City is loaded by a separate select. Cascade.None keeps saves and deletes of a
            // street from reaching the City, so the City has to be persisted on its own.
            References(x => x.City).Column("ID_0116_CITY").Fetch.Select().Cascade.None();

        }
    }
}
