/*
 * Business object for notification templates; only constructors, with all behavior inherited from
 * the base class.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class NotificationTemplateBO : BaseBO<NotificationTemplateVO, NotificationTemplateDO>
    {
        public NotificationTemplateBO() : base() { }

		public NotificationTemplateBO(NotificationTemplateVO pVO) : base(pVO) { }
    }
}
