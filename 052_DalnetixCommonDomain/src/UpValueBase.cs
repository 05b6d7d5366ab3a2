/*
 * Core of a stored property value: the UpItem it belongs to, its owner, an optional Guid, a note
 * and the value as a string.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UpValueBase : Core.Domain.BaseObject
    {
        public UpValueBase() : base(){
            this.BeTypeNumber = 142;
        }
        public virtual UpItem Item { get; set; }
        public virtual User Owner { get; set; }
        public virtual Guid? Data { get; set; }
        public virtual string Note { get; set; }
        public virtual string Value { get; set; }
    }
}
