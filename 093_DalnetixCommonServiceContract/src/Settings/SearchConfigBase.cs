/*
 * Base record for a saved search configuration: name, description, type id and a read-only flag on
 * an id-bearing base.
 */
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Common.Service.Contract.Settings
{
    public class SearchConfigBase : ObjectWithIdDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid TypeId { get; set; }
        public bool IsReadOnly { get; set; }
    }
}
