namespace Welvolor.Fedicom
{
    /// <summary>
    /// Reasons a product line cannot be served. The numeric values are sent on the wire, so keep
    /// them fixed when renaming or adding members.
    /// </summary>
    public enum ProductErrorType
    {
        /// <summary>
        /// 1. No exist: Valor a ofrecer si no existe el metodo en el mayorista (*)
        /// </summary>
        DontExist = 1,

        /// <summary>
        /// 2. No Disp/no servir: Valor a ofrecer si no tiene disponibilidad en ningun almacen del mayorista (*)
        /// </summary>
        DontServe = 2,

        /// <summary>
        /// 3. No disponible por causas tecnicas: Valor a ofrecer si existe algun error tecnico en el mayorista que no le permita servir el metodo
        /// </summary>
        NotWorked = 3,

        /// <summary>
        /// 4. Prod Desconocido: Valor a ofrecer si el sistema no puede identificar el producto en el mayorista (*)
        /// </summary>
        UnknownProduct = 4,

        /// <summary>
        /// 5. Libertad Estupefacientes: “Siguiente Entrega" Estupefacientes: Valor a ofrecer si el producto es de tipo estupefaceinte (*)
        /// </summary>
        Narcotics = 5,

        /// <summary>
        /// 6. Correspondencia Aduanas: Valor a ofrecer si el mayorista no puede servir por que es para exportar
        /// </summary>
        ForCustom = 6,

        /// <summary>
        /// 7. Cursos Aduanas: Valor a ofrecer si el mayorista no puede servir por que es para exportar (no existe cursos)
        /// </summary>
        NextToDownload = 7,

        /// <summary>
        /// 8. Pasado A Otro Almacén: Valor a ofrecer si no tiene disponibilidad pero existe en otro almacen del mayorista y le aparecera una repercusion de transporte previa anulacion del pedido (*)
        /// </summary>
        PassedToAnotherStore = 8,

        /// <summary>
        /// 9. Especialidad Nueva Propuesta: Valor a ofrecer como funcionalidad no definida en su momento para reflejar una especialidad que su PVP no se a dado de alta en el regulado, normalmente especialidades nuevas que el laboratorio da de alta en el momento de propuesta de precios (*)
        /// </summary>
        NewSpeciality = 9,

        /// <summary>
        /// 10. Baja Temporal (proveedor): Valor a ofrecer si el producto se encontrara en periodo vacacional, pueden poner mensaje con fecha estimada de reaprovisionamiento y podria aparecierle un mensaje comercial anulable por el cliente
        /// </summary>
        LowTemporary = 10,

        /// <summary>
        /// 11. Baja (proveedor): Valor a ofrecer si no aparece como producto activo en mayorista 
        /// </summary>
        Low = 11,

        /// <summary>
        /// 12. Cursos Aduanas: no dado de alta subsanables sinespera: Valor a ofrecer si no puede servir por tratarse de un producto para exportar. traspaso de medicamentos entre oficinas de farmacia sin coste de repercusión transporte. 
        /// </summary>
        CustomsCourses = 12,

        /// <summary>
        /// 13. Racionamiento: Valor a ofrecer si no se puede servir por trataarse de un producto racionado
        /// </summary>
        RationalSupply = 13,

        /// <summary>
        /// 14. Retirada por motivos de salud: Valor a ofrecer si no se puede servir por estar en periodo de pandemia (covid t.e.)
        /// </summary>
        WithdrawalForHealth = 14
    }
}
