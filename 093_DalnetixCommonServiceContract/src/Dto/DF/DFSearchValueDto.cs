/*
 * Search value for a DF item whose constructor sets it to the Common type, AND combination and
 * default status.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto.DF
{
    public class DFSearchValueDto : OrderedKeyNameDto
    {
        /// <summary>
        /// Distinct from DFValueDto.ValueType, though both give the same names the numbers 0, 1 and
        /// 2, so casting between them by number keeps the name.
        /// </summary>
        public enum ValueType
        {
            Common = 0,
            User = 1,
            History = 2
        };

        public DFSearchValueDto() : base()
        {
            this.Type = ValueType.Common;
            this.IsAnd = true;
            this.IsDefault = true;
        }

        public ValueType Type { get; set; }

        public virtual string Value { get; set; }

        public virtual Guid ItemId { get; set; }

        public virtual bool IsDefault { get; set; }

        public virtual bool IsAnd { get; set; }
    }
}
