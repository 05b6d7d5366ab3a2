/*
 * Named tag whose constructor sets type number 7; SeeAll is a plain flag that defaults to false.
 */
using System;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class Tag : Core.Domain.BaseObject
    {
        public Tag()
            : base()
        {
            this.BeTypeNumber = 7;
        }

        public virtual string Name { get; set; }
        public virtual bool SeeAll { get; set; }
    }
}
