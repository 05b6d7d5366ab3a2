/*
 * Record pairing a Group with a ToTemplate; the Guid constructor chains to the default one, so
 * type number 655 is set before Id.
 */
using System;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    [Serializable]
    public class ToTemplatePrivilege : BaseObject
    {
        public ToTemplatePrivilege()
        {
            BeTypeNumber = 655;
        }

        public ToTemplatePrivilege(Guid id) : this()
        {
            Id = id;
        }

        public virtual Group Group { get; set; }
        public virtual ToTemplate Template { get; set; }
    }
}
