/*
 * A role described by application, section and action keys, plus its own Key and Name; ET.Roles
 * looks roles up by Code and by Key.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Security.Service.Contract.DTO
{
    public class RoleDto : ObjectWithIdDto
    {
        public string ApplicationKey { get; set; }
        public string SectionKey { get; set; }
        public string ActionKey { get; set; }

        /// <summary>
        /// Joins the three keys with dots, so "app", "sec" and "edit" give "app.sec.edit"; a null
        /// part formats as empty.
        /// </summary>
        public string Code
        {
            get
            {
                return string.Format("{0}.{1}.{2}", ApplicationKey, SectionKey, ActionKey);
            }
        }

        public string Key { get; set; }
        public string Name { get; set; }
    }
}
