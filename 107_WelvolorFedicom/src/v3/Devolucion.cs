/*
 * Holds a Devolucion record as settable properties: eight string fields for numbers, codes, dates,
 * company and remarks, plus a list of LineaDevolucion lines and a list of Incidencia entries.
 * Equality is by value: the typed Equals checks every field and compares both lists element by
 * element in order, while GetHashCode folds the same non-null fields into one int. The == and !=
 * operators go through object.Equals into those methods. ToJson writes the record with Json.NET
 * under the DataMember names, and ToString gives a labelled text dump for logs or debugging.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Welvolor.Fedicom.v3
{ 
    /// <summary>
    /// DataContract makes serialization opt-in, so only properties marked DataMember are written,
    /// under their Name values; Json.NET honours these attributes too, which is why ToJson produces
    /// camelCase keys such as numeroDevolucion.
    /// </summary>
    [DataContract]
        public class Devolucion : IEquatable<Devolucion>
    { 
        /// <summary>
        /// Número devolución
        /// </summary>
        /// <value>Número devolución</value>
        [DataMember(Name="numeroDevolucion")]
        public string NumeroDevolucion { get; set; }

        /// <summary>
        /// Fecha devolución en formato YYYYMMDD
        /// </summary>
        /// <value>Fecha devolución en formato YYYYMMDD</value>
        [DataMember(Name="fechaDevolucion")]
        public string FechaDevolucion { get; set; }

        /// <summary>
        /// Código de recogida
        /// </summary>
        /// <value>Código de recogida</value>
        [DataMember(Name="codigoRecogida")]
        public string CodigoRecogida { get; set; }

        /// <summary>
        /// Codigo Cliente
        /// </summary>
        /// <value>Codigo Cliente</value>
        [DataMember(Name="codigoCliente")]
        public string CodigoCliente { get; set; }

        /// <summary>
        /// Número albarán abono
        /// </summary>
        /// <value>Número albarán abono</value>
        [DataMember(Name="numeroAlbaranAbono")]
        public string NumeroAlbaranAbono { get; set; }

        /// <summary>
        /// Fecha anotación abono en formato YYYYMMDD
        /// </summary>
        /// <value>Fecha anotación abono en formato YYYYMMDD</value>
        [DataMember(Name="fechaAlbaranAbono")]
        public string FechaAlbaranAbono { get; set; }

        /// <summary>
        /// Empresa Facturadora
        /// </summary>
        /// <value>Empresa Facturadora</value>
        [DataMember(Name="empresaFacturadora")]
        public string EmpresaFacturadora { get; set; }

        /// <summary>
        /// Observaciones
        /// </summary>
        /// <value>Observaciones</value>
        [DataMember(Name="observaciones")]
        public string Observaciones { get; set; }

        /// <summary>
        /// Gets or Sets Lineas
        /// </summary>
        [DataMember(Name="lineas")]
        public List<LineaDevolucion> Lineas { get; set; }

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
            // A null string field appends nothing, so a missing value shows as a bare label such
            // as "  CodigoCliente: " followed by the line break.
            var sb = new StringBuilder();
            sb.Append("class Devolucion {\n");
            sb.Append("  NumeroDevolucion: ").Append(NumeroDevolucion).Append("\n");
            sb.Append("  FechaDevolucion: ").Append(FechaDevolucion).Append("\n");
            sb.Append("  CodigoRecogida: ").Append(CodigoRecogida).Append("\n");
            sb.Append("  CodigoCliente: ").Append(CodigoCliente).Append("\n");
            sb.Append("  NumeroAlbaranAbono: ").Append(NumeroAlbaranAbono).Append("\n");
            sb.Append("  FechaAlbaranAbono: ").Append(FechaAlbaranAbono).Append("\n");
            sb.Append("  EmpresaFacturadora: ").Append(EmpresaFacturadora).Append("\n");
            sb.Append("  Observaciones: ").Append(Observaciones).Append("\n");
            // Lists go through List<T>.ToString, which yields the list's type name rather than its
            // elements; a null list appends nothing.
            sb.Append("  Lineas: ").Append(Lineas).Append("\n");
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
            // Indented output; with no serializer settings passed, null properties still appear as
            // null and the two lists are written as JSON arrays of their elements.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so an instance of a derived class never equals
            // a plain Devolucion even with identical fields; only then is the typed Equals
            // reached.
            return obj.GetType() == GetType() && Equals((Devolucion)obj);
        }

        /// <summary>
        /// Returns true if Devolucion instances are equal
        /// </summary>
        /// <param name="other">Instance of Devolucion to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Devolucion other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Each string field matches when both sides are null or hold the same characters under
            // ordinal, case-sensitive comparison; dates are compared as raw text, never parsed.
            // Each list matches when both references are the same, including both null, or when
            // both are non-null and SequenceEqual finds equal elements in the same order using
            // each element's Equals. So a null list and an empty list differ, and so do the same
            // lines in a different order.
            return 
                (
                    NumeroDevolucion == other.NumeroDevolucion ||
                    NumeroDevolucion != null &&
                    NumeroDevolucion.Equals(other.NumeroDevolucion)
                ) && 
                (
                    FechaDevolucion == other.FechaDevolucion ||
                    FechaDevolucion != null &&
                    FechaDevolucion.Equals(other.FechaDevolucion)
                ) && 
                (
                    CodigoRecogida == other.CodigoRecogida ||
                    CodigoRecogida != null &&
                    CodigoRecogida.Equals(other.CodigoRecogida)
                ) && 
                (
                    CodigoCliente == other.CodigoCliente ||
                    CodigoCliente != null &&
                    CodigoCliente.Equals(other.CodigoCliente)
                ) && 
                (
                    NumeroAlbaranAbono == other.NumeroAlbaranAbono ||
                    NumeroAlbaranAbono != null &&
                    NumeroAlbaranAbono.Equals(other.NumeroAlbaranAbono)
                ) && 
                (
                    FechaAlbaranAbono == other.FechaAlbaranAbono ||
                    FechaAlbaranAbono != null &&
                    FechaAlbaranAbono.Equals(other.FechaAlbaranAbono)
                ) && 
                (
                    EmpresaFacturadora == other.EmpresaFacturadora ||
                    EmpresaFacturadora != null &&
                    EmpresaFacturadora.Equals(other.EmpresaFacturadora)
                ) && 
                (
                    Observaciones == other.Observaciones ||
                    Observaciones != null &&
                    Observaciones.Equals(other.Observaciones)
                ) && 
                (
                    Lineas == other.Lineas ||
                    Lineas != null &&
                    other.Lineas != null &&
                    Lineas.SequenceEqual(other.Lineas)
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
            // Starts at 41 and, for each non-null field in declaration order, multiplies by 59 and
            // adds that field's hash. All fields null gives 41; only NumeroDevolucion set gives
            // 41*59 + h = 2419 + h. Null fields are skipped, so records that differ only in which
            // field holds the same value can share a hash; Equals still tells them apart.
            unchecked // Overflow is fine, just wrap
            {
                var hashCode = 41;
                if (NumeroDevolucion != null)
                    hashCode = hashCode * 59 + NumeroDevolucion.GetHashCode();
                if (FechaDevolucion != null)
                    hashCode = hashCode * 59 + FechaDevolucion.GetHashCode();
                if (CodigoRecogida != null)
                    hashCode = hashCode * 59 + CodigoRecogida.GetHashCode();
                if (CodigoCliente != null)
                    hashCode = hashCode * 59 + CodigoCliente.GetHashCode();
                if (NumeroAlbaranAbono != null)
                    hashCode = hashCode * 59 + NumeroAlbaranAbono.GetHashCode();
                if (FechaAlbaranAbono != null)
                    hashCode = hashCode * 59 + FechaAlbaranAbono.GetHashCode();
                if (EmpresaFacturadora != null)
                    hashCode = hashCode * 59 + EmpresaFacturadora.GetHashCode();
                if (Observaciones != null)
                    hashCode = hashCode * 59 + Observaciones.GetHashCode();
                // Lists add a hash built from their elements, in order.
                if (Lineas != null)
                    hashCode = hashCode * 59 + ListHash.Of(Lineas);
                if (Incidencias != null)
                    hashCode = hashCode * 59 + ListHash.Of(Incidencias);
                // A field added to Equals needs a matching step here so equal instances keep equal
                // hashes; changing any field after the instance is stored as a dictionary key or
                // set member changes its hash.
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(Devolucion left, Devolucion right)
        {
            // Static object.Equals returns true for two nulls and false when only one side is
            // null; otherwise it calls the Equals(object) override. The operator therefore never
            // throws on null operands.
            return Equals(left, right);
        }

        public static bool operator !=(Devolucion left, Devolucion right)
        {
            // Negates the same path as ==, so the two operators can never disagree.
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
