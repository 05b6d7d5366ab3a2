/*
 * Places a product in a product group with a double weight. The Guid constructor only presets Id.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ProductAssignmentVO : BaseVO, IValueObject
    {
        public ProductGroupVO Group { get; set; }
        public ProductVO Product { get; set; }
        public double Weight { get; set; }

        public ProductAssignmentVO() { }

        public ProductAssignmentVO(Guid id)
        {
            this.Id = id;
        }
    }
}
