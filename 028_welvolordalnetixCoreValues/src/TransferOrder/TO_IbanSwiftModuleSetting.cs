/*
 * Reads IBAN-to-SWIFT pairs from this module's XML settings. IbanSwiftPair parses the
 * iban-swift-pairs element on first read and caches the result, so later changes to Data are not
 * seen by the same instance.
 */
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class  TO_IbanSwiftModuleSetting : ModuleSettingVO
    {
        private const string IbanSwiftPairKey =
            "iban-swift-pairs";
        public override string SettingsKey
        {
            get
            {
                return "TRANSFERORDERS_IBAN_SWIFT_PAIRS";
            }
        }

        private Dictionary<string, string> _IbanSwiftPair;

        public Dictionary<string, string> IbanSwiftPair
        {
            get
            {
                if (_IbanSwiftPair == null)
                {
                    System.Xml.Linq.XElement keysEl = Data.Root.Element(IbanSwiftPairKey);
                    if (keysEl == null)
                        _IbanSwiftPair = new Dictionary<string, string>();
                    else
                        _IbanSwiftPair = keysEl.DescendantNodes().Where(n => n is System.Xml.Linq.XElement).Cast<System.Xml.Linq.XElement>().Select(keyEl =>
                            new KeyValuePair<string, string>(
                                                   keyEl.Attributes().Any(p => p.Name == "iban") ? keyEl.Attribute("iban").Value : "",
                                                   keyEl.Attributes().Any(p => p.Name == "swift") ? keyEl.Attribute("swift").Value : "")).ToDictionary(x => x.Key, x => x.Value);
                }
                return _IbanSwiftPair;
            }
        }

    }
}
