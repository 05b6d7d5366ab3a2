/*
 * Maps a template's boundary rows onto table T0674, parallel to the discount boundaries. Each row
 * references its template and holds a minimum percentage, a minimum amount and a bonus.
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
    public class G2NTemplateBoundaryMapping : BaseMap<G2NTemplateBoundary>
    {
        public G2NTemplateBoundaryMapping()
            : base(674, Cluster.VersionId_1, true, true)
        {
            Table("`T0674_G2N_TEMPLATE_BOUNDARIES`");
            Schema("dbo");

            #region References
            // The key column is ID_0670_TEMPLATE, not ID_0670_G2N_TEMPLATE as in the discount
            // mapping.
            References(x => x.Template).Class(typeof(G2NTemplate)).Column("ID_0670_TEMPLATE").Fetch.Select();
            #endregion

            Map(x => x.MinPercentage).Column("MIN_PERCENTAGE_0674");
            Map(x => x.MinAmount).Column("MIN_AMOUNT_0674");
            // No precision or scale is set, unlike the 10/7 of the discount boundary Bonus.
            Map(x => x.Bonus).Column("BONUS_0674");
        }
    }

}
