/*
 * Copies a stored setting's id, owner, key and value field by field into a new SettingDto, without
 * any lookup or conversion.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper
{
    /// <summary>
    /// rendszer belltsok megjelentshez
    /// </summary>
    public static class SettingExt
    {
        public static SettingDto CreateDto(this Setting obj)
        {
            return new SettingDto()
            {
                Id = obj.Id,
                Owner = obj.Owner,
                Key = obj.Key,
                Value = obj.Value
            };
        }
    }
}
