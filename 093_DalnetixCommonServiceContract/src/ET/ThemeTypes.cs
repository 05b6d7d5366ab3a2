/*
 * Theme type table with cached shortcuts for the black and white theme entries.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class ThemeTypes : DramerexTypeEnumerationTable<ThemeTypes>
    {
        private static DramerexTypeDto _black;
        private static DramerexTypeDto _white;

        public static DramerexTypeDto Black
        {
            get
            {
                // The codes are BLACK_THEME and WHITE_THEME; each is stored after its first
                // non-null lookup and queried again while it is null.
                if (_black == null)
                    _black = ET["BLACK_THEME"];
                return _black;
            }
        }

        public static DramerexTypeDto White
        {
            get
            {
                if (_white == null)
                    _white = ET["WHITE_THEME"];
                return _white;
            }
        }
    }
}
