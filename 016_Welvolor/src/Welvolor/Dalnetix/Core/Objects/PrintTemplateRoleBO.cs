/*
 * Maps a list of roles to their print-template role links by passing the list to the
 * PrintTemplateRoleDO singleton; other behaviour comes from BaseBO.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
namespace welvolor.dalnetix.Core.Objects
{
    public class PrintTemplateRoleBO : BaseBO<PrintTemplateRoleVO,PrintTemplateRoleDO>
    {
        public static List<PrintTemplateRoleVO> FindForRoles(List<RoleVO> roles)
        {
            return Data.Sql.PrintTemplateRoleDO.Instance.FindForRoles(roles);
        }

    }
}
