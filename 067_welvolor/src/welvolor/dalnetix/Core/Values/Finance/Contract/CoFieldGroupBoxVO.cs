/*
 * Links one contract field to a group box with a sort order, as a BaseVO.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    public class CoFieldGroupBoxVO : BaseVO
    {
        public CoGroupboxVO GroupBox { get; set; }

        public CoFieldVO Field { get; set; }

        /// <summary>
        /// Sorder is a plain Int32, so an unset order reads as 0.
        /// </summary>
        public Int32 Sorder { get; set; }

        public CoFieldGroupBoxVO()
        { }

        public CoFieldGroupBoxVO(Guid pId)
            : base()
        {
            Id = pId;
        }
    }
}
