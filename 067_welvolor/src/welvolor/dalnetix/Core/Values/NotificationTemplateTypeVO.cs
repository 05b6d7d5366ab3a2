/*
 * Type value fixed to the NotificationTemplateType group; the Guid constructor assigns Id after
 * the parameterless base constructor runs.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class NotificationTemplateTypeVO : TypeVO
    {
        public override TypeGroup Group
        {
            get { return TypeGroup.NotificationTemplateType; }
        }

        public NotificationTemplateTypeVO()
        {
        }

        public NotificationTemplateTypeVO(Guid pId)
        {
            Id = pId;
        }
    }
}
