/*
 * Finds print templates by role, by TO template id, by name, or by roles and a date range. All but
 * the role lookup forward to the PrintTemplateDO singleton, while the role lookup goes through the
 * links returned by PrintTemplateRoleBO.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using System.Linq;
namespace welvolor.dalnetix.Core.Objects
{
    public class PrintTemplateBO:BaseBO<PrintTemplateVO , PrintTemplateDO>
    {
        public PrintTemplateBO()
        {
        }
        public PrintTemplateBO(PrintTemplateVO pVO) : base(pVO)
        {
        }
        /// <summary>
        /// Each role link names one template. A template linked through several roles is added
        /// once, in the order of its first link, and a null link list yields an empty result.
        /// </summary>
        public static List<PrintTemplateVO> FindTemplatesForRoles(List<RoleVO> roles)
        {
            var  templateRoles = PrintTemplateRoleBO.FindForRoles(roles);
            var res = new List<PrintTemplateVO>();
            foreach (var item in templateRoles ?? Enumerable.Empty<PrintTemplateRoleVO>())
            {
                if (res.FirstOrDefault(q => q.Id == item.PrintTemplate.Id) == null)
                {
                    // Wraps the linked template so that ensureLoaded can act on it before its
                    // Values are added to the result.
                    var templateBO = new PrintTemplateBO(item.PrintTemplate);
                    templateBO.ensureLoaded();
                res.Add(templateBO.Values);
                } 
            }
            return res;

        }
        public static List<PrintTemplateVO> FindTemplatesForTOTemplate(Guid toTemplateId)
        {
            return Data.Sql.PrintTemplateDO.Instance.FindTemplatesForTOTemplate(toTemplateId);
        }
        public static List<PrintTemplateVO> FindTemplatesByName(string templateName)
        {
            return Data.Sql.PrintTemplateDO.Instance.FindTemplatesByName(templateName);
        }

        public static List<PrintTemplateVO> FindTemplatesForRolesAndDates(List<RoleVO> roles, DateTime pDateFrom, DateTime pDateTo)
        {
            return Data.Sql.PrintTemplateDO.Instance.FindTemplatesForRolesAndDates(roles, pDateFrom, pDateTo);
        }
    }
}
