/*
 * Sales discount type table exposing seven entries as lazily cached static properties. Each
 * property looks up a fixed code in the inherited ET table until a lookup yields a value, then
 * keeps returning that object. Property names differ from their codes, so anyone searching for a
 * code must match the string literal, not the property name.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class SalesDiscountTypes : DramerexTypeEnumerationTable<SalesDiscountTypes>
    {
        private static DramerexTypeDto _centralniSpoluprace;
        private static DramerexTypeDto _vyjimka;

        private static DramerexTypeDto _blokace;
        private static DramerexTypeDto _dobropis;

        private static DramerexTypeDto _akce;
        private static DramerexTypeDto _info;
        private static DramerexTypeDto _warning;

        public static DramerexTypeDto CentralniSpoluprace
        {
            get
            {
                // CentralniSpoluprace reads the code COOPERATION; a null result leaves the field
                // empty, and the lookup repeats on the next read.
                if (_centralniSpoluprace == null)
                    _centralniSpoluprace = ET["COOPERATION"];
                return _centralniSpoluprace;
            }
        }

        public static DramerexTypeDto Vyjimka 
        {
            get 
            {
                // Vyjimka maps to EXCEPTION and Blokace to BLOCKING.
                if (_vyjimka == null)
                    _vyjimka = ET["EXCEPTION"];
                return _vyjimka;
            }
        }

        public static DramerexTypeDto Blokace
        {
            get
            {
                if (_blokace == null)
                    _blokace = ET["BLOCKING"];
                return _blokace;
            }
        }

        public static DramerexTypeDto Dobropis
        {
            get
            {
                if (_dobropis == null)
                    _dobropis = ET["DOBROPIS"];
                return _dobropis;
            }
        }

        public static DramerexTypeDto Akce
        {
            get
            {
                // Akce maps to SD_DISTRIB_ACTIONS, the only code in this table with a prefix.
                if (_akce == null)
                    _akce = ET["SD_DISTRIB_ACTIONS"];
                return _akce;
            }
        }

        public static DramerexTypeDto Info
        {
            get
            {
                if (_info == null)
                    _info = ET["INFO"];
                return _info;
            }
        }

        public static DramerexTypeDto Warning
        {
            get
            {
                if (_warning == null)
                    _warning = ET["WARNING"];
                return _warning;
            }
        }
    }
}
