/*
 * Copies a street's id, name and zip code into a new StreetDto; nothing is looked up or converted.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper
{
    public static class StreetExt
    {
        public static StreetDto CreateDto(this Street obj)
        {
            return new StreetDto
            {
                Id = obj.Id,
                Name = obj.Name,
                Zip = obj.Zip
            };
        }
    }
}
