/*
 * Entity linking one stored template to one role, with an integer Default marker; the constructor
 * sets the type number inherited from BaseObject, and members are virtual as NHibernate proxies
 * require.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Templates.Domain;

using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

public class PrintTemplateRole : BaseObject
{

    public PrintTemplateRole()
    {
        this.BeTypeNumber = 152;

    }

    #region Properties  
    public virtual TemplateStore PrintTemplate
    {
        get;
        set;
    }
    public virtual Role Role
    {
        get;
        set;
    }

    public virtual int Default { get; set; }

    #endregion
}
