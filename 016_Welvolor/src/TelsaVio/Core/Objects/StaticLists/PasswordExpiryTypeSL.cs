/*
 * Adds to the inherited type list a lookup for the expiry type marked Server, searched again on
 * every read and null when the list has none.
 */
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects.StaticLists;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class PasswordExpiryTypeSL : DramerexTypeSL<PasswordExpiryTypeVO>
    {
        public static PasswordExpiryTypeVO Server
        {
            get
            {
                return Instance.List.FirstOrDefault(t => t.PasswordExpiryType == PasswordExpiryTypeVO.PasswordExpiryTypes.Server);
            }
        }

    }
}
