/*
 * Enumeration table of distributors keyed by their Key string; Parent lists the top-level
 * distributors, those whose own Parent is null.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.Contract.ET
{
    public class Distributors : ObjectWithIdEnumerationTable<Distributors, DistributorDto>
    {
        protected override string GetMemberKey(DistributorDto member) => member.Key;

        /// <summary>
        /// Distributors with no parent
        /// </summary>
        public List<DistributorDto> Parent => this.Data.Where(d => d.Parent == null).ToList();
    }
}
