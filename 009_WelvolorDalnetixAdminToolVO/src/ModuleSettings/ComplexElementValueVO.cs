/*
 * Extends an element value with nested child values, which Clone copies recursively.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings
{
    public class ComplexElementValueVO : ElementValueVO
    {
        List<ElementValueVO> values;
        public List<ElementValueVO> Values 
        {
            get
            {
                if (values == null)
                {
                    values = new List<ElementValueVO>();
                }
                return values;
            }
            set { values = value; }
        }

        /// <summary>
        /// Each child goes through its own virtual Clone, so nested complex values stay complex in
        /// the copy. ListValues inherited from the base is not carried over, so the copy's
        /// ListValues starts empty.
        /// </summary>
        public override ElementValueVO Clone()
        {
            ComplexElementValueVO clone = new ComplexElementValueVO();
            clone.DisplayName = this.DisplayName;
            clone.Value = this.Value;

            foreach (var item in Values)
            {
                clone.Values.Add(item.Clone());
            }

            return clone;
        }
    }
}
