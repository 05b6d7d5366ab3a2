/*
 * Keeps calendar query inputs and output in a string-keyed dictionary, with typed properties that
 * read and write fixed lowercase keys. The same values are therefore reachable both as properties
 * and by key, e.g. this["datefrom"].
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class CalendarDetailContextDto : Dictionary<string, object>
    {
        /// <summary>
        /// The constructor stores all five keys, so every getter finds its key. Result starts as an
        /// empty list.
        /// </summary>
        public CalendarDetailContextDto(DateTime dateFrom, DateTime dateTo, List<KeyTypedValueDto> rules, Guid userId) 
        {
            UserId = userId;
            DateFrom = dateFrom;
            DateTo = dateTo;
            Rules = rules;
            Result = new List<CalendarDayDetailDto>();
        }

        public Guid UserId
        {
            // The stored value is unboxed to Guid. If the key is overwritten with null this throws
            // NullReferenceException, and with another type it throws InvalidCastException.
            get => (Guid)this["userid"];
            set => this["userid"] = value;
        }
        
        public DateTime DateFrom
        {
            get => (DateTime)this["datefrom"];
            set => this["datefrom"] = value;
        }

        public DateTime DateTo
        {
            get => (DateTime)this["dateto"];
            set => this["dateto"] = value;
        }

        public List<CalendarDayDetailDto> Result
        {
            get => (List<CalendarDayDetailDto>)this["result"];
            set => this["result"] = value;
        }

        public List<KeyTypedValueDto> Rules
        {
            get => (List<KeyTypedValueDto>)this["rules"];
            set => this["rules"] = value;
        }
    }
}
