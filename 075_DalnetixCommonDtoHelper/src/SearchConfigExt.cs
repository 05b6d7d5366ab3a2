/*
 * Maps a stored search configuration onto SearchConfigBase, exposing Caption as Name, keeping only
 * the type's id, and reading an unset ReadOnly flag as false.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.Common.Dto.Helper
{
    public static class SearchConfigExt
    {
        public static SearchConfigBase CreateDto(this SearchConfig obj)
        {
            return new SearchConfigBase
            {
                Id = obj.Id,
                Description = obj.Description,
                Name = obj.Caption,
                TypeId = obj.Type.Id,
                IsReadOnly = obj.ReadOnly.GetValueOrDefault()
            };
        }
    }
}
