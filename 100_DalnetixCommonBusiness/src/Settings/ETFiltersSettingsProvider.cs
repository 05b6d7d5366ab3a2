using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.Common.Business.Settings
{
    /// <summary>
    /// Builds a per-enumeration filter from elements named after the enumeration, and from
    /// "&lt;name&gt;_FILTERTYPE" elements for the mode.
    /// </summary>
    public class ETFiltersSettingsProvider : BaseSettingsProvider<ETFiltersSettings>
    {
        // XML settings ets:
        //
        //   "[ET císelník]_FILTERTYPE" ... typ filtrování pro daný ET. Hodnoty jako ETFilterMode
        //                                 
        //   "[ET císelník]" ............. výčet enumeration.key z daného ET císelníku, který má být běžným uživatelům zobrazen při výběru ET cišelníkù
        //                                 Klíče viz napø. níže v @ET-FILTERS-EXAMPLE              

        #region public_methods
        public override ETFiltersSettings ParseSettings(Domain.ModuleSetting ms) {

            var s = new ETFiltersSettings();
            s.Filters = this.ParseETFilters(ms.Data.Root);

            // Must run after parsing, so that configured filters take precedence and only missing
            // or Default entries come from the defaults.
            AppendDefaultsForMissingETs(s.Filters);

            return s;
        }
        #endregion

        #region private_methods
        /// <summary>
        /// Doplni default ET/ETFilter pro ty ET, ktere nejsou v ETFiltersSettings.Filters a pokud v ETFiltersSettings.Filters existuji ale nemaji ETFilter.Mode, defaultni ETFilter se vlozi taktez.
        /// </summary>
        private void AppendDefaultsForMissingETs(Dictionary<string, ETFilter> filters)
        {
            if (base.DefaultSettings is null)
            {
                return;
            }

            // The default ETFilter instance itself is stored, not a copy, so later changes to it
            // show up in the defaults.
            foreach (string etKey in base.DefaultSettings.Filters.Keys)
            {
                ETFilter filter;
                if (!filters.TryGetValue(etKey, out filter))
                {
                    filters.Add(etKey, base.DefaultSettings.Filters[etKey]);
                }
                else
                    if (filter.Mode == ETFilterMode.Default)
                    {
                        filters[etKey] = base.DefaultSettings.Filters[etKey];
                    }
            }
        }

        private Dictionary<string, ETFilter> ParseETFilters(XElement root) {
            var fl = new Dictionary<string, ETFilter>();
            // Each enumeration can take two elements, its key list and its _FILTERTYPE, in any
            // order; both merge into one ETFilter.
            foreach (XElement el in root.Elements()) {

                string et;
                var elName = el.Name.ToString();
                const string suf = "_FILTERTYPE";
                // The suffix check is case-sensitive; "CLIENTTP_filtertype" would be treated as a
                // key list for an enumeration of that full name.
                et = elName.EndsWith(suf) ? elName.Substring(0, elName.Length - suf.Length) : elName;

                ETFilter fsm;
                if (!fl.TryGetValue(et, out fsm))
                {
                    fsm = new ETFilter();
                }

                if (elName.EndsWith("_FILTERTYPE")) {
                    // Enum.Parse is case-sensitive here and throws on an unknown mode, which
                    // aborts the whole parse.
                    fsm.Mode = (ETFilterMode)Enum.Parse(typeof(ETFilterMode), el.Value);
                }
                else {
                    // A repeated key-list element for the same enumeration replaces the earlier
                    // keys rather than adding to them.
                    fsm.Keys = el.Elements("key")
                        .Select(el2 => el2.Value)
                        .ToList();
                }
                fl[et] = fsm;
            }
            return fl;
        }
        #endregion

        //  Kompletni priklad XML:
        //  
        //  
        //  <Settings>
        //    <PERSROLETP_FILTERTYPE>DEFAULT</PERSROLETP_FILTERTYPE>
        //    <CLIENTTP_FILTERTYPE>INCLUDE</CLIENTTP_FILTERTYPE>
        //    <CLIENTTP>
        //      <key>FOSTER</key>
        //      <key>PATIENT</key>
        //      <key>NURSING_USER</key>
        //      <key>OLD_MAN</key>
        //      <key>ADDIC</key>
        //    </CLIENTTP>
        //  </Settings>
        //  
        //  <ET-FILTERS-EXAMPLE>
        //    <!-- 
        //        Cisovník z tabulky T3280_PERSROLETP, u které by mìl být povolen výbìr pouze rolím
        //        s klíèem 'FOSTER', 'PATIENT', 'CUSTOMER', 'NURSING_USER'.
        //      -->
        //    <PERSROLETP_FILTERTYPE>INCLUDE</PERSROLETP_FILTERTYPE> 
        //    <PERSROLETP>
        //      <key>FOSTER</key>
        //      <key>PATIENT</key>
        //      <key>CUSTOMER</key>
        //      <key>NURSING_USER</key>
        //    </PERSROLETP>
        //
        //    <!-- 
        //    Cisovník z tabulky EP_T864_CLIENTTP, u kterého by mìly být následující hodnoty zakázány pro výbìr 
        //    (daný seznam je v administraci v záložce "zakázané hodnoty ve výpisu" - pokud by se jednalo o bìžného
        //    uživatele, bez rozšíøených prací - pak bude zakázané jen tehdy, tento uživatel výbìr tohoto èíselníku vùbec vidí).
      
        //     Klíèe:
        //    
        //    FOSTER Náhradní péèe
        //    PATIENT Pacient
        //    NURSING_USER Uživatel domácí péèe
        //    OLD_MAN Senior
        //    ADDIC Osoba závislá nebo ohrožená závislostí
        //     -->
        //    <CLIENTTP_FILTERTYPE>EXCLUDE</CLIENTTP_FILTERTYPE> 
        //    <CLIENTTP>
        //      <key>FOSTER</key>
        //      <key>PATIENT</key>
        //      <key>NURSING_USER</key>
        //      <key>OLD_MAN</key>
        //      <key>ADDIC</key>
        //    </CLIENTTP>

        //  </ET-FILTERS-EXAMPLE>
    }
}
