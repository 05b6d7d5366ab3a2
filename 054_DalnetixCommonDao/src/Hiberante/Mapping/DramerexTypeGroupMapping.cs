/*
 * Maps DramerexTypeGroup rows of dbo table T0024_BEITYPEGROUP, with a key, a name, a sort order
 * and the types that belong to the group.
 */
using System.Linq.Expressions;
using Dalnetix.Common.Domain;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class DramerexTypeGroupMapping : BaseMap<DramerexTypeGroup>
    {
        public DramerexTypeGroupMapping()
            : base(24)
        {
            Table("`T0024_BEITYPEGROUP`");
            Schema("dbo");
            Map(x => x.Key, "KEY_0024");
            Map(x => x.Name, "NAME_0024");
            Map(x => x.Sorder, "SORDER_0024");
            // The collection is inverse with no cascade, so saving or deleting a group neither
            // writes ID_0024 nor saves or deletes its types.
            HasMany<DramerexType>(x => x.DramerexTypes).KeyColumn("ID_0024").Fetch.Select().AsBag().Inverse().Cascade.None();
        }
    }
}
