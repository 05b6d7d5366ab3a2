/*
 * Holds one discount comment: its author, text and timestamp.
 */
using System;
using System.Runtime.Serialization;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NDiscountCommentDto : ObjectWithIdDto
    {
        public virtual UserDto Owner { get; set; }   
        public virtual string Text { get; set; }
        public virtual DateTime Date { get; set; }

        /// <summary>
        /// OwnerName is excluded from data-contract serialization. It is computed from Owner each
        /// time and is null when Owner is null.
        /// </summary>
        [IgnoreDataMember]
        public virtual string OwnerName { get { return this.Owner?.Name; } }
    }
}
