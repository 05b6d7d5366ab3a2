/*
 * Two DTOs for a list of text values that each carry a Guid id, wrapped in one List property.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.ExpenseDiary.Service.Contract.Dto
{
    public class EdDescriptionListItemDto
    {
        public Guid Id { get; set; }
        public String Value { get; set; }
    }

    public class EdDescriptionListDto
    {
        public IList<EdDescriptionListItemDto> List { get; set; }
    }
}
