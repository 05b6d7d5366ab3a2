/*
 * Maps CoFieldValueList, one label and value choice of a CoField; its ID_3108_COFIELD column is
 * the key that CoField's ValueList collection reads, ordered by SORDER_3109.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class CoFieldValueListMapping : BaseMap<CoFieldValueList>
{
    public CoFieldValueListMapping() : base(3109, Cluster.VersionId_1, true, true)
    {
        Table("`T3109_COFIELDVALUELIST`");
        Schema("dbo");

        Map(x => x.Label, "LABEL_3109");
        Map(x => x.Value, "VALUE_3109");

        References(x => x.Field).Class<CoField>().Column("ID_3108_COFIELD").Fetch.Select();
    }
}
