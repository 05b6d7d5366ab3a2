/*
 * Entity for a stored template, holding its type, raw content bytes, name, file extension, an
 * optional compression flag and the role links through which the template DAO joins to roles.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System.Collections.Generic;

namespace Dalnetix.Templates.Domain;

using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System;
using System.Collections.Generic;

public class TemplateStore : BaseObject
{

    public TemplateStore()
    {
        this.BeTypeNumber = 150;

    }

    #region Properties  
    public virtual DramerexType Type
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

    /// <summary>
    /// Nullable, so a record may carry no compression information at all.
    /// </summary>
    public virtual bool? Compressed
    {
        get;
        set;
    }

    public virtual IList<PrintTemplateRole> PrintTemplateRoles { get; set; }

    #endregion
}
