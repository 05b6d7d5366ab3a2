/*
 * A person search whose PersonTypes setter applies the finder module setting. An empty selection
 * becomes every locally allowed person type. With ShowSelected, the given types are narrowed to
 * the allowed ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using dalnetix.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.SearchObjects;

namespace welvolor.dalnetix.Client.Win.Base.Services;

public class PersonSearchWinClientVO : PersonSearchVO
{
    /// <summary>
    /// Loaded once, when the type is first used, and shared by all instances. Later changes to the
    /// setting are not seen.
    /// </summary>
    private static FinderModuleSetting ms = AppSession.Instance.GetModuleSetting<FinderModuleSetting>();
        
    public override List<PersonTypeVO> PersonTypes
    {
            
        get => base.PersonTypes;
        set
        {
            // A null value makes Any throw ArgumentNullException.
            if (value.Any() == false)
            {
                base.PersonTypes = LocalPersonTypeSLFilteredByModuleSettings.List;
                return;
            }

            if (ms.PersonFilterType is FinderModuleSetting.FilterType.ShowSelected )
            {
                // Matching is by TypeKey. For example, given keys A and C with only A and B
                // allowed, just A is kept.
                base.PersonTypes = value.Where(pt => LocalPersonTypeSLFilteredByModuleSettings.List.Select(p=>p.TypeKey).Contains(pt.TypeKey)).ToList();
                return;
            }

            base.PersonTypes = value;
        }
            
            
    }
}
