using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.Common.Business.Settings
{
    public class FormSettingsProvider : BaseSettingsProvider<FormSettings>
    {
        /// <remarks>
        /// Hodnota klice se interpretuje jako pocet poslednich hodnot od pouziti (je-li se uziti vklada v elementu @ElementValueType.MOST).
        /// </remarks>
        /// <summary>
        /// Klic mostinlast, ktery se pouzije pro pocet hodnot v historii lookupu. V settings lze pro dany formular nastavit jiny
        /// pocet vizualizovanych hodnot.
        /// </summary>

        public const string MostInLastKey = "most-in-last";
        public const string ElementsKey = "elements";



        public override FormSettings ParseSettings(Domain.ModuleSetting ms)
        {
            // HistoryDepth comes from most-in-last; each item can then choose MOST, LAST or all
            // values.
            return new FormSettings {HistoryDepth = ms.GetIntValue(MostInLastKey), Elements = this.ParseFormSettings(ms.Data)};
        }

         private IList<ElementSetting> ParseFormSettings(XDocument ms)
        {
            IList<ElementSetting> fs = null;
            if (ms.Root != null)
            {
                var elements = ms.Root.Element(ElementsKey);
                // Elements stays null when there is no root or no "elements" node.
                if(elements!=null)
                    fs = elements.Elements("item").Select(this.ParseElementSetting).ToList();
            }

            return fs;
        }

         private ElementSetting ParseElementSetting(XElement el)
         {
             ElementSetting s = null;
             if (el != null)
             {
                 s = new ElementSetting();
                 // An item without a key attribute aborts the whole parse.
                 XAttribute a = el.Attribute("key");
                 if (a != null) s.Key = a.Value;
                 else
                     throw new ArgumentNullException();
                 a = el.Attribute("value");
                 s.Value = a != null ? a.Value : "";
                 a = el.Attribute("type");
                 // Type values are case-sensitive; anything other than "MOST" or "LAST", including
                 // a missing attribute, means Undefined.
                 if (a != null && a.Value == "MOST")
                 {
                     s.Type = ElementValueType.Most;
                 } else if (a != null && a.Value == "LAST")
                 {
                     s.Type = ElementValueType.Last;
                 }
                 else
                 {
                     s.Type = ElementValueType.Undefined;
                 }
             }
         
             return s;
         }
    }
}
