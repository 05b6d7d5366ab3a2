/*
 * Describes one direct-sales transaction with its owner, optional subject, note and line items,
 * and defines its equality through the Hash and Eq overrides of ObjectWithIdDto.
 */
using System;
using System.Collections.Generic;

using Dalnetix.Core.Dto;

namespace Dalnetix.DirectSales.Contract.Dto
{
    public class DSTransactionDto
        : ObjectWithIdDto
    {
        public DSTransactionDto() => Items = new List<DSTransactionItemDto>();

        public DateTime Date { get; set; }

        public Guid OwnerId { get; set; }

        public string OwnerName { get; set; }

        public Guid? SubjectId { get; set; }

        public string SubjectName { get; set; }

        public IList<DSTransactionItemDto> Items { get; set; }

        public string TransactionNote { get; set; }

        /// <summary>
        /// Sums the hash codes of Date, OwnerId and SubjectId; a null SubjectId adds 0.
        /// </summary>
        public override int Hash() => Date.GetHashCode() + OwnerId.GetHashCode() + SubjectId.GetHashCode();

        public override bool Eq(ObjectWithIdDto obj)
        {
            if (!(obj is DSTransactionDto))
            {
                return false;
            }

            // Equality rests on the summed hashes alone, so items and note play no part in it.
            return Hash().Equals(obj.Hash());
        }
    }
}
