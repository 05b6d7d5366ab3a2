/*
 * Holds a Factura record as settable properties: six string fields for client, number, dates and
 * warehouse, lists of AlbaranFactura, Impuesto and Cargo entries, and a single TotalFactura.
 * Equality is by value: the typed Equals checks every field, comparing each list element by
 * element in order and Totales through its own Equals. GetHashCode combines the same non-null
 * fields into one int. The == and != operators reuse that path, ToJson writes the record through
 * Json.NET under the DataMember names, and ToString gives a labelled text dump.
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
    /// Only DataMember properties take part in serialization, and their Name values, such as
    /// numeroFactura or totales, become the JSON keys used by ToJson.
    /// </summary>
    [DataContract]
        public class Factura : IEquatable<Factura>
    { 
        /// <summary>
        /// Codigo Cliente
        /// </summary>
        /// <value>Codigo Cliente</value>
        [DataMember(Name="codigoCliente")]
        public string CodigoCliente { get; set; }

        /// <summary>
        /// Número de factura
        /// </summary>
        /// <value>Número de factura</value>
        [DataMember(Name="numeroFactura")]
        public string NumeroFactura { get; set; }

        /// <summary>
        /// Fecha factura YYYYMMDD
        /// </summary>
        /// <value>Fecha factura YYYYMMDD</value>
        [DataMember(Name="fechaFactura")]
        public string FechaFactura { get; set; }

        /// <summary>
        /// Fecha vencimiento factura YYYYMMDD
        /// </summary>
        /// <value>Fecha vencimiento factura YYYYMMDD</value>
        [DataMember(Name="fechaVencimiento")]
        public string FechaVencimiento { get; set; }

        /// <summary>
        /// Código almacén
        /// </summary>
        /// <value>Código almacén</value>
        [DataMember(Name="codigoAlmacen")]
        public string CodigoAlmacen { get; set; }

        /// <summary>
        /// Descripción almacén
        /// </summary>
        /// <value>Descripción almacén</value>
        [DataMember(Name="descripcionAlmacen")]
        public string DescripcionAlmacen { get; set; }

        /// <summary>
        /// Gets or Sets Albaranes
        /// </summary>
        [DataMember(Name="albaranes")]
        public List<AlbaranFactura> Albaranes { get; set; }

        /// <summary>
        /// Gets or Sets Totales
        /// </summary>
        [DataMember(Name="totales")]
        public TotalFactura Totales { get; set; }

        /// <summary>
        /// Gets or Sets Impuestos
        /// </summary>
        [DataMember(Name="impuestos")]
        public List<Impuesto> Impuestos { get; set; }

        /// <summary>
        /// Gets or Sets Cargos
        /// </summary>
        [DataMember(Name="cargos")]
        public List<Cargo> Cargos { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Null string fields append nothing, leaving an empty label line rather than the word
            // null.
            var sb = new StringBuilder();
            sb.Append("class Factura {\n");
            sb.Append("  CodigoCliente: ").Append(CodigoCliente).Append("\n");
            sb.Append("  NumeroFactura: ").Append(NumeroFactura).Append("\n");
            sb.Append("  FechaFactura: ").Append(FechaFactura).Append("\n");
            sb.Append("  FechaVencimiento: ").Append(FechaVencimiento).Append("\n");
            sb.Append("  CodigoAlmacen: ").Append(CodigoAlmacen).Append("\n");
            sb.Append("  DescripcionAlmacen: ").Append(DescripcionAlmacen).Append("\n");
            // The three lists print through List<T>.ToString, which gives their type name, not
            // their entries; a null list appends nothing.
            sb.Append("  Albaranes: ").Append(Albaranes).Append("\n");
            // Totales is appended through TotalFactura's own ToString, so its nested text follows
            // this label; a null Totales appends nothing.
            sb.Append("  Totales: ").Append(Totales).Append("\n");
            sb.Append("  Impuestos: ").Append(Impuestos).Append("\n");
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
            // Totales nests as a JSON object and the three lists become arrays; without settings,
            // null members are still written as null.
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
            // Exact runtime type match is required, so a derived-class instance never equals a
            // plain Factura, even with the same fields.
            return obj.GetType() == GetType() && Equals((Factura)obj);
        }

        /// <summary>
        /// Returns true if Factura instances are equal
        /// </summary>
        /// <param name="other">Instance of Factura to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Factura other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // String fields compare ordinally and case-sensitively, and dates are matched as raw
            // text. Totales matches when == holds or when it is non-null and its Equals accepts
            // the other side, so a null Totales matches only another null. Albaranes, Impuestos
            // and Cargos compare element by element in order, so the same taxes listed in another
            // order make two invoices unequal, and a null list never equals an empty one.
            return 
                (
                    CodigoCliente == other.CodigoCliente ||
                    CodigoCliente != null &&
                    CodigoCliente.Equals(other.CodigoCliente)
                ) && 
                (
                    NumeroFactura == other.NumeroFactura ||
                    NumeroFactura != null &&
                    NumeroFactura.Equals(other.NumeroFactura)
                ) && 
                (
                    FechaFactura == other.FechaFactura ||
                    FechaFactura != null &&
                    FechaFactura.Equals(other.FechaFactura)
                ) && 
                (
                    FechaVencimiento == other.FechaVencimiento ||
                    FechaVencimiento != null &&
                    FechaVencimiento.Equals(other.FechaVencimiento)
                ) && 
                (
                    CodigoAlmacen == other.CodigoAlmacen ||
                    CodigoAlmacen != null &&
                    CodigoAlmacen.Equals(other.CodigoAlmacen)
                ) && 
                (
                    DescripcionAlmacen == other.DescripcionAlmacen ||
                    DescripcionAlmacen != null &&
                    DescripcionAlmacen.Equals(other.DescripcionAlmacen)
                ) && 
                (
                    Albaranes == other.Albaranes ||
                    Albaranes != null &&
                    other.Albaranes != null &&
                    Albaranes.SequenceEqual(other.Albaranes)
                ) && 
                (
                    Totales == other.Totales ||
                    Totales != null &&
                    Totales.Equals(other.Totales)
                ) && 
                (
                    Impuestos == other.Impuestos ||
                    Impuestos != null &&
                    other.Impuestos != null &&
                    Impuestos.SequenceEqual(other.Impuestos)
                ) && 
                (
                    Cargos == other.Cargos ||
                    Cargos != null &&
                    other.Cargos != null &&
                    Cargos.SequenceEqual(other.Cargos)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Starts at 41; each non-null field multiplies the running value by 59 and adds its
            // own hash, wrapping past int range. With only CodigoCliente (h1) and NumeroFactura
            // (h2) set the result is (41*59 + h1)*59 + h2 = 142721 + 59*h1 + h2. Null fields leave
            // the value unchanged.
            unchecked // Overflow is fine, just wrap
            {
                var hashCode = 41;
                if (CodigoCliente != null)
                    hashCode = hashCode * 59 + CodigoCliente.GetHashCode();
                if (NumeroFactura != null)
                    hashCode = hashCode * 59 + NumeroFactura.GetHashCode();
                if (FechaFactura != null)
                    hashCode = hashCode * 59 + FechaFactura.GetHashCode();
                if (FechaVencimiento != null)
                    hashCode = hashCode * 59 + FechaVencimiento.GetHashCode();
                if (CodigoAlmacen != null)
                    hashCode = hashCode * 59 + CodigoAlmacen.GetHashCode();
                if (DescripcionAlmacen != null)
                    hashCode = hashCode * 59 + DescripcionAlmacen.GetHashCode();
                if (Albaranes != null)
                    hashCode = hashCode * 59 + ListHash.Of(Albaranes);
                // Totales contributes TotalFactura's own GetHashCode, matching the Equals call on
                // Totales in the typed Equals above.
                if (Totales != null)
                    hashCode = hashCode * 59 + Totales.GetHashCode();
                if (Impuestos != null)
                    hashCode = hashCode * 59 + ListHash.Of(Impuestos);
                if (Cargos != null)
                    hashCode = hashCode * 59 + ListHash.Of(Cargos);
                // The hashed fields mirror the compared fields; any field added to one needs the
                // same step in the other. Changing a field after using the instance as a
                // dictionary key changes its hash.
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(Factura left, Factura right)
        {
            // Static object.Equals treats two nulls as equal and one null as unequal, then calls
            // the Equals(object) override, so the operator is null-tolerant.
            return Equals(left, right);
        }

        public static bool operator !=(Factura left, Factura right)
        {
            // Defined as the negation of the == path so both operators always agree.
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
