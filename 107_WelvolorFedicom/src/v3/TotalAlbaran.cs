using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Welvolor.Fedicom.v3 
{ 
    /// <summary>
    /// Delivery note totals: line counts, quantities, price sums and the tax, discount and charge
    /// breakdowns. Every field is nullable, so an absent value differs from zero in equality and
    /// hashing.
    /// </summary>
    [DataContract]
    public class TotalAlbaran :  IEquatable<TotalAlbaran>

    { 
        /// <summary>
        /// Número de líneas de pedido
        /// </summary>
        /// <value>Número de líneas de pedido</value>
        [DataMember(Name="lineas")]
        public int? Lineas { get; set; }
        /// <summary>
        /// Nº de líneas servidas del pedido
        /// </summary>
        /// <value>Nº de líneas servidas del pedido</value>
        [DataMember(Name="lineasServidas")]
        public int? LineasServidas { get; set; }
        /// <summary>
        /// Nº de líneas falta del pedido
        /// </summary>
        /// <value>Nº de líneas falta del pedido</value>
        [DataMember(Name="lineasFalta")]
        public int? LineasFalta { get; set; }
        /// <summary>
        /// Nº de líneas bonificadas del pedido
        /// </summary>
        /// <value>Nº de líneas bonificadas del pedido</value>
        [DataMember(Name="lineasBonificadas")]
        public int? LineasBonificadas { get; set; }
        /// <summary>
        /// Total de cantidad pedida en el alba
        /// </summary>
        /// <value>Total de cantidad pedida en el alba</value>
        [DataMember(Name="cantidadPedida")]
        public int? CantidadPedida { get; set; }
        /// <summary>
        /// Total de la cantidad servida en el albarán
        /// </summary>
        /// <value>Total de la cantidad servida en el albarán</value>
        [DataMember(Name="cantidadServida")]
        public int? CantidadServida { get; set; }
        /// <summary>
        /// Unidades bonificadas
        /// </summary>
        /// <value>Unidades bonificadas</value>
        [DataMember(Name="cantidadBonificada")]
        public int? CantidadBonificada { get; set; }
        /// <summary>
        /// Importe PVP del albarán. Precio de venta al público sin el IVA. Suma de todo el línea.pvp
        /// </summary>
        /// <value>Importe PVP del albarán. Precio de venta al público sin el IVA. Suma de todo el línea.pvp</value>
        [DataMember(Name="precioPvp")]
        public decimal? PrecioPvp { get; set; }
        /// <summary>
        /// Importe PVF del albarán. Precio de venta recomendado por el fabricante diferente del PVP legal y del precio neto de venta de la farmacia, con impuestos excluidos. Suma de todo el línea.pvf
        /// </summary>
        /// <value>Importe PVF del albarán. Precio de venta recomendado por el fabricante diferente del PVP legal y del precio neto de venta de la farmacia, con impuestos excluidos. Suma de todo el línea.pvf</value>
        [DataMember(Name="precioPvf")]
        public decimal? PrecioPvf { get; set; }
        /// <summary>
        /// Importe PVL del albarán. Precio libre de venta en función del descuentos/cargos que el mayorista acuerde con la farmacia, excepto los posponibles. Suma de todo el línea.pvl
        /// </summary>
        /// <value>Importe PVL del albarán. Precio libre de venta en función del descuentos/cargos que el mayorista acuerde con la farmacia, excepto los posponibles. Suma de todo el línea.pvl</value>
        [DataMember(Name="precioPvl")]
        public decimal? PrecioPvl { get; set; }
        /// <summary>
        /// Importe neto del albarán. Precio de facturación al margen del tipo del iva. Suma de todo el línea.precio
        /// </summary>
        /// <value>Importe neto del albarán. Precio de facturación al margen del tipo del iva. Suma de todo el línea.precio</value>
        [DataMember(Name="precioNeto")]
        public decimal? PrecioNeto { get; set; }
        /// <summary>
        /// Importe total del albarán. Suma de todo el línea.precio con impuestos y cargos incluidos
        /// </summary>
        /// <value>Importe total del albarán. Suma de todo el línea.precio con impuestos y cargos incluidos</value>
        [DataMember(Name="precioAlbaran")]
        public decimal? PrecioAlbaran { get; set; }
        /// <summary>
        /// Desglose de impuestos del albarán.  Repetir siempre que haya un cambio en el tipo de impuesto.  Si el tipo de linea es &#39;Falta&#39; o &#39;Falta devuelta&#39; el valor de la base imponible sera 0
        /// </summary>
        /// <value>Desglose de impuestos del albarán.  Repetir siempre que haya un cambio en el tipo de impuesto.  Si el tipo de linea es &#39;Falta&#39; o &#39;Falta devuelta&#39; el valor de la base imponible sera 0</value>
        [DataMember(Name="impuestos")]
        public List<Impuesto> Impuestos { get; set; }
        /// <summary>
        /// Desglose de descuentos del albarán.  Repetir siempre que haya un cambio en el tipo de descuento.  No se deben repetir tipos y las bases imponible no deben estar acumuladas
        /// </summary>
        /// <value>Desglose de descuentos del albarán.  Repetir siempre que haya un cambio en el tipo de descuento.  No se deben repetir tipos y las bases imponible no deben estar acumuladas</value>
        [DataMember(Name="descuentos")]
        public List<Descuento> Descuentos { get; set; }
        /// <summary>
        /// Desglose de cargos del albarán. No informar los cargos con origen en las plataformas PostDirectOrigen o PostIndirectoOrigen del análisis. Repetir siempre que haya un cambio en el tipo de cargio.  No se deben repetir tipos y las bases imponible no deben estar acumuladas
        /// </summary>
        /// <value>Desglose de cargos del albarán. No informar los cargos con origen en las plataformas PostDirectOrigen o PostIndirectoOrigen del análisis. Repetir siempre que haya un cambio en el tipo de cargio.  No se deben repetir tipos y las bases imponible no deben estar acumuladas</value>
        [DataMember(Name="cargos")]
        public List<Cargo> Cargos { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class TotalAlbaran {\n");
            // Nullable numbers with no value append nothing, so an absent field prints as an empty
            // value after its label.
            sb.Append("  Lineas: ").Append(Lineas).Append("\n");
            sb.Append("  LineasServidas: ").Append(LineasServidas).Append("\n");
            sb.Append("  LineasFalta: ").Append(LineasFalta).Append("\n");
            sb.Append("  LineasBonificadas: ").Append(LineasBonificadas).Append("\n");
            sb.Append("  CantidadPedida: ").Append(CantidadPedida).Append("\n");
            sb.Append("  CantidadServida: ").Append(CantidadServida).Append("\n");
            sb.Append("  CantidadBonificada: ").Append(CantidadBonificada).Append("\n");
            sb.Append("  PrecioPvp: ").Append(PrecioPvp).Append("\n");
            sb.Append("  PrecioPvf: ").Append(PrecioPvf).Append("\n");
            sb.Append("  PrecioPvl: ").Append(PrecioPvl).Append("\n");
            sb.Append("  PrecioNeto: ").Append(PrecioNeto).Append("\n");
            sb.Append("  PrecioAlbaran: ").Append(PrecioAlbaran).Append("\n");
            // Lists are appended with their own ToString, which shows the list type and not its
            // items.
            sb.Append("  Impuestos: ").Append(Impuestos).Append("\n");
            sb.Append("  Descuentos: ").Append(Descuentos).Append("\n");
            sb.Append("  Cargos: ").Append(Cargos).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact same runtime type, so a subclass never equals a base instance in
            // either direction.
            return obj.GetType() == GetType() && Equals((TotalAlbaran)obj);
        }

        /// <summary>
        /// Returns true if TotalAlbaran instances are equal
        /// </summary>
        /// <param name="other">Instance of TotalAlbaran to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(TotalAlbaran other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Scalar fields match when both are null or both hold equal values. Decimal equality
            // ignores trailing zeros, so 1.0 and 1.00 are equal.
            return 
                (
                    Lineas == other.Lineas ||
                    Lineas != null &&
                    Lineas.Equals(other.Lineas)
                ) && 
                (
                    LineasServidas == other.LineasServidas ||
                    LineasServidas != null &&
                    LineasServidas.Equals(other.LineasServidas)
                ) && 
                (
                    LineasFalta == other.LineasFalta ||
                    LineasFalta != null &&
                    LineasFalta.Equals(other.LineasFalta)
                ) && 
                (
                    LineasBonificadas == other.LineasBonificadas ||
                    LineasBonificadas != null &&
                    LineasBonificadas.Equals(other.LineasBonificadas)
                ) && 
                (
                    CantidadPedida == other.CantidadPedida ||
                    CantidadPedida != null &&
                    CantidadPedida.Equals(other.CantidadPedida)
                ) && 
                (
                    CantidadServida == other.CantidadServida ||
                    CantidadServida != null &&
                    CantidadServida.Equals(other.CantidadServida)
                ) && 
                (
                    CantidadBonificada == other.CantidadBonificada ||
                    CantidadBonificada != null &&
                    CantidadBonificada.Equals(other.CantidadBonificada)
                ) && 
                (
                    PrecioPvp == other.PrecioPvp ||
                    PrecioPvp != null &&
                    PrecioPvp.Equals(other.PrecioPvp)
                ) && 
                (
                    PrecioPvf == other.PrecioPvf ||
                    PrecioPvf != null &&
                    PrecioPvf.Equals(other.PrecioPvf)
                ) && 
                (
                    PrecioPvl == other.PrecioPvl ||
                    PrecioPvl != null &&
                    PrecioPvl.Equals(other.PrecioPvl)
                ) && 
                (
                    PrecioNeto == other.PrecioNeto ||
                    PrecioNeto != null &&
                    PrecioNeto.Equals(other.PrecioNeto)
                ) && 
                (
                    PrecioAlbaran == other.PrecioAlbaran ||
                    PrecioAlbaran != null &&
                    PrecioAlbaran.Equals(other.PrecioAlbaran)
                ) && 
                (
                    Impuestos == other.Impuestos ||
                    Impuestos != null && other.Impuestos != null &&
                    Impuestos.SequenceEqual(other.Impuestos)
                ) && 
                (
                    Descuentos == other.Descuentos ||
                    Descuentos != null && other.Descuentos != null &&
                    Descuentos.SequenceEqual(other.Descuentos)
                ) && 
                (
                    Cargos == other.Cargos ||
                    Cargos != null && other.Cargos != null &&
                    Cargos.SequenceEqual(other.Cargos)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Unchecked lets the running product wrap on overflow instead of throwing.
            unchecked
            {
                // Seed 41 and multiplier 59: each present field does hash = hash * 59 + field
                // hash. With only Lineas = 2 set, the result is 41 * 59 + 2 = 2421.
                var hashCode = 41;
                if (Lineas != null)
                    hashCode = hashCode * 59 + Lineas.GetHashCode();
                if (LineasServidas != null)
                    hashCode = hashCode * 59 + LineasServidas.GetHashCode();
                if (LineasFalta != null)
                    hashCode = hashCode * 59 + LineasFalta.GetHashCode();
                if (LineasBonificadas != null)
                    hashCode = hashCode * 59 + LineasBonificadas.GetHashCode();
                if (CantidadPedida != null)
                    hashCode = hashCode * 59 + CantidadPedida.GetHashCode();
                if (CantidadServida != null)
                    hashCode = hashCode * 59 + CantidadServida.GetHashCode();
                if (CantidadBonificada != null)
                    hashCode = hashCode * 59 + CantidadBonificada.GetHashCode();
                // Decimal hashing agrees with its equality, so 1.0 and 1.00 give the same hash.
                if (PrecioPvp != null)
                    hashCode = hashCode * 59 + PrecioPvp.GetHashCode();
                if (PrecioPvf != null)
                    hashCode = hashCode * 59 + PrecioPvf.GetHashCode();
                if (PrecioPvl != null)
                    hashCode = hashCode * 59 + PrecioPvl.GetHashCode();
                if (PrecioNeto != null)
                    hashCode = hashCode * 59 + PrecioNeto.GetHashCode();
                if (PrecioAlbaran != null)
                    hashCode = hashCode * 59 + PrecioAlbaran.GetHashCode();
                // List hash codes are built from their items in order, so they agree with
                // SequenceEqual.
                if (Impuestos != null)
                    hashCode = hashCode * 59 + ListHash.Of(Impuestos);
                if (Descuentos != null)
                    hashCode = hashCode * 59 + ListHash.Of(Descuentos);
                if (Cargos != null)
                    hashCode = hashCode * 59 + ListHash.Of(Cargos);
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// object.Equals checks for nulls before calling the override, so both operators accept
        /// null operands.
        /// </summary>
        public static bool operator ==(TotalAlbaran left, TotalAlbaran right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TotalAlbaran left, TotalAlbaran right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
