/*
 * Builds a role group from an existing ATRoleVO by copying only its Name, Description and
 * Definition.
 */
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    [Serializable]
    public class RoleGroupVO : ATRoleVO
    {
        public RoleGroupVO(ATRoleVO pRole)
        {
            Name = pRole.Name;
            Description = pRole.Description;
            Definition = pRole.Definition;
        }
    }
}
