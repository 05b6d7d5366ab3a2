/*
 * Copies a system info record's id, key, value and data straight into a new SysInfoDto, with no
 * conversion or lookup.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper
{
    public static class SysInfoExt
    {
        public static SysInfoDto CreateDto(this SysInfo obj)
        {
            return new SysInfoDto
            {
                Id = obj.Id,
                Data = obj.Data,
                Key = obj.Key,
                Value = obj.Value
            };
        }
    }
}
