/*
 * Attaches a string dynamic-field value to a G2N template as one of its chain entries.
 */
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NTemplateChain : BaseObject
    {
        public G2NTemplateChain()
        {
            BeTypeNumber = 673;
        }

        public G2NTemplateChain(Guid id)
        {
            Id = id;
        }

        public virtual G2NTemplate Template { get; set; }

        public virtual string DynFieldValue { get; set; }
    }
}
