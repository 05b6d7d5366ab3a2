using System;
using System.Xml.Serialization;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class SysInfo : BaseObject
    {
        /// <summary>
        /// Every new record starts active with the default origin; callers override Flag or Origin only when
        /// they need something else.
        /// </summary>
        public SysInfo()
        {
            this.Flag = ObjectState.Active;
            this.Origin = ObjectOrigin.Default;
        }

        public virtual string Data { get; set; }

        public virtual string Description { get; set; }

        public virtual string Key { get; set; }

        public virtual string Value { get; set; }
    }
}
