/*
 * Maps a discount's distributor and institution assignments onto table T0681. Each row references
 * the discount, a distributor, a bill-to distributor and an institution. It keeps an institution
 * code for each distributor side, plus DynFieldId and DynFieldValue as plain columns.
 */
using System.Linq;
using FluentNHibernate.Mapping;
using NHibernate.Criterion;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.GrossToNet.Dao.Mapping
{
    public class G2NDiscountDistribInstMapping : BaseMap<G2NDiscountDistribInst>
    {
        public G2NDiscountDistribInstMapping()
            : base(681, Cluster.VersionId_3, true, true)
        {
            Table("`T0681_G2N_DISCOUNT_DISTRIB_INST`");
            Schema("dbo");

            #region References
            References(x => x.Discount).Class(typeof(G2NDiscount)).Column("ID_0680_G2N_DISCOUNT").Fetch.Select();
            References(x => x.Distributor).Class(typeof(Distributor)).Column("ID_5010_DISTRIBUTOR").Fetch.Select();
            // Second reference to Distributor; only the _BILLTO column separates it from
            // Distributor above, so swapping the columns swaps the two roles.
            References(x => x.BillToDistributor).Class(typeof(Distributor)).Column("ID_5010_DISTRIBUTOR_BILLTO").Fetch.Select();
            References(x => x.Institution).Class(typeof(Institution)).Column("ID_0012_INSTITUTION").Fetch.Select();
            #endregion

            Map(x => x.DistributorInstitutionCode).Column("DISTRIB_INST_CODE_0681");
            Map(x => x.BillToDistributorInstitutionCode).Column("DISTRIB_INST_CODE_BILLTO_0681");
            // These columns carry the 0064 and 0061 suffixes and are mapped as raw values, so no
            // related entity is loaded.
            Map(x => x.DynFieldValue).Column("DFITEM_VALUE_0064");
            Map(x => x.DynFieldId).Column("ID_0061_DFITEM");
        }
    }
}
