/*
 * Mapped link between a DramerexType and a Group, with optional EditFrom and EditTo dates.
 * CoTypeInGroupDao.FindByGroups filters these rows by group id.
 */
using System;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class CoTypeInGroup : BaseObject
    {
        public CoTypeInGroup()
        {
            BeTypeNumber = 3121;
        }

        public virtual DramerexType Type { get; set; }
        public virtual Group Group { get; set; }
        public virtual DateTime? EditFrom { get; set; }
        public virtual DateTime? EditTo { get; set; }
    }
}
