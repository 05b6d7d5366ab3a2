/*
 * Maps the template item entity to a quoted table in the dbo schema, linking each item to its
 * template and a product and storing a price plus two bonus and margin pairs.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Mapping
{
    public class G2NTemplateItemMapping : BaseMap<G2NTemplateItem>
    {
        public G2NTemplateItemMapping()
            : base(671, Cluster.VersionId_1, true, true)
        {
            Table("`T0671_G2N_TEMPLATE_ITEM`");
            Schema("dbo");
            
            // This column is the key that the template mapping's Items collection reads, so the
            // two sides share one foreign key.
            References(x => x.Template).Class(typeof (G2NTemplate)).Column("ID_0670_TEMPLATE").Fetch.Select();
            References(x => x.Product).Class(typeof(Dalnetix.Common.Domain.Product)).Column("ID_0600_PRODUCT").Fetch.Select();

            Map(x => x.Price, 	 	     "PRICE_0671");
            // Precision 10 with scale 7 leaves three digits before the point: 123.4567890 fits,
            // but 1234.5 does not.
            Map(x => x.MaxBonus1, 	 	 "MAXBONUS1_0671").Precision(10).Scale(7);
            Map(x => x.MinMargin1, 		 "MINMARGIN1_0671");
            Map(x => x.MaxBonus2, 	 	 "MAXBONUS2_0671").Precision(10).Scale(7);
            Map(x => x.MinMargin2, 		 "MINMARGIN2_0671");
        }

    }
}
