/*
 * Maps ExtraData rows in T0004_EXTRADATA: a key, an Idno1, a data payload and an owner id.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Mapping.ByCode;


namespace Dalnetix.Common.Dao.Hiberante.Mapping
{
    public class ExtraDataMapping : BaseMap<ExtraData>
    {
        public ExtraDataMapping() : base(4, Cluster.VersionId_1, true, true)
        {
            Table("`T0004_EXTRADATA`");
            Schema("dbo");
            Map(x => x.Key).Column("KEY_0004");
            Map(x => x.Idno1).Column("IDNO1_0004");
            // Length int.MaxValue raises the limit above NHibernate's default string length, so
            // large Data payloads are not cut to that default.
            Map(x => x.Data).Column("DATA_0004").Length(int.MaxValue);
            Map(x => x.Owner).Column("ID_0001_OWNER");
        }
    }
}
