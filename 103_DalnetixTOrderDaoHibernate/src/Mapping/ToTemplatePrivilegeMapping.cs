/*
 * Maps ToTemplatePrivilege, a link row in T0655_TOTEMPLATE_PRIVILEGE that pairs one ToTemplate
 * with one Group through two foreign keys, each loaded by a separate select.
 */
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.TOrder.Dao.Hibernate.Mapping
{
    public class ToTemplatePrivilegeMapping : BaseMap<ToTemplatePrivilege>
    {
        public ToTemplatePrivilegeMapping()
            : base(0x28F, 1, true, true)
        {
            Table("`T0655_TOTEMPLATE_PRIVILEGE`");
            Schema("dbo");
            // The key column name matches the one ToTemplate's collections use.
            References(x => x.Template)
                .Class(typeof(ToTemplate))
                .Column("ID_0650_TOTEMPLATE")
                .Fetch.Select();
            References(x => x.Group)
                .Class(typeof(Group))
                .Column("ID_0092_GROUP")
                .Fetch.Select();
        }
    }
}
