/*
 * Both enums use implicit values counting from zero, so inserting a member mid-list renumbers
 * every later member, which matters wherever the values are stored as numbers.
 */
namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    internal enum SpanishFsmType
    {
        Direct,
        Transfer,
        Attached,
        ReturnChange,
        ContratoPromo,
        ContratoPromoOla,
        EquipoInfo,
        EquipoInfoOla,
        Fidelizacion,
        FidelizacionOla,
        GrupoComprasFidel,
        GrupoComprasFidelOla,
        GrupoCompras,
        Mayorista,
        MayoristaOla,
        Otros,
        OtrosOla,
        FarmanovaFid,
        /// <summary>
        /// Default is value 18. default(SpanishFsmType) is Direct, so an unset field reads as
        /// Direct, not Default.
        /// </summary>
        Default,
        AndAUR,
        Transfer_Abd,
        Transfer_Esp_Abd,
        Transfer_Ene16,
        Transfer_Otros16,
        Transfer_Campana,
        Transfer_CampanaFix,
        Transfer_Velnevan,
        TF_Velnevan,
        Transfer_Puntos
    }

    internal enum SpanishMotivationType
    {
        Compensation,
        Lowering,
        Error,
        Discard
    }
}
