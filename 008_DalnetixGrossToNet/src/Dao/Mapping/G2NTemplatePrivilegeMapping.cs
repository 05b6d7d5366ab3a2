/*
 * Maps rows that pair a template with a user group, forming the child side of the template's
 * Privileges collection.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Mapping
{
    public class G2NTemplatePrivilegeMapping : BaseMap<G2NTemplatePrivilege>
    {
        public G2NTemplatePrivilegeMapping()
            : base(672, Cluster.VersionId_3, true, true)
        {
            Table("`T0672_G2N_TEMPLATE_PRIVILEGE`");
            Schema("dbo");
            
            // The template's Privileges collection reads this column and is inverse, so setting
            // Template here is what stores the pairing.
            References(x => x.Template).Class(typeof (G2NTemplate)).Column(     "ID_0670_TEMPLATE").Fetch.Select();
            References(x => x.UserGroup).Class(typeof (UserGroup)).Column(      "ID_0092_USERGROUP").Fetch.Select();
        }
    }
}
