/*
 * Gives a named collection type for SuperUserWithSyncInfoVO items, built on Collection<T>. It
 * either starts empty or wraps an existing list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Welvolor.Dalnetix.AdminTool.VO.SyncPackages;

#nullable disable
public class SuperUserWithSyncInfoVOCollection : Collection<SuperUserWithSyncInfoVO>
{
    #region Constructors

    public SuperUserWithSyncInfoVOCollection()
    {
    }

    /// <summary>
    /// Collection&lt;T&gt; wraps the given list instead of copying it, so later changes made
    /// through either one show in the other; passing null throws ArgumentNullException.
    /// </summary>
    public SuperUserWithSyncInfoVOCollection(IList<SuperUserWithSyncInfoVO> list)
        : base(list)
    {
    }

    #endregion
}
