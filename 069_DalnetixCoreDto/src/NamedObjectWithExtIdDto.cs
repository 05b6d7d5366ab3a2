/*
 * Adds a print name to an object with an id and external ids.
 */
using System.Runtime.Serialization;

namespace Dalnetix.Core.Dto
{
    public class NamedObjectWithExtIdDto : ObjectWithExtIdDto
    {
        [DataMember]
        public virtual string PrintName { get; set; }
    }
}
