using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using PRIVONOR.Core.Support;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIVONOR.Eforms.Contract.Dto
{
    /// <summary>
    /// One filled-in form (contract): its type, state, owner and supplier, the address it is made
    /// for, the values of its fields and its attachments. The action commands carry it.
    /// </summary>
    public class FormDto : ObjectWithIdDto, ICloneable<FormDto>
    {
        public FormDto()
        {
            // Starts with an empty list so field values can be added without a null check.
            Values = new List<FormFieldValueDto>();
            Entries = new List<FormEntryDto>();
        }

        /// <summary>
        /// The date the form was made, with its time of day.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// A number shown instead of Number where a numbering strategy formats it.
        /// </summary>
        public string CustomDisplayName { get; set; }

        public DateTime? DateOfBirth { get; set; }
        public DateTime? SignatureDate { get; set; }
        public string Rc { get; set; }
        public string AccountNumber { get; set; }
        public string Bank { get; set; }

        public IList<FormEntryDto> Entries { get; set; }

        public IList<NoteDto> StateNotes { get; set; }

        public IList<ActionDto> AvailableActions { get; set; }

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

        private bool? _hasAttachment;

        /// <summary>
        /// Set where the attachments are counted without being loaded; else read from Attachments.
        /// </summary>
        public bool HasAttachment
        {
            get => _hasAttachment ?? (Attachments != null && Attachments.Count > 0);
            set => _hasAttachment = value;
        }

        /// <summary>
        /// Orders the values by group and then by their order in the group, and the entries by
        /// number.
        /// </summary>
        public void Sort()
        {
            Values = Values.OrderBy(x => x.GroupOrder).ThenBy(x => x.Sorder).ToList();
            Entries = Entries.OrderBy(x => x.Number).ToList();
        }

        /// <summary>
        /// A deep copy: values, entries, attachments and notes are copies, so a caller can clear
        /// their ids to save the copy as a new form.
        /// </summary>
        public FormDto TypedClone()
        {
            return this.DeepClone();
        }
    }
}
