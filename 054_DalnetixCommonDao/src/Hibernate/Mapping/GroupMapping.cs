/*
 * Maps Group to dbo.T0092_GROUP with its name and its UserGroups collection.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class GroupMapping : BaseMap<Group>
    {
        public GroupMapping() : base(92, Cluster.VersionId_1, true, true)
        {
            Table("`T0092_GROUP`");
            Schema("dbo");
            
            Map(x => x.Name, "NAME_0092");

            // Inverse leaves the ID_0092_GROUP key to the UserGroup side, so changing this bag
            // alone does not set the key; Fetch.Select loads it with its own query.
            HasMany(x => x.UserGroups).KeyColumn("ID_0092_GROUP").Inverse().Fetch.Select().AsBag();
        }
    }
}
