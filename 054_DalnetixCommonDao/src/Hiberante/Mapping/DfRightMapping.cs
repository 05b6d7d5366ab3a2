/*
 * Maps DfRight rows in T0066_DFRIGHT using only raw id and value columns. Each object id column
 * (ID_0001_*) sits beside a type id column (ID_0002_*), once for the df object and once for the
 * related business object. The right itself is stored in RIGHT_0066.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Mapping.ByCode;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class DfRightMapping : BaseMap<DfRight>
    {
        public DfRightMapping() : base(66, Cluster.VersionId_1, true, true)
        {
            Table("`T0066_DFRIGHT`");
            Schema("dbo");
            Map(x => x.RelatedType).Column("ID_0002_BE");
            Map(x => x.DfObjectType).Column("ID_0002_DFOBJECT");
            Map(x => x.Right).Column("RIGHT_0066");
            Map(x => x.DfObject).Column("ID_0001_DFOBJECT");
            Map(x => x.RelatedObject).Column("ID_0001_BE");
        }
    }
}
