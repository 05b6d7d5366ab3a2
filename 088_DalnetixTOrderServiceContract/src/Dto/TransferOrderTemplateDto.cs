/*
 * Describes an order template: name, type, FSM configuration, flags, a validity date and its own
 * item list. DeepClone copies it with fresh items, and ToString shows its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class TransferOrderTemplateDto : ObjectWithIdDto
    {
        public string Name { get; set; }
        public DramerexTypeDto Type { get; set; }
        public FSMConfigDto FSMType { get; set; }
        public string FSMTypeKey { get; set; }
        public bool IsLocked { get; set; }
        public bool IsDynamic { get; set; }
        public bool HasRatios { get; set; }
        public bool AllowPromoted { get; set; }
        public IList<TransferOrderItemDto> Items { get; set; }
        public DateTime ValidTo { get; set; }

        /// <summary>
        /// Copies every field with MemberwiseClone and then, if Items is set, swaps in a new list
        /// made from each item's DeepClone. A null Items stays null, and Type and FSMType stay
        /// shared with the source.
        /// </summary>
        public TransferOrderTemplateDto DeepClone()
        {
            var dto = base.MemberwiseClone() as TransferOrderTemplateDto;
            if (dto.Items != null)
            {
                var items = Items.Select(x => x.DeepClone()).ToList();
                dto.Items = items;
            }

            return dto;
        }

        /// <summary>
        /// Returns Name, which may be null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
