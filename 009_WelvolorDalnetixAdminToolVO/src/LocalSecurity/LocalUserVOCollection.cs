/*
 * Names a collection type for local users. The list constructor wraps the given list rather than
 * copying it.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.LocalSecurity
{
    public class LocalUserVOCollection : System.Collections.ObjectModel.Collection<LocalUserVO>
    {
        public LocalUserVOCollection() : base() { }
        public LocalUserVOCollection(IList<LocalUserVO> list) : base(list) { }
    }
}
