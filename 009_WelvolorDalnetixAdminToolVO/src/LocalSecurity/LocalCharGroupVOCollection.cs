/*
 * Names a collection type for character groups. The list constructor wraps the given list, so
 * changes show through both.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.LocalSecurity
{
    public class LocalCharGroupVOCollection : System.Collections.ObjectModel.Collection<LocalCharGroupVO>
    {
        #region Constructors

        public LocalCharGroupVOCollection() : base() { }
        public LocalCharGroupVOCollection(IList<LocalCharGroupVO> list) : base(list) { }

        #endregion
    }
}
