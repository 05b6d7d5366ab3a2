/*
 * Assigns a print template to a role and stores an integer Default value alongside. The Guid
 * constructor only presets Id.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class PrintTemplateRoleVO : BaseVO
    {
        private PrintTemplateVO _printTemplate;
        private RoleVO _role;
        /// <summary>
        /// Stored as an int rather than a bool, so the property accepts any integer without a
        /// check.
        /// </summary>
        private int _default;

        public PrintTemplateRoleVO()
        {

        }

        public PrintTemplateRoleVO(Guid pId)
        {
            Id = pId;
        }

        public PrintTemplateVO PrintTemplate
        {
            get { return _printTemplate; }
            set { _printTemplate = value; }
        }

        public RoleVO Role
        {
            get { return _role; }
            set { _role = value; }
        }

        public int Default
        {
            get { return _default; }
            set { _default = value; }
        }
    }
}
