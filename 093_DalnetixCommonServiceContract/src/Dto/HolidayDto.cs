/*
 * One holiday, as a DateTime and a name.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class HolidayDto
    {
        public DateTime Date { get; set; }
        public string Name { get; set; }
    }
}
