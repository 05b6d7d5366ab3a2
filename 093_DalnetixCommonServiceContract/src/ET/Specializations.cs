/*
 * Specialization table keyed by member Key, whose entries carry an external id, plus a shared
 * placeholder.
 */
using System;
using Dalnetix.Core;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class Specializations : ObjectWithIdEnumerationTable<Specializations, OrderedKeyNameWithExtIdDto>
    {
        /// <summary>
        /// Placeholder whose Id is Guid.Empty; every caller shares this one instance.
        /// </summary>
        public static OrderedKeyNameWithExtIdDto EmptyValue = new OrderedKeyNameWithExtIdDto()
        {
            Id = Guid.Empty,
            Name = SR.EmptyValue,
        };

        protected override string GetMemberKey(OrderedKeyNameWithExtIdDto member)
        {
            return member.Key;
        }
    }
}
