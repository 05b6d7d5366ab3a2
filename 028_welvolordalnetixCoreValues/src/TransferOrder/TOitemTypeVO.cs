/*
 * Typed lookup value whose Group is always TOitemType; its key data comes from TypeVO, and the
 * Guid constructor assigns Id after base().
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOitemTypeVO : TypeVO
    {
        #region Constructors

        public TOitemTypeVO() { }

        public TOitemTypeVO(Guid pId) : base() { base.Id = pId; }

        #endregion Constructors

        #region Abstract Implementations

        public override TypeGroup Group { get { return TypeGroup.TOitemType; } }

        #endregion Abstract Implementations
    }
}
