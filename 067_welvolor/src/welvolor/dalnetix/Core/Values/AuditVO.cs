/*
 * Serializable audit record: which user acted, in which application, section and instance, with
 * what action, at what date and with what status, plus an optional data-check id and string
 * key/value items.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    [Serializable]
    public class AuditVO : BaseVO
    {
        public override string SyncName => "Audit";
        public UserVO User { get; set; }
        public ApplicationType Application { get; set; }
        public SectionType Section { get; set; }
        public ActionType Action { get; set; }
        public ApplicationInstanceType ApplicationInstance { get; set; }
        public DateTime Date { get; set; }
        public AuditStatusType Status { get; set; }
        public Guid? DataCheckId { get; set; }
        /// <summary>
        /// Items has no initializer, so it is null until assigned.
        /// </summary>
        public Dictionary<string, string> Items { get; set; }

        public AuditVO() { }
        public AuditVO(Guid id) : base(id) { }
    }
}
