/*
 * Typed lookup value in the TOTemplateFSMType group that turns the TypeKey inherited from TypeVO
 * into one of nineteen nested enum members. TypeEnum recomputes the mapping through mapKeyOnEnum
 * on each read, and mapEnumOnKeys holds the same nineteen pairs in reverse. The two switch
 * statements must stay in step with each other and with the enum. A member or key missing from
 * either table throws ArgumentOutOfRangeException.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOtemplateFSMTypeVO : TypeVO
    {
        #region Constructors

        public TOtemplateFSMTypeVO() { }

        /// <summary>
        /// Assigns Id after base() so an instance can be created for a known id.
        /// </summary>
        public TOtemplateFSMTypeVO(Guid pId) : base() { base.Id = pId; }

        #endregion Constructors

        #region Proprieties

        /// <summary>
        /// Reading this throws when TypeKey is not one of the nineteen keys, for instance a key
        /// belonging to another group.
        /// </summary>
        public TOTempltateFSMType TypeEnum { get { return this.mapKeyOnEnum(TypeKey); } }

        #endregion Proprieties

        #region Private Functions

        /// <summary>
        /// Turns an enum member into its key; Direct yields "TO_FSMTYPE_DIRECTO" and Default yields
        /// "TO_FSMTYPE_DEFAULT".
        /// </summary>
        private String mapEnumOnKeys(TOTempltateFSMType type)
        {
            switch (type)
            {
                case TOTempltateFSMType.Direct: return "TO_FSMTYPE_DIRECTO";
                case TOTempltateFSMType.Transfer: return "TO_FSMTYPE_TRANSF";
                case TOTempltateFSMType.Attached: return "TO_FSMTYPE_ANEXO";
                case TOTempltateFSMType.ReturnChange: return "TO_FSMTYPE_DEVOLUC";
                case TOTempltateFSMType.ContratoPromo: return "TO_FSMTYPE_CONTR_PRO";
                case TOTempltateFSMType.ContratoPromoOla: return "TO_FSMTYPE_OLA_CONTR";
                case TOTempltateFSMType.EquipoInfo: return "TO_FSMTYPE_EQUIP_INF";
                case TOTempltateFSMType.EquipoInfoOla: return "TO_FSMTYPE_OLA_EQUI";
                case TOTempltateFSMType.Fidelizacion: return "TO_FSMTYPE_FIDELI";
                case TOTempltateFSMType.FidelizacionOla: return "TO_FSMTYPE_OLA_FIDE";
                case TOTempltateFSMType.GrupoComprasFidel: return "TO_FSMTYPE_COMP_FID";
                case TOTempltateFSMType.GrupoComprasFidelOla: return "TO_FSMTYPE_OLA_COMP";
                case TOTempltateFSMType.GrupoCompras: return "TO_FSMTYPE_COMPRAS";
                case TOTempltateFSMType.Mayorista: return "TO_FSMTYPE_MAYOR";
                case TOTempltateFSMType.MayoristaOla: return "TO_FSMTYPE_OLA_TRAN";
                case TOTempltateFSMType.Otros: return "TO_FSMTYPE_OSTROS";
                case TOTempltateFSMType.OtrosOla: return "TO_FSMTYPE_OLA_OSTR";
                case TOTempltateFSMType.NorvovanFid: return "TO_FSMTYPE_FARMAN";
                case TOTempltateFSMType.Default: return "TO_FSMTYPE_DEFAULT";
                // Reached only by an integer cast to the enum that names no member, such as
                // (TOTempltateFSMType)19.
                default:
                    throw new ArgumentOutOfRangeException($"Unknown TOTempltateFSMType '{type.ToString()}'");
            }
        }

        private TOTempltateFSMType mapKeyOnEnum(String type)
        {
            // The string switch compares ordinally and case-sensitively: "TO_FSMTYPE_MAYOR" gives
            // Mayorista, but "to_fsmtype_mayor" or a key with a trailing space falls to default.
            switch (type)
            {
                case "TO_FSMTYPE_DIRECTO": return TOTempltateFSMType.Direct;
                case "TO_FSMTYPE_TRANSF": return TOTempltateFSMType.Transfer;
                case "TO_FSMTYPE_ANEXO": return TOTempltateFSMType.Attached;
                case "TO_FSMTYPE_DEVOLUC": return TOTempltateFSMType.ReturnChange;
                case "TO_FSMTYPE_CONTR_PRO": return TOTempltateFSMType.ContratoPromo;
                case "TO_FSMTYPE_OLA_CONTR": return TOTempltateFSMType.ContratoPromoOla;
                case "TO_FSMTYPE_EQUIP_INF": return TOTempltateFSMType.EquipoInfo;
                case "TO_FSMTYPE_OLA_EQUI": return TOTempltateFSMType.EquipoInfoOla;
                case "TO_FSMTYPE_FIDELI": return TOTempltateFSMType.Fidelizacion;
                case "TO_FSMTYPE_OLA_FIDE": return TOTempltateFSMType.FidelizacionOla;
                case "TO_FSMTYPE_COMP_FID": return TOTempltateFSMType.GrupoComprasFidel;
                case "TO_FSMTYPE_OLA_COMP": return TOTempltateFSMType.GrupoComprasFidelOla;
                case "TO_FSMTYPE_COMPRAS": return TOTempltateFSMType.GrupoCompras;
                case "TO_FSMTYPE_MAYOR": return TOTempltateFSMType.Mayorista;
                case "TO_FSMTYPE_OLA_TRAN": return TOTempltateFSMType.MayoristaOla;
                case "TO_FSMTYPE_OSTROS": return TOTempltateFSMType.Otros;
                case "TO_FSMTYPE_OLA_OSTR": return TOTempltateFSMType.OtrosOla;
                case "TO_FSMTYPE_FARMAN": return TOTempltateFSMType.NorvovanFid;
                case "TO_FSMTYPE_DEFAULT": return TOTempltateFSMType.Default;
                // A null TypeKey also reaches default, and type.ToString() throws
                // NullReferenceException before this exception is built.
                default:
                    throw new ArgumentOutOfRangeException($"Unknown TOTempltateFSMType '{type.ToString()}'");
            }
        }

        #endregion Private Functions

        #region Abstract Implementations

        /// <summary>
        /// Fixes the group, so every instance of this class belongs to TOTemplateFSMType whatever
        /// its key.
        /// </summary>
        public override TypeGroup Group { get { return TypeGroup.TOTemplateFSMType; } }

        #endregion Abstract Implementations

        /// <summary>
        /// Members take the implicit values 0 to 18 in declared order. Inserting one in the middle
        /// shifts every later number for any code that stores the integer.
        /// </summary>
        public enum TOTempltateFSMType
        {
            Direct, Transfer, Attached, ReturnChange, ContratoPromo, ContratoPromoOla,
            EquipoInfo, EquipoInfoOla, Fidelizacion, FidelizacionOla, GrupoComprasFidel,
            GrupoComprasFidelOla, GrupoCompras, Mayorista, MayoristaOla, Otros, OtrosOla,
            NorvovanFid, Default
        }
    }
}
