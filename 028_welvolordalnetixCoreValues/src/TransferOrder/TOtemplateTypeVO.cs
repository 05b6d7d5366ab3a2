/*
 * Typed lookup value in the TOtemplateType group that maps the TypeKey inherited from TypeVO onto
 * a nested enum. For unknown keys it falls back to Unlocked instead of throwing.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOtemplateTypeVO : TypeVO
    {
        #region Constructors

        public TOtemplateTypeVO() { }

        public TOtemplateTypeVO(Guid pId) : base() { base.Id = pId; }

        #endregion Constructors

        #region Proprieties

        /// <summary>
        /// Can never yield CLOSED_ORDER, since no key maps to it.
        /// </summary>
        public TOTempltateType TypeEnum { get { return this.mapKeyOnEnum(TypeKey); } }

        #endregion Proprieties

        #region Private Functions

        /// <summary>
        /// CLOSED_ORDER has no key of its own and falls to default, producing "UNLOCKED".
        /// </summary>
        private String mapEnumOnKeys(TOTempltateType type)
        {
            switch (type)
            {
                case TOTempltateType.Locked: return "LOCKED";
                case TOTempltateType.Unlocked: return "UNLOCKED";
                case TOTempltateType.DynamicAllProducts: return "DYNAMIC_ALL_PRODUCT";
                default:
                    return "UNLOCKED";
            }
        }

        /// <summary>
        /// Any key outside the three listed, null included, lands on default: "LOCKED" gives
        /// Locked, while "locked" or "CLOSED" give Unlocked.
        /// </summary>
        private TOTempltateType mapKeyOnEnum(String type)
        {
            switch (type)
            {
                case "LOCKED": return TOTempltateType.Locked;
                case "UNLOCKED": return TOTempltateType.Unlocked;
                case "DYNAMIC_ALL_PRODUCT": return TOTempltateType.DynamicAllProducts;
                default:
                    return TOTempltateType.Unlocked;
            }
        }

        #endregion Private Functions

        #region Abstract Implementations

        public override TypeGroup Group { get { return TypeGroup.TOtemplateType; } }

        #endregion Abstract Implementations

        /// <summary>
        /// Members carry the values 0 to 3 in declared order.
        /// </summary>
        public enum TOTempltateType
        {
            Locked,
            Unlocked,
            DynamicAllProducts,
            CLOSED_ORDER
        }
    }
}
