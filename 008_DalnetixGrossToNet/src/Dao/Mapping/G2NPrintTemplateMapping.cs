/*
 * Links a G2N template to a print template and a template type on table T0686.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.GrossToNet.Dao.Mapping
{

    public class G2NPrintTemplateMapping :BaseMap<G2NPrintTemplate>
    {
        public G2NPrintTemplateMapping() : base(686, Cluster.VersionId_1, true, true)
        {
            Table("`T0686_G2N_PRINTTEMPLATE`");
            Schema("dbo");

            // PrintTemplateId stays a raw id, while G2NTemplate and TemplateType are loaded as
            // entities.
            Map(x => x.PrintTemplateId).Column("ID_0150_PRINTTEMPLATE");
            References(x => x.G2NTemplate).Class(typeof(G2NTemplate)).Column("ID_0670_G2N_TEMPLATE").Fetch.Select();
            References(x => x.TemplateType).Class(typeof(DramerexType)).Column("ID_0023_TEMPLATETYPE").Fetch.Select();
        }
    }
}
