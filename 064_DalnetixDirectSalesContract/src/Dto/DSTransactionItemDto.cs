/*
 * Describes one line of a transaction: a product given by id, by raw code or as a full ProductDto,
 * an amount, how it was entered, a manual-entry reason and attachments. Hash and Eq decide when
 * two items count as the same. Eq compares raw code, amount, entry type and attachment names, and
 * leaves out Product and ProductId.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract.Dto;

namespace Dalnetix.DirectSales.Contract.Dto
{
    public class DSTransactionItemDto
        : ObjectWithIdDto
    {
        public DSTransactionItemDto() => Attachments = new List<AttachmentDto>();

        public Guid? ProductId { get; set; }

        public string RawProductCode { get; set; }

        public ProductDto Product { get; set; }

        public virtual decimal? Amount { get; set; }

        public EntryTypes EntryType { get; set; }

        public DramerexTypeDto ManualEntryReasons { get; set; }

        public IList<AttachmentDto> Attachments { get; set; }

        public bool HasAttachment { get; set; }

        public int AttachmentOrder { get; set; }

        /// <summary>
        /// Needs Product, RawProductCode and every attachment Name to be set, because each is
        /// called on directly. A null Amount adds 0, and attachment names add in any order.
        /// </summary>
        public override int Hash() => Product.Hash() + RawProductCode.GetHashCode() + Amount.GetHashCode() + EntryType.GetHashCode() +
            Attachments.Sum(attachment => attachment.Name.GetHashCode());

        public override bool Eq(ObjectWithIdDto obj)
        {
            if (!(obj is DSTransactionItemDto))
            {
                return false;
            }

            DSTransactionItemDto candidate = (DSTransactionItemDto)obj;

            // RawProductCode must be non-null on this side; a null on the candidate just gives
            // false.
            if (!RawProductCode.Equals(candidate.RawProductCode))
            {
                return false;
            }

            if (Amount != candidate.Amount)
            {
                return false;
            }

            if (EntryType != candidate.EntryType)
            {
                return false;
            }

            // Checks that each attachment name here also exists on the candidate, and each
            // attachment name on the candidate also exists here.
            foreach (var att in Attachments)
            {
                if (!candidate.Attachments.Any(x => x.Name.Equals(att.Name)))
                {
                    return false;
                }
            }

            // Name matching ignores counts, so names {a, a} against {a} pass both loops.
            foreach (var att in candidate.Attachments)
            {
                if (!Attachments.Any(x => x.Name.Equals(att.Name)))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
