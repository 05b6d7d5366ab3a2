/*
 * Maps CoGroupBox with a key and a name, and two inverse bag collections: its field placements
 * from T3116 and its visibility rules from T3113.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class CoGroupBoxMapping : BaseMap<CoGroupBox>
{
    public CoGroupBoxMapping()
        : base(3112, Cluster.VersionId_1, true, true)
    {
        Table("`T3112_COGROUPBOX`");
        Schema("dbo");

        Map(x => x.Key, "KEY_3112");
        Map(x => x.Name, "NAME_3112");

        // Because the collection is inverse, links are written from each child's GroupBox
        // reference, not from this collection.
        HasManyActive(x => x.FieldGroupboxes, "ID_3112_COGROUPBOX", 3116)
            .Inverse()
            .Fetch.Select()
            .AsBag();

        HasManyActive(x => x.Visibility, "ID_3112_GROUPBOX", 3113)
            .Inverse()
            .Fetch.Select()
            .AsBag();
    }
}
