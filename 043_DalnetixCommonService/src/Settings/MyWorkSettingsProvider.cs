/*
 * Builds the my-work settings DTO from a stored module setting, then reads the XML element
 * visible-order-states and adds a map from each type attribute to the list of order-state GUIDs
 * given for it.
 */
using Dalnetix.Common.Business.Settings;

using Dalnetix.Common.Dto.Helper;

using Dalnetix.Common.Service.Contract.Dto;

using Dalnetix.Common.Domain;

using System;
using System.Linq;

using System.Xml.Linq;

namespace Dalnetix.Common.Service.Settings
{
    public class MyWorkSettingsProvider : BaseSettingsProvider<MWModuleSettingDto>
    {
        public override MWModuleSettingDto ParseSettings(ModuleSetting ms)
        {
            var res = new MwModuleSetting(ms).CreateDto();
            // When this section is absent, PersonTypeOrderStates stays exactly as the wrapper
            // built it.
            var votNode = ms.Data.Root.Element("visible-order-states");
            if (votNode != null)
            {
                foreach (var xe in votNode.Elements("order-state"))
                {
                    // First throws if an order-state element lacks the type or state attribute,
                    // and new Guid throws on a malformed state value.
                    var key = xe.Attributes().First(p => p.Name == "type").Value;
                    var orderState = new Guid(xe.Attributes().First(p => p.Name == "state").Value);
                    System.Collections.Generic.IList<Guid> l = null;
                    // Repeated type keys append to one list, e.g. two entries with type A give A a
                    // list of two GUIDs.
                    if (!res.PersonTypeOrderStates.TryGetValue(key, out l))
                    {
                        l = new System.Collections.Generic.List<Guid>();
                        res.PersonTypeOrderStates[key] = l;
                    }
                    l.Add(orderState);
                }
            }
            return res;
        }
    }
}
