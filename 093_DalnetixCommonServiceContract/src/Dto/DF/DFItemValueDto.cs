/*
 * DF value extended with a list of values, read-only, search, card and history flags, its group
 * and an optional validity window and period; a derived type adds a period type key.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;
using PRIVONOR.Core.Support;

namespace Dalnetix.Common.Service.Contract.Dto.DF
{
    public class DFItemValueDto : DFValueDto, ICloneable<DFItemValueDto>
    {
        public DFItemValueDto() : base()
        {

        }

        public IList<string> Values { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsSearchable { get; set; }

        public bool IsShownOnCard { get; set; }

        public bool LogHistory { get; set; }

        public DFGroupDto Group { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }
        public Guid? PeriodId { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares Values, Group, Attributes and HistoryValue
        /// with the original, so adding to one Values list shows in both. Called on the derived
        /// type it returns that type, so PeriodTypeKey is copied too.
        /// </summary>
        public DFItemValueDto TypedClone()
        {
            return base.MemberwiseClone() as DFItemValueDto;
        }
    }

    public class DFItemValueWithPeriodTypeDto : DFItemValueDto
    {
        public DFItemValueWithPeriodTypeDto() : base()
        {
        }

        public string PeriodTypeKey { get; set; }
    }
}
