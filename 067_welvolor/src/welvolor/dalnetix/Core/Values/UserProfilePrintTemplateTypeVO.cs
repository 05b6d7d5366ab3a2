using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Type of a print template of user profiles.
    /// </summary>
    public class UserProfilePrintTemplateTypeVO : TypeVO
    {
        public UserProfilePrintTemplateTypeVO() : base() { }
        public UserProfilePrintTemplateTypeVO(Guid pId) : base(pId) { }

        public override TypeGroup Group
        {
            get { return TypeGroup.UserProfilePrintTemplateType; }
        }
    }
}
