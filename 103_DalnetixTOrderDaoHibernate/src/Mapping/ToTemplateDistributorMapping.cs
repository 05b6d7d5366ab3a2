/*
 * Maps ToTemplateDistributor to table T0657_TOTEMPLATE_DISTRIBUTOR in dbo, each row pairing a
 * distributor key with a template key.
 */
using FluentNHibernate.Automapping;
using FluentNHibernate.Mapping;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class ToTemplateDistributorMapping : BaseMap<ToTemplateDistributor>
    {
        public ToTemplateDistributorMapping()
            : base(657u, Cluster.VersionId_1, true, true)
        {
            Table("`T0657_TOTEMPLATE_DISTRIBUTOR`");
            Schema("dbo");

            #region Property
            // Both keys use Map rather than References, so they load as plain column values and no
            // Distributor or ToTemplate entity is fetched.
            Map(x => x.Distributor).Column("ID_5010_DISTRIBUTOR");
            Map(x => x.ToTemplate).Column("ID_0650_TOTEMPLATE");
            #endregion
        }
    }
}
