/*
 * Persistent translation entity holding a key, a value and a language. Its type number is set to
 * 40, the same number the mapping passes to its base.
 */
using Dalnetix.Core.Domain;

namespace Dalnetix.Resources.Domain
{
    public class Translation : BusinessEntity
    {
        public Translation()
        {
            BeTypeNumber = 40;
        }

        public Translation(Guid id): this()
        {
            Id = id;
        }

        public virtual string Key { get; set; }

        public virtual string Value { get; set; }

        public virtual string Language { get; set; }
    }
}
