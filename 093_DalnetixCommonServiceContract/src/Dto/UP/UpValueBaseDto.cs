/*
 * Base UP value holding an item, an optional owner, a string value, a file path and an optional
 * binary id.
 */
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Common.Service.Contract.Dto.UP
{
    public class UpValueBaseDto : ObjectWithIdDto
    {
        public UpItemDto Item { get; set; }

        public Guid? OwnerId { get; set; }

        public string Value { get; set; }

        public string FilePath { get; set; }

        public Guid? BinaryId { get; set; }

        /// <summary>
        /// Reads Item.Id, or Guid.Empty when Item is null; setting creates an empty Item if needed,
        /// so assigning an id always leaves Item non-null and writes into whatever Item instance is
        /// held.
        /// </summary>
        public Guid UpItemId
        {
            get => Item?.Id ?? Guid.Empty;
            set
            {
                if (Item == null)
                {
                    Item = new UpItemDto();
                }
                Item.Id = value;
            }
        }
    }
}
