/*
 * Base DF value DTO: a string value with its related object, optional author and activity,
 * attributes, data type, item id and an optional earlier value of the same type.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto.DF
{
    public class DFValueDto : OrderedKeyNameDto
    {
        public enum ValueType
        {
            Common = 0,
            User = 1,
            History = 2
        }

        public DFValueDto()
            : base()
        {
            // Common is 0, the enum's default, so this states the default rather than changing it.
            this.Type = ValueType.Common;
        }

        public ValueType Type { get; set; }

        public virtual string Value { get; set; }

        public virtual Guid RelatedObject { get; set; }

        public virtual Guid? Author { get; set; }

        public virtual AttributeDto Attributes { get; set; }

        public virtual string DataType { get; set; }

        public virtual Guid ItemId { get; set; }

        public virtual Guid? ActivityId { get; set; }

        /// <summary>
        /// Being a DFValueDto itself, a history value can carry its own HistoryValue, forming a
        /// chain.
        /// </summary>
        public virtual DFValueDto HistoryValue { get; set; }
    }
}
