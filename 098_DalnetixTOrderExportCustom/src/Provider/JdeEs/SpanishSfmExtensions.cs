/*
 * Maps the text keys of templates and orders to Spanish FSM and motivation enum values, using two
 * static lookup tables. A missing or unknown FSM key falls back to Default. A missing or unknown
 * motivation key throws ArgumentOutOfRangeException, naming the order parameter and the key.
 */
using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    /// <summary>
    /// Reads the Spanish FSM type of a template and the motivation type of an order from their
    /// keys.
    /// </summary>
    internal static class SpanishSfmExtensions
    {
        /// <summary>
        /// Keys match with the default case-sensitive ordinal comparer, so "to_fsmtype_directo" is
        /// not found and reads as Default. TO_FSMTYPE_DEFAULT maps to Default too, so it gives the
        /// same result as an unknown key.
        /// </summary>
        private static readonly Dictionary<string, SpanishFsmType> FsmTypes = new()
        {
            ["TO_FSMTYPE_DIRECTO"] = SpanishFsmType.Direct,
            ["TO_FSMTYPE_TRANSF"] = SpanishFsmType.Transfer,
            ["TO_FSMTYPE_ANEXO"] = SpanishFsmType.Attached,
            ["TO_FSMTYPE_DEVOLUC"] = SpanishFsmType.ReturnChange,
            ["TO_FSMTYPE_CONTR_PRO"] = SpanishFsmType.ContratoPromo,
            ["TO_FSMTYPE_OLA_CONTR"] = SpanishFsmType.ContratoPromoOla,
            ["TO_FSMTYPE_EQUIP_INF"] = SpanishFsmType.EquipoInfo,
            ["TO_FSMTYPE_OLA_EQUI"] = SpanishFsmType.EquipoInfoOla,
            ["TO_FSMTYPE_FIDELI"] = SpanishFsmType.Fidelizacion,
            ["TO_FSMTYPE_OLA_FIDE"] = SpanishFsmType.FidelizacionOla,
            ["TO_FSMTYPE_COMP_FID"] = SpanishFsmType.GrupoComprasFidel,
            ["TO_FSMTYPE_OLA_COMP"] = SpanishFsmType.GrupoComprasFidelOla,
            ["TO_FSMTYPE_COMPRAS"] = SpanishFsmType.GrupoCompras,
            ["TO_FSMTYPE_MAYOR"] = SpanishFsmType.Mayorista,
            ["TO_FSMTYPE_OLA_TRAN"] = SpanishFsmType.MayoristaOla,
            ["TO_FSMTYPE_OSTROS"] = SpanishFsmType.Otros,
            ["TO_FSMTYPE_OLA_OSTR"] = SpanishFsmType.OtrosOla,
            ["TO_FSMTYPE_FARMAN"] = SpanishFsmType.FarmanovaFid,
            ["TO_FSMTYPE_AUR"] = SpanishFsmType.AndAUR,
            ["TO_FSMTYPE_DEFAULT"] = SpanishFsmType.Default,
        };

        /// <summary>
        /// There are only four motivation keys. An order with MotivationTypeKey "TO_MOT_ERROR"
        /// yields Error. An order with a null key skips the lookup, because TryGetValue throws on a
        /// null key, and instead throws ArgumentOutOfRangeException with the message "Unknown
        /// MotivationType ''", since null interpolates as empty.
        /// </summary>
        private static readonly Dictionary<string, SpanishMotivationType> MotivationTypes = new()
        {
            ["TO_MOT_COMPENS"] = SpanishMotivationType.Compensation,
            ["TO_MOT_LOWERING"] = SpanishMotivationType.Lowering,
            ["TO_MOT_ERROR"] = SpanishMotivationType.Error,
            ["TO_MOT_DISCARD"] = SpanishMotivationType.Discard,
        };

        /// <summary>
        /// A template whose FSM type key is not a Spanish one reads as Default.
        /// </summary>
        public static SpanishFsmType GetSpanishFsmType(this TransferOrderTemplateDto template)
            => template.FSMTypeKey != null && FsmTypes.TryGetValue(template.FSMTypeKey, out var type) ? type : SpanishFsmType.Default;

        /// <summary>
        /// An order without a known motivation key fails, as a JDE order needs its reason code.
        /// </summary>
        public static SpanishMotivationType GetSpanishMotivationType(this TransferOrderDto order)
            => order.MotivationTypeKey != null && MotivationTypes.TryGetValue(order.MotivationTypeKey, out var type)
                ? type
                : throw new ArgumentOutOfRangeException(nameof(order), $"Unknown MotivationType '{order.MotivationTypeKey}'");
    }
}
