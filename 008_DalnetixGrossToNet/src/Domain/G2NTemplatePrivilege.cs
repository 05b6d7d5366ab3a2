/*
 * Grants a user group a privilege on a G2N template by pairing the template with the group.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NTemplatePrivilege : BaseObject
    {
        public G2NTemplatePrivilege()
        {
            BeTypeNumber = 672;
        }

        public G2NTemplatePrivilege(Guid id)
        {
            Id = id;
        }

        public virtual G2NTemplate Template { get; set; }

        public virtual UserGroup UserGroup { get; set; }
    }
}
