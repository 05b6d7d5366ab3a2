/*
 * Typed lookup value in the TOTemplateInstanceMotivationType group that turns the TypeKey
 * inherited from TypeVO into a nested four-member enum. TypeEnum calls mapKeyOnEnum on every read,
 * so the result always follows the current key, and mapEnumOnKeys holds the same four pairs in
 * reverse. Both switch statements must list the same pairs, and they must match the enum members.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOTemplateInstanceMotivationTypeVO : TypeVO
    {
        #region Constructors

        public TOTemplateInstanceMotivationTypeVO() { }

        public TOTemplateInstanceMotivationTypeVO(Guid pId) : base() { base.Id = pId; }

        #endregion Constructors

        #region Proprieties

        /// <summary>
        /// Throws rather than falling back when TypeKey is not one of the four keys, for instance a
        /// key from another group.
        /// </summary>
        public TOTemplateInstanceMotivationType TypeEnum { get { return this.mapKeyOnEnum(TypeKey); } }

        #endregion Proprieties

        #region Private Functions

        private String mapEnumOnKeys(TOTemplateInstanceMotivationType type)
        {
            switch (type)
            {
                case TOTemplateInstanceMotivationType.Compensation: return "TO_MOT_COMPENS";
                case TOTemplateInstanceMotivationType.Lowering: return "TO_MOT_LOWERING";
                case TOTemplateInstanceMotivationType.Error: return "TO_MOT_ERROR";
                case TOTemplateInstanceMotivationType.Discard: return "TO_MOT_DISCARD";
                default:
                    throw new ArgumentOutOfRangeException($"Unknown TOTemplateInstanceMotivationType '{type.ToString()}'");
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "TO_MOT_ERROR" maps to Error, while "to_mot_error"
        /// reaches default.
        /// </summary>
        private TOTemplateInstanceMotivationType mapKeyOnEnum(String type)
        {
            switch (type)
            {
                case "TO_MOT_COMPENS": return TOTemplateInstanceMotivationType.Compensation;
                case "TO_MOT_LOWERING": return TOTemplateInstanceMotivationType.Lowering;
                case "TO_MOT_ERROR": return TOTemplateInstanceMotivationType.Error;
                case "TO_MOT_DISCARD": return TOTemplateInstanceMotivationType.Discard;
                default:
                    // A null TypeKey also lands here, and type.ToString() then raises
                    // NullReferenceException instead of this exception.
                    throw new ArgumentOutOfRangeException($"Unknown TOTemplateInstanceMotivationType '{type.ToString()}'");
            }
        }

        #endregion Private Functions

        #region Abstract Implementations

        public override TypeGroup Group { get { return TypeGroup.TOTemplateInstanceMotivationType; } }

        #endregion Abstract Implementations

        public enum TOTemplateInstanceMotivationType
        {
            Compensation,
            Lowering,
            Error,
            Discard
        }
    }
}
