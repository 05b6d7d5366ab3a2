using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// System setting: a key and its value, bound to an owner id.
    /// </summary>
    [Serializable]
    public class Setting : BaseObject
    {
        public virtual Guid Owner { get; set; }
        public virtual string Key { get; set; }
        public virtual string Value { get; set; }
    }
}
