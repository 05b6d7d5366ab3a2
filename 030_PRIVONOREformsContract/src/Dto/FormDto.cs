using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Dto
{
    /// <summary>
    /// One filled-in form (contract): its type, state, owner and supplier, the address it is made
    /// for, the values of its fields and its attachments. The action commands carry it.
    /// </summary>
    public class FormDto : ObjectWithIdDto
    {
        public FormDto()
        {
            // Starts with an empty list so field values can be added without a null check.
            Values = new List<FormFieldValueDto>();
        }

        public Guid TypeId { get; set; }
        public string TypeName { get; set; }
        public string TypeKey { get; set; }

        /// <summary>
        /// Null for a form that is not yet in a state.
        /// </summary>
        public Guid? StateId { get; set; }
        public string StateName { get; set; }
        public string StateKey { get; set; }

        public string Number { get; set; }

        public Guid OwnerId { get; set; }
        public string OwnerName { get; set; }
        public string OwnerEmail { get; set; }
        public string OwnerPhone { get; set; }

        /// <summary>
        /// SupplierType tells whether SupplierId is a person or an institution.
        /// </summary>
        public Guid? SupplierId { get; set; }
        public ProviderType SupplierType { get; set; }
        public string Supplier { get; set; }

        public PersonSimpleDto Person { get; set; }

        /// <summary>
        /// The form this one was created from; only its Id is needed.
        /// </summary>
        public FormDto ParentForm { get; set; }

        public Guid? AddressId { get; set; }
        public string Address { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string Zip { get; set; }

        public DateTime? Adddate { get; set; }
        public string Adduser { get; set; }
        public DateTime? Changedate { get; set; }
        public string Changeuser { get; set; }

        public IList<FormFieldValueDto> Values { get; set; }

        public IList<AttachmentDto> Attachments { get; set; }

        public bool HasAttachment => Attachments != null && Attachments.Count > 0;
    }
}
