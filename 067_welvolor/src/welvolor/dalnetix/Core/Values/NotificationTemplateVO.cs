/*
 * Keyed template text with a NotificationTemplateTypeVO type.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class NotificationTemplateVO : BaseVO
    {
        #region Constructor

        /// <summary>
        /// Gives every parameterless instance a fresh random Guid; the other constructor uses the
        /// caller's id instead.
        /// </summary>
        public NotificationTemplateVO()
            : base()
        {
            Id = Guid.NewGuid();
        }

        public NotificationTemplateVO(Guid pId)
        {
            Id = pId;
        }

        #endregion

        #region Properties

        public string Key { get; set; }

        public string Template { get; set; }

        public NotificationTemplateTypeVO Type { get; set; }

        #endregion
    }
}
