/*
 * Position type table keyed by each member's Key, plus a shared placeholder entry.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class PositionTypes : ObjectWithIdEnumerationTable<PositionTypes, OrderedKeyNameDto>
    {
        /// <summary>
        /// Public static field whose Id is Guid.Empty; all callers share this one instance.
        /// </summary>
        public static OrderedKeyNameDto EmptyValue = new OrderedKeyNameDto()
        {
            Id = Guid.Empty,
            Name = SR.EmptyValue,
        };

        protected override string GetMemberKey(OrderedKeyNameDto member)
        {
            return member.Key;
        }
    }
}
