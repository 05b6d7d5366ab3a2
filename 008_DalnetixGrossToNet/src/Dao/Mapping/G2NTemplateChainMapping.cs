/*
 * Maps template chain rows onto table T0673. Each row references a template and stores a
 * DynFieldValue.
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
    public class G2NTemplateChainMapping : BaseMap<G2NTemplateChain>
    {
        public G2NTemplateChainMapping()
            : base(673, Cluster.VersionId_3, true, true)
        {
            Table("`T0673_G2N_TEMPLATE_CHAIN`");
            Schema("dbo");

            References(x => x.Template).Class(typeof(G2NTemplate)).Column("ID_0670_TEMPLATE").Fetch.Select();

            // Same DFITEM_VALUE_0064 column name as in the distributor-institution mapping, kept
            // as a plain value.
            Map(x => x.DynFieldValue).Column("DFITEM_VALUE_0064");
        }
    }

}
