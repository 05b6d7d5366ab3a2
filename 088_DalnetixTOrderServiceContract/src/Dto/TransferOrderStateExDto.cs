/*
 * Extends a state record with the user's DTO and org units, plus a DaysPassed count derived from
 * Date.
 */
#region

using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using System;
using System.Collections.Generic;

#endregion

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class TransferOrderStateExDto : TransferOrderStateDto
    {

        public UserDto User { get; set; }
        public List<OrgUnitDto> UserOrgUnits { get; set; }

        /// <summary>
        /// Counts whole calendar days from Date's day to today's local date and recomputes on every
        /// read. Time of day is ignored, so 23:59 yesterday gives 1, and a future Date gives a
        /// negative number.
        /// </summary>
        public int DaysPassed
        {
            get
            {
                var now = DateTime.Today;
                return now.Subtract(Date.Date).Days;
            }
        }
    }
}
