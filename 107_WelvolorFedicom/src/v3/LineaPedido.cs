/*
 * Defines one order line as a data-contract model. Its nullable properties carry article codes,
 * requested and missing quantities, bonus quantities, price, discount and charge figures, service
 * status, and lists of deferred services and incidents. Newtonsoft.Json honours the DataContract
 * and DataMember attributes, so ToJson writes only the marked properties, under their lower-camel
 * names. The two operators go through object.Equals into Equals(object), which checks the exact
 * runtime type before the field-by-field Equals(LineaPedido) runs, and GetHashCode folds those
 * same fields. A property added here must be added to ToString, Equals and GetHashCode together,
 * or equal lines may hash apart.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace Welvolor.Fedicom.v3
{ 
    /// <summary>
    /// Every property is nullable or a reference type and has a public setter, so a line can be
    /// partly filled. A line changed after being put in a hash set, or used as a dictionary key, is
    /// no longer found there, because GetHashCode reads the current values.
    /// </summary>
    [DataContract]
    public class LineaPedido :  IEquatable<LineaPedido>
    {
        /// <summary>
        /// Gets or Sets Orden
        /// </summary>
        [DataMember(Name="orden")]
        public int? Orden { get; set; }

        /// <summary>
        /// Gets or Sets CodigoArticulo
        /// </summary>
        [DataMember(Name="codigoArticulo")]
        public string CodigoArticulo { get; set; }

        /// <summary>
        /// Gets or Sets DescripcionArticulo
        /// </summary>
        [DataMember(Name="descripcionArticulo")]
        public string DescripcionArticulo { get; set; }

        /// <summary>
        /// Gets or Sets CodigoArticuloSustituyente
        /// </summary>
        [DataMember(Name="codigoArticuloSustituyente")]
        public string CodigoArticuloSustituyente { get; set; }

        /// <summary>
        /// Gets or Sets CodigoUbicacion
        /// </summary>
        [DataMember(Name="codigoUbicacion")]
        public string CodigoUbicacion { get; set; }

        /// <summary>
        /// Gets or Sets Cantidad
        /// </summary>
        [DataMember(Name="cantidad")]
        public int? Cantidad { get; set; }

        /// <summary>
        /// Gets or Sets CantidadFalta
        /// </summary>
        [DataMember(Name="cantidadFalta")]
        public int? CantidadFalta { get; set; }

        /// <summary>
        /// Gets or Sets CantidadBonificacion
        /// </summary>
        [DataMember(Name="cantidadBonificacion")]
        public int? CantidadBonificacion { get; set; }

        /// <summary>
        /// Gets or Sets CantidadBonificacionFalta
        /// </summary>
        [DataMember(Name="cantidadBonificacionFalta")]
        public int? CantidadBonificacionFalta { get; set; }

        /// <summary>
        /// Gets or Sets Precio
        /// </summary>
        [DataMember(Name="precio")]
        public decimal? Precio { get; set; }

        /// <summary>
        /// Gets or Sets DescuentoPorcentaje
        /// </summary>
        [DataMember(Name="descuentoPorcentaje")]
        public decimal? DescuentoPorcentaje { get; set; }

        /// <summary>
        /// Gets or Sets DescuentoImporte
        /// </summary>
        [DataMember(Name="descuentoImporte")]
        public decimal? DescuentoImporte { get; set; }

        /// <summary>
        /// Gets or Sets CargoPorcentaje
        /// </summary>
        [DataMember(Name="cargoPorcentaje")]
        public decimal? CargoPorcentaje { get; set; }

        /// <summary>
        /// Gets or Sets CargoImporte
        /// </summary>
        [DataMember(Name="cargoImporte")]
        public decimal? CargoImporte { get; set; }

        /// <summary>
        /// Gets or Sets ValeEstupefaciente
        /// </summary>
        [DataMember(Name="valeEstupefaciente")]
        public string ValeEstupefaciente { get; set; }

        /// <summary>
        /// Gets or Sets CodigoAlmacenServicio
        /// </summary>
        [DataMember(Name="codigoAlmacenServicio")]
        public string CodigoAlmacenServicio { get; set; }

        /// <summary>
        /// Gets or Sets Condicion
        /// </summary>
        [DataMember(Name="condicion")]
        public Condicion Condicion { get; set; }

        /// <summary>
        /// Gets or Sets ServicioDemorado
        /// </summary>
        [DataMember(Name="servicioDemorado")]
        public bool? ServicioDemorado { get; set; }

        /// <summary>
        /// Gets or Sets EstadoServicio
        /// </summary>
        [DataMember(Name="estadoServicio")]
        public string EstadoServicio { get; set; }

        /// <summary>
        /// Gets or Sets FechaLimiteServicio
        /// </summary>
        [DataMember(Name="fechaLimiteServicio")]
        public string FechaLimiteServicio { get; set; }

        /// <summary>
        /// Gets or Sets ServicioAplazado
        /// </summary>
        [DataMember(Name="servicioAplazado")]
        public List<ServicioAplazado> ServicioAplazado { get; set; }

        /// <summary>
        /// Gets or Sets Observaciones
        /// </summary>
        [DataMember(Name="observaciones")]
        public string Observaciones { get; set; }

        /// <summary>
        /// Gets or Sets Incidencias
        /// </summary>
        [DataMember(Name="incidencias")]
        public List<Incidencia> Incidencias { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a multi-line debug text with one label per property, in declaration order. A
            // null property leaves its label followed by nothing, so null and an empty string
            // print the same.
            var sb = new StringBuilder();
            sb.Append("class LineaPedido {\n");
            sb.Append("  Orden: ").Append(Orden).Append("\n");
            sb.Append("  CodigoArticulo: ").Append(CodigoArticulo).Append("\n");
            sb.Append("  DescripcionArticulo: ").Append(DescripcionArticulo).Append("\n");
            sb.Append("  CodigoArticuloSustituyente: ").Append(CodigoArticuloSustituyente).Append("\n");
            sb.Append("  CodigoUbicacion: ").Append(CodigoUbicacion).Append("\n");
            sb.Append("  Cantidad: ").Append(Cantidad).Append("\n");
            sb.Append("  CantidadFalta: ").Append(CantidadFalta).Append("\n");
            sb.Append("  CantidadBonificacion: ").Append(CantidadBonificacion).Append("\n");
            sb.Append("  CantidadBonificacionFalta: ").Append(CantidadBonificacionFalta).Append("\n");
            // The decimals go through Append(object), so they print in the current culture's
            // number format and keep their scale; 1.50 stays 1.50 rather than becoming 1.5.
            sb.Append("  Precio: ").Append(Precio).Append("\n");
            sb.Append("  DescuentoPorcentaje: ").Append(DescuentoPorcentaje).Append("\n");
            sb.Append("  DescuentoImporte: ").Append(DescuentoImporte).Append("\n");
            sb.Append("  CargoPorcentaje: ").Append(CargoPorcentaje).Append("\n");
            sb.Append("  CargoImporte: ").Append(CargoImporte).Append("\n");
            sb.Append("  ValeEstupefaciente: ").Append(ValeEstupefaciente).Append("\n");
            sb.Append("  CodigoAlmacenServicio: ").Append(CodigoAlmacenServicio).Append("\n");
            // Condicion prints whatever its own ToString returns, and a null Condicion leaves the
            // label bare.
            sb.Append("  Condicion: ").Append(Condicion).Append("\n");
            sb.Append("  ServicioDemorado: ").Append(ServicioDemorado).Append("\n");
            sb.Append("  EstadoServicio: ").Append(EstadoServicio).Append("\n");
            sb.Append("  FechaLimiteServicio: ").Append(FechaLimiteServicio).Append("\n");
            // List<T> does not override ToString, so ServicioAplazado and Incidencias print the
            // list's type name rather than their items.
            sb.Append("  ServicioAplazado: ").Append(ServicioAplazado).Append("\n");
            sb.Append("  Observaciones: ").Append(Observaciones).Append("\n");
            sb.Append("  Incidencias: ").Append(Incidencias).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Serialises this instance with Newtonsoft.Json, indented. Because the class carries
            // DataContract, only DataMember properties are written, under the names given in their
            // attributes. Default settings write null properties as JSON null, as in "orden":
            // null.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // A null argument can never equal an instance, since this method only runs on a
            // non-null receiver.
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact-type test makes a derived-class instance unequal to a plain LineaPedido
            // even with identical fields. Because && short-circuits, the cast is only reached once
            // the types match.
            return obj.GetType() == GetType() && Equals((LineaPedido)obj);
        }

        /// <summary>
        /// Returns true if LineaPedido instances are equal
        /// </summary>
        /// <param name="other">Instance of LineaPedido to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(LineaPedido other)
        {
            // other == null goes through the overloaded operator, which calls object.Equals(other,
            // null). That returns true only when other is null and never calls back into this
            // method, so there is no recursion.
            if (other == null) return false;
            // The same instance is equal to itself, so the field walk is skipped.
            if (ReferenceEquals(this, other)) return true;

            // Each clause accepts a field when both sides are null or equal. For the nullable
            // numbers and strings the first == already covers both, so 1.0m and 1.00m in Precio
            // match, while "A1" and "a1" do not because string == is ordinal and case-sensitive.
            // For the two lists == is only reference identity, so distinct lists must both be
            // non-null and hold equal items in the same order; a null list never equals an empty
            // one. The first differing field ends the && chain.
            return 
                (
                    Orden == other.Orden ||
                    Orden != null &&
                    Orden.Equals(other.Orden)
                ) && 
                (
                    CodigoArticulo == other.CodigoArticulo ||
                    CodigoArticulo != null &&
                    CodigoArticulo.Equals(other.CodigoArticulo)
                ) && 
                (
                    DescripcionArticulo == other.DescripcionArticulo ||
                    DescripcionArticulo != null &&
                    DescripcionArticulo.Equals(other.DescripcionArticulo)
                ) && 
                (
                    CodigoArticuloSustituyente == other.CodigoArticuloSustituyente ||
                    CodigoArticuloSustituyente != null &&
                    CodigoArticuloSustituyente.Equals(other.CodigoArticuloSustituyente)
                ) && 
                (
                    CodigoUbicacion == other.CodigoUbicacion ||
                    CodigoUbicacion != null &&
                    CodigoUbicacion.Equals(other.CodigoUbicacion)
                ) && 
                (
                    Cantidad == other.Cantidad ||
                    Cantidad != null &&
                    Cantidad.Equals(other.Cantidad)
                ) && 
                (
                    CantidadFalta == other.CantidadFalta ||
                    CantidadFalta != null &&
                    CantidadFalta.Equals(other.CantidadFalta)
                ) && 
                (
                    CantidadBonificacion == other.CantidadBonificacion ||
                    CantidadBonificacion != null &&
                    CantidadBonificacion.Equals(other.CantidadBonificacion)
                ) && 
                (
                    CantidadBonificacionFalta == other.CantidadBonificacionFalta ||
                    CantidadBonificacionFalta != null &&
                    CantidadBonificacionFalta.Equals(other.CantidadBonificacionFalta)
                ) && 
                (
                    Precio == other.Precio ||
                    Precio != null &&
                    Precio.Equals(other.Precio)
                ) && 
                (
                    DescuentoPorcentaje == other.DescuentoPorcentaje ||
                    DescuentoPorcentaje != null &&
                    DescuentoPorcentaje.Equals(other.DescuentoPorcentaje)
                ) && 
                (
                    DescuentoImporte == other.DescuentoImporte ||
                    DescuentoImporte != null &&
                    DescuentoImporte.Equals(other.DescuentoImporte)
                ) && 
                (
                    CargoPorcentaje == other.CargoPorcentaje ||
                    CargoPorcentaje != null &&
                    CargoPorcentaje.Equals(other.CargoPorcentaje)
                ) && 
                (
                    CargoImporte == other.CargoImporte ||
                    CargoImporte != null &&
                    CargoImporte.Equals(other.CargoImporte)
                ) && 
                (
                    ValeEstupefaciente == other.ValeEstupefaciente ||
                    ValeEstupefaciente != null &&
                    ValeEstupefaciente.Equals(other.ValeEstupefaciente)
                ) && 
                (
                    CodigoAlmacenServicio == other.CodigoAlmacenServicio ||
                    CodigoAlmacenServicio != null &&
                    CodigoAlmacenServicio.Equals(other.CodigoAlmacenServicio)
                ) && 
                (
                    Condicion == other.Condicion ||
                    Condicion != null &&
                    Condicion.Equals(other.Condicion)
                ) && 
                (
                    ServicioDemorado == other.ServicioDemorado ||
                    ServicioDemorado != null &&
                    ServicioDemorado.Equals(other.ServicioDemorado)
                ) && 
                (
                    EstadoServicio == other.EstadoServicio ||
                    EstadoServicio != null &&
                    EstadoServicio.Equals(other.EstadoServicio)
                ) && 
                (
                    FechaLimiteServicio == other.FechaLimiteServicio ||
                    FechaLimiteServicio != null &&
                    FechaLimiteServicio.Equals(other.FechaLimiteServicio)
                ) && 
                (
                    ServicioAplazado == other.ServicioAplazado ||
                    ServicioAplazado != null &&
                    other.ServicioAplazado != null &&
                    ServicioAplazado.SequenceEqual(other.ServicioAplazado)
                ) && 
                (
                    Observaciones == other.Observaciones ||
                    Observaciones != null &&
                    Observaciones.Equals(other.Observaciones)
                ) && 
                (
                    Incidencias == other.Incidencias ||
                    Incidencias != null &&
                    other.Incidencias != null &&
                    Incidencias.SequenceEqual(other.Incidencias)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Starts from 41. For each non-null property in declaration order, it multiplies by 59
            // and adds that property's hash. Null properties are skipped entirely rather than
            // adding zero.
            unchecked // Overflow is fine, just wrap
            {
                // With only Orden = 2 set, the result is 41 * 59 + 2 = 2421, since an int hashes
                // to its own value. A line with every property null hashes to 41.
                var hashCode = 41;
                // The explicit null test means an empty Orden is left out of the hash, rather than
                // mixed in through Nullable<int>'s zero hash.
                if (Orden != null)
                    hashCode = hashCode * 59 + Orden.GetHashCode();
                if (CodigoArticulo != null)
                    hashCode = hashCode * 59 + CodigoArticulo.GetHashCode();
                if (DescripcionArticulo != null)
                    hashCode = hashCode * 59 + DescripcionArticulo.GetHashCode();
                if (CodigoArticuloSustituyente != null)
                    hashCode = hashCode * 59 + CodigoArticuloSustituyente.GetHashCode();
                if (CodigoUbicacion != null)
                    hashCode = hashCode * 59 + CodigoUbicacion.GetHashCode();
                if (Cantidad != null)
                    hashCode = hashCode * 59 + Cantidad.GetHashCode();
                if (CantidadFalta != null)
                    hashCode = hashCode * 59 + CantidadFalta.GetHashCode();
                if (CantidadBonificacion != null)
                    hashCode = hashCode * 59 + CantidadBonificacion.GetHashCode();
                if (CantidadBonificacionFalta != null)
                    hashCode = hashCode * 59 + CantidadBonificacionFalta.GetHashCode();
                // Decimal hashes follow the numeric value, not the scale, so 1.0m and 1.00m, which
                // Equals treats as equal, also hash alike.
                if (Precio != null)
                    hashCode = hashCode * 59 + Precio.GetHashCode();
                if (DescuentoPorcentaje != null)
                    hashCode = hashCode * 59 + DescuentoPorcentaje.GetHashCode();
                if (DescuentoImporte != null)
                    hashCode = hashCode * 59 + DescuentoImporte.GetHashCode();
                if (CargoPorcentaje != null)
                    hashCode = hashCode * 59 + CargoPorcentaje.GetHashCode();
                if (CargoImporte != null)
                    hashCode = hashCode * 59 + CargoImporte.GetHashCode();
                if (ValeEstupefaciente != null)
                    hashCode = hashCode * 59 + ValeEstupefaciente.GetHashCode();
                if (CodigoAlmacenServicio != null)
                    hashCode = hashCode * 59 + CodigoAlmacenServicio.GetHashCode();
                // Condicion contributes its own GetHashCode, which has to agree with its own
                // Equals for this method to stay consistent with Equals(LineaPedido).
                if (Condicion != null)
                    hashCode = hashCode * 59 + Condicion.GetHashCode();
                if (ServicioDemorado != null)
                    hashCode = hashCode * 59 + ServicioDemorado.GetHashCode();
                if (EstadoServicio != null)
                    hashCode = hashCode * 59 + EstadoServicio.GetHashCode();
                if (FechaLimiteServicio != null)
                    hashCode = hashCode * 59 + FechaLimiteServicio.GetHashCode();
                // This adds a hash of the list contents, in order.
                if (ServicioAplazado != null)
                    hashCode = hashCode * 59 + ListHash.Of(ServicioAplazado);
                if (Observaciones != null)
                    hashCode = hashCode * 59 + Observaciones.GetHashCode();
                // Same for Incidencias: the hash of the list contents is used.
                if (Incidencias != null)
                    hashCode = hashCode * 59 + ListHash.Of(Incidencias);
                // Unequal lines may share this value. Lines that Equals accepts give the same
                // value only if ListHash.Of and the Condicion hash respect their elements'
                // equality.
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Both operators hand off to static object.Equals. That returns true for two nulls and
        /// false when only one side is null; otherwise it calls the overridden Equals(object) on
        /// left. So a == b compares by value and does not throw on null.
        /// </summary>
        public static bool operator ==(LineaPedido left, LineaPedido right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(LineaPedido left, LineaPedido right)
        {
            // Defined as the exact negation of ==, so the two operators can never disagree.
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
