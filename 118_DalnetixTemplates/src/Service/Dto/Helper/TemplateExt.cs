/*
 * Extension methods that map template entities and their role links to transfer objects.
 */
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Core.Dto;
using Dalnetix.Templates.Domain;
using Dalnetix.Templates.Service.Contract.Dto;

namespace Dalnetix.Templates.Service.Dto.Helper;

public static class TemplateExt
{
    public static PrintTemplateDto CreateDto(this TemplateStore obj)
    {
        return new PrintTemplateDto()
        {
            Id = obj.Id,
            Type = obj.Type.CreateDto(),
            Data = obj.Data,
            Name = obj.Name,
            Compressed = obj.Compressed,
            Extension = obj.Extension
        };
    }

    /// <summary>
    /// Id and Name come from the linked template, not from the link, and only the validity dates
    /// come from the link itself, so PrintTemplate must be set.
    /// </summary>
    public static OrderedKeyNameWithValidityDto CreatePrintTemplateRoleDtoWithValidity(this PrintTemplateRole obj)
    {
        return new OrderedKeyNameWithValidityDto()
        {
            Id = obj.PrintTemplate.Id,
            Name = obj.PrintTemplate.Name,
            ValidFrom = obj.ValidFrom,
            ValidTo = obj.ValidTo
        };
    }
}
