/*
 * Maps a Link to a LinkDto field by field, and converts the link type through its own CreateDto
 * extension.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper;

public static class LinkExt
{
    public static LinkDto CreateDto(this Link er)
    {
        var outDto = new LinkDto();
        outDto.Id = er.Id;
        outDto.Name = er.Name;
        outDto.Url = er.Url;
        outDto.LinkType = er.LinkType.CreateDto();
        outDto.Icon = er.Icon;
        outDto.Published = er.Published;
        outDto.ValidFrom = er.ValidFrom;
        outDto.ValidTo = er.ValidTo;

        return outDto;
    }
}
