/*
 * Links a G2N template to a print template id and to the DramerexType template type that the print
 * template serves.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NPrintTemplate : BaseObject
    {
        public G2NPrintTemplate() => this.BeTypeNumber = 686;

        public virtual Guid PrintTemplateId { get; set; }

        public virtual G2NTemplate G2NTemplate { get; set; }

        public virtual DramerexType TemplateType { get; set; }
    }
}
