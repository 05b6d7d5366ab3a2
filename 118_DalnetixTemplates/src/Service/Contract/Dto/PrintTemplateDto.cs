/*
 * Transfer shape of a stored template for service callers, with the same type, content, name,
 * extension and compression fields as the entity but without its role links.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Templates.Service.Contract.Dto;

using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using System;

public class PrintTemplateDto : ObjectWithIdDto
{
    public PrintTemplateDto() { }

    public virtual DramerexTypeDto Type
    {
        get;
        set;
    }

    public virtual byte[] Data
    {
        get;
        set;
    }

    public virtual string Name
    {
        get;
        set;
    }

    public virtual string Extension
    {
        get;
        set;
    }

    public virtual bool? Compressed
    {
        get; set;
    }
}
