using System.Collections.Generic;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace dalnetix.Client.Win.Base.Services
{
    /// <summary>
    /// All person types of the client's local lists, unfiltered; LocalPersonTypeSLFilteredByModuleSettings
    /// narrows the same list by the finder module settings.
    /// </summary>
    public static class LocalPersonTypeSL
    {
        public static List<PersonTypeVO> List => DramerexTypeSL<PersonTypeVO>.Instance.List;
    }
}
