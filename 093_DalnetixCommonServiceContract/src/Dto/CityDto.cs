/*
 * Pairs a city Guid identifier with its name.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class CityDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
