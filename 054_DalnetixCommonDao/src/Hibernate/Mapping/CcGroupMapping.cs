/*
 * Maps a group record with a name, a number, three id numbers, a company code and a corporate
 * value. Each is a plain column, and no references to other entities are declared.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using FluentNHibernate.Mapping;

namespace Dalnetix.Common.Dao.Hibernate.Mapping
{
    public class CcGroupMapping : BaseMap<CcGroup>
    {
        public CcGroupMapping()
            : base(701, Cluster.VersionId_1)
        {
            Table("`T0701_CCGROUP`");
            Schema("dbo");
            Map(x => x.Name, "NAME_0701");
            Map(x => x.No, "NO_0701");
            Map(x => x.Idno1, "IDNO1_0701");
            Map(x => x.Idno2, "IDNO2_0701");
            Map(x => x.Idno3, "IDNO3_0701");
            Map(x => x.CompCode, "COMPCODE_0701");
            Map(x => x.Corporate, "CORPORATE_0701");
        }
    }
}
