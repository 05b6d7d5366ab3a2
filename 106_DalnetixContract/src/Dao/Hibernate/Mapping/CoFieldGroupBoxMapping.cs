/*
 * Maps the T3116 link rows that place a CoField in a CoGroupBox with a sort order; CoFieldMapping
 * and CoGroupBoxMapping reach these rows through their collections keyed on 3116.
 */
using System.Linq;

using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

public class CoFieldGroupBoxMapping : BaseMap<CoFieldGroupBox>
{
    public CoFieldGroupBoxMapping() : base(3116, Cluster.VersionId_3, true, true)
    {
        Table("`T3116_COFIELDGROUPBOX`");
        Schema("dbo");

        Map(x => x.Sorder, "SORDER_3116");

        References(x => x.GroupBox).Class(typeof(CoGroupBox)).Column("ID_3112_COGROUPBOX").Fetch.Select();
        References(x => x.Field).Class(typeof(CoField)).Column("ID_3108_COFIELD").Fetch.Select();
    }
}
