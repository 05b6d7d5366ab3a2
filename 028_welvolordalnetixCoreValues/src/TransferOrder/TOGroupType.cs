using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    /// <summary>
    /// Type object grouped under TOitemGroup; the key itself comes from TypeVO.
    /// </summary>
    public class TOGroupType : TypeVO
    {
        public TOGroupType() { }
        
        public TOGroupType(Guid pId) : base()
        {
            base.Id = pId;
        }

        public override TypeGroup Group { get { return TypeGroup.TOitemGroup; } }
    }
}
