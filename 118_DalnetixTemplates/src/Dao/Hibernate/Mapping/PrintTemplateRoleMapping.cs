/*
 * Maps PrintTemplateRole to table T0152_PRINTTEMPLATEROLE in schema dbo, storing a Default flag
 * and two foreign keys, one to Role and one to TemplateStore.
 */
using System.Linq;
using Dalnetix.Templates.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.Templates.Dao.Hibernate.Mapping
{
    public class PrintTemplateRoleMapping : Dalnetix.Core.Dao.Hibernate.BaseMap<PrintTemplateRole>
    {
        public PrintTemplateRoleMapping()
            : base(152, Dalnetix.Core.Dao.Hibernate.Cluster.VersionId_3, true, true)
        {
            Table("`T0152_PRINTTEMPLATEROLE`");
            Schema("dbo");
            Map(x => x.Default, "DEFAULT_0152");
            // Fetch.Select loads the linked Role with a separate query rather than a join.
            References(x => x.Role)
            .Class(typeof(Role))
            .Column("ID_0096_ROLE")
            .Fetch.Select();

            References(x => x.PrintTemplate)
            .Class(typeof(TemplateStore))
            .Column("ID_0150_PRINTTEMPLATE")
            .Fetch.Select();
        }
    }
}
