/*
 * An entry target identified by TargetId, with a display name, Ico value and integer Type.
 */
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.ExpenseDiary.Service.Contract.Dto
{
    public class EdEntryTargetDto: ObjectWithIdDto
    {
        public virtual Guid TargetId { get; set; }
        public virtual string Name { get; set; }
        public virtual string Ico { get; set; }
        public virtual int Type { get; set; }
    }
}
