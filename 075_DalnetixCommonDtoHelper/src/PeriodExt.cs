/*
 * Maps a period entity to a PeriodDto in two ways: one overload stores the caller's index as the
 * sort order, the other leaves Sorder at its default.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper
{
    public static class PeriodExt
    {
        /// <summary>
        /// PeriodType must be non-null in both overloads, since its Key is read directly.
        /// </summary>
        public static PeriodDto CreateDto(this Period per, int index)
        {
            return new PeriodDto()
            {
                Id = per.Id, 
                Key = per.Key, 
                Name = per.Name,
                Sorder = index,
                DateFrom = per.DateFrom,
                DateTo = per.DateTo, 
                TypeKey = per.PeriodType.Key
            };
        }

        public static PeriodDto CreateDto(this Period per)
        {
            return new PeriodDto() {  
                Id = per.Id, 
                Key = per.Key, 
                Name = per.Name,
                DateFrom = per.DateFrom,
                DateTo = per.DateTo, 
                TypeKey = per.PeriodType.Key
            };
        }
    }
}
