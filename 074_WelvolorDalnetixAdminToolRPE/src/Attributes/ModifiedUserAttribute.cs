/*
 * Attribute holding a ModifiedStatus flags value that starts as All and can be changed by the
 * constructor or the setter.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.RPE.Attributes
{
    /// <summary>
    /// With no AttributeUsage declared, the default usage rules apply, so it can be placed on any
    /// target, once per element.
    /// </summary>
    public class ModifiedUserAttribute : Attribute
    {
        private ModifiedStatus modifiedStatuses = ModifiedStatus.All;

        public ModifiedUserAttribute() { }

        public ModifiedUserAttribute(ModifiedStatus modifiedStatuses)
        {
            this.modifiedStatuses = modifiedStatuses;
        }

        public ModifiedStatus ModifiedStatuses
        {
            get { return modifiedStatuses; }
            set { modifiedStatuses = value; }
        }
    }
}
