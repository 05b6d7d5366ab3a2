/*
 * Holds one mapping row of BU, Spec, Group and Product strings with an optional validity range,
 * where a null ValidFrom or ValidTo leaves that bound unset. Clone copies all six values.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings
{
    public class MappingElementVO
    {
        public string BU { get; set; }
        public string Spec { get; set; }
        public string Group { get; set; }
        public string Product { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }


        public MappingElementVO()
        {
        }

        public MappingElementVO Clone()
        {
            return new MappingElementVO() { BU = BU, Spec = Spec, Group = Group, Product = Product, ValidFrom = ValidFrom, ValidTo = ValidTo};
        }
    }
}
