/*
 * Holds one delivery-note record as a data contract of string fields, nested lists and a totals
 * object, and gives it value semantics. ToJson serializes it with Newtonsoft.Json, which follows
 * the DataMember names. Equals(object) checks the exact runtime type and then defers to the typed
 * Equals, which compares every property. The == and != operators route through object.Equals, so
 * nulls are handled before either overload runs. GetHashCode folds the same properties in the same
 * order, so instances that compare equal on their string fields also agree on those fields'
 * contributions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Welvolor.Fedicom.v3
{
    /// <summary>
    /// Datos albaran
    /// </summary>
    [DataContract]
    public class Albaran :  IEquatable<Albaran>
    {
        /// <summary>
        /// Gets or Sets CodigoCliente
        /// </summary>
        [DataMember(Name="codigoCliente")]
        public string CodigoCliente { get; set; }

        /// <summary>
        /// Gets or Sets NumeroAlbaran
        /// </summary>
        [DataMember(Name="numeroAlbaran")]
        public string NumeroAlbaran { get; set; }

        /// <summary>
        /// Gets or Sets FechaAlbaran
        /// </summary>
        [DataMember(Name="fechaAlbaran")]
        public string FechaAlbaran { get; set; }

        /// <summary>
        /// Gets or Sets HoraAlbaran
        /// </summary>
        [DataMember(Name="horaAlbaran")]
        public string HoraAlbaran { get; set; }

        /// <summary>
        /// Gets or Sets NumeroFactura
        /// </summary>
        [DataMember(Name="numeroFactura")]
        public string NumeroFactura { get; set; }

        /// <summary>
        /// Gets or Sets FechaFactura
        /// </summary>
        [DataMember(Name="fechaFactura")]
        public string FechaFactura { get; set; }

        /// <summary>
        /// Gets or Sets CodigoAlmacen
        /// </summary>
        [DataMember(Name="codigoAlmacen")]
        public string CodigoAlmacen { get; set; }

        /// <summary>
        /// Gets or Sets DescripcionAlmacen
        /// </summary>
        [DataMember(Name="descripcionAlmacen")]
        public string DescripcionAlmacen { get; set; }

        /// <summary>
        /// Gets or Sets Reparto
        /// </summary>
        [DataMember(Name="reparto")]
        public string Reparto { get; set; }

        /// <summary>
        /// Gets or Sets Operador
        /// </summary>
        [DataMember(Name="operador")]
        public string Operador { get; set; }

        /// <summary>
        /// Gets or Sets Ruta
        /// </summary>
        [DataMember(Name="ruta")]
        public string Ruta { get; set; }

        /// <summary>
        /// Gets or Sets Pedidos
        /// </summary>
        [DataMember(Name="pedidos")]
        public List<PedidoAlbaran> Pedidos { get; set; }

        /// <summary>
        /// Gets or Sets Lineas
        /// </summary>
        [DataMember(Name="lineas")]
        public List<LineaAlbaran> Lineas { get; set; }

        /// <summary>
        /// Gets or Sets Totales
        /// </summary>
        [DataMember(Name="totales")]
        public TotalAlbaran Totales { get; set; }

        /// <summary>
        /// Gets or Sets Impuestos
        /// </summary>
        [DataMember(Name="impuestos")]
        public List<Impuesto> Impuestos { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a multi-line debug text with one labelled line per property, in declaration
            // order.
            var sb = new StringBuilder();
            sb.Append("class Albaran {\n");
            // A null property appends nothing and leaves only the label, so null and empty strings
            // print alike.
            sb.Append("  CodigoCliente: ").Append(CodigoCliente).Append("\n");
            sb.Append("  NumeroAlbaran: ").Append(NumeroAlbaran).Append("\n");
            sb.Append("  FechaAlbaran: ").Append(FechaAlbaran).Append("\n");
            sb.Append("  HoraAlbaran: ").Append(HoraAlbaran).Append("\n");
            sb.Append("  NumeroFactura: ").Append(NumeroFactura).Append("\n");
            sb.Append("  FechaFactura: ").Append(FechaFactura).Append("\n");
            sb.Append("  CodigoAlmacen: ").Append(CodigoAlmacen).Append("\n");
            sb.Append("  DescripcionAlmacen: ").Append(DescripcionAlmacen).Append("\n");
            sb.Append("  Reparto: ").Append(Reparto).Append("\n");
            sb.Append("  Operador: ").Append(Operador).Append("\n");
            sb.Append("  Ruta: ").Append(Ruta).Append("\n");
            // Lists go through StringBuilder.Append(object), which prints List<T>.ToString(), the
            // type name rather than the elements. The same holds for Lineas and Impuestos below.
            sb.Append("  Pedidos: ").Append(Pedidos).Append("\n");
            sb.Append("  Lineas: ").Append(Lineas).Append("\n");
            // Totales is printed with its own ToString, and that text is embedded as is inside
            // this block.
            sb.Append("  Totales: ").Append(Totales).Append("\n");
            sb.Append("  Impuestos: ").Append(Impuestos).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Because the class is marked DataContract, Json.NET serializes only the DataMember
            // properties, under their camelCase names such as codigoCliente. Null properties are
            // written as null, and the output is indented.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // A null argument is never equal here, even though the static operators treat two
            // nulls as equal.
            if (ReferenceEquals(null, obj)) return false;
            // The same reference short-circuits before all fifteen properties are compared.
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so an instance of a derived type never equals
            // a plain Albaran, which keeps the comparison symmetric.
            return obj.GetType() == GetType() && Equals((Albaran)obj);
        }

        /// <summary>
        /// Returns true if Albaran instances are equal
        /// </summary>
        /// <param name="other">Instance of Albaran to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Albaran other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Each property must match. Strings match by value: two nulls match, but one null does
            // not. Totales matches through its own Equals. Each list matches through
            // SequenceEqual, which needs the same length and the same elements in the same order.
            // Two null lists match, but a null list and an empty list do not, and [a, b] does not
            // equal [b, a].
            return 
                (
                    CodigoCliente == other.CodigoCliente ||
                    CodigoCliente != null &&
                    CodigoCliente.Equals(other.CodigoCliente)
                ) && 
                (
                    NumeroAlbaran == other.NumeroAlbaran ||
                    NumeroAlbaran != null &&
                    NumeroAlbaran.Equals(other.NumeroAlbaran)
                ) && 
                (
                    FechaAlbaran == other.FechaAlbaran ||
                    FechaAlbaran != null &&
                    FechaAlbaran.Equals(other.FechaAlbaran)
                ) && 
                (
                    HoraAlbaran == other.HoraAlbaran ||
                    HoraAlbaran != null &&
                    HoraAlbaran.Equals(other.HoraAlbaran)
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
                    Reparto == other.Reparto ||
                    Reparto != null &&
                    Reparto.Equals(other.Reparto)
                ) && 
                (
                    Operador == other.Operador ||
                    Operador != null &&
                    Operador.Equals(other.Operador)
                ) && 
                (
                    Ruta == other.Ruta ||
                    Ruta != null &&
                    Ruta.Equals(other.Ruta)
                ) && 
                (
                    Pedidos == other.Pedidos ||
                    Pedidos != null && other.Pedidos != null &&
                    Pedidos.SequenceEqual(other.Pedidos)
                ) && 
                (
                    Lineas == other.Lineas ||
                    Lineas != null && other.Lineas != null &&
                    Lineas.SequenceEqual(other.Lineas)
                ) && 
                (
                    Totales == other.Totales ||
                    Totales != null &&
                    Totales.Equals(other.Totales)
                ) && 
                (
                    Impuestos == other.Impuestos ||
                    Impuestos != null && other.Impuestos != null &&
                    Impuestos.SequenceEqual(other.Impuestos)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // Starts from 41 and, for each non-null property in declaration order, multiplies
                // by 59 and adds that property's hash. Example: with only CodigoCliente set to a
                // string whose hash is h, the result is 41 * 59 + h = 2419 + h.
                int hashCode = 41;
                // Suitable nullity checks etc, of course :)
                    if (CodigoCliente != null)
                    hashCode = hashCode * 59 + CodigoCliente.GetHashCode();
                    // Null properties are skipped rather than mixed in as zero. So an object with
                    // only NumeroAlbaran set to "x" hashes the same as one with only CodigoCliente
                    // set to "x", while Equals still tells them apart.
                    if (NumeroAlbaran != null)
                    hashCode = hashCode * 59 + NumeroAlbaran.GetHashCode();
                    if (FechaAlbaran != null)
                    hashCode = hashCode * 59 + FechaAlbaran.GetHashCode();
                    if (HoraAlbaran != null)
                    hashCode = hashCode * 59 + HoraAlbaran.GetHashCode();
                    if (NumeroFactura != null)
                    hashCode = hashCode * 59 + NumeroFactura.GetHashCode();
                    if (FechaFactura != null)
                    hashCode = hashCode * 59 + FechaFactura.GetHashCode();
                    if (CodigoAlmacen != null)
                    hashCode = hashCode * 59 + CodigoAlmacen.GetHashCode();
                    if (DescripcionAlmacen != null)
                    hashCode = hashCode * 59 + DescripcionAlmacen.GetHashCode();
                    if (Reparto != null)
                    hashCode = hashCode * 59 + Reparto.GetHashCode();
                    if (Operador != null)
                    hashCode = hashCode * 59 + Operador.GetHashCode();
                    if (Ruta != null)
                    hashCode = hashCode * 59 + Ruta.GetHashCode();
                    // Lists contribute a hash of their contents, matching how Equals compares
                    // them.
                    if (Pedidos != null)
                    hashCode = hashCode * 59 + ListHash.Of(Pedidos);
                    if (Lineas != null)
                    hashCode = hashCode * 59 + ListHash.Of(Lineas);
                    // Totales contributes its own GetHashCode, which pairs with the Totales.Equals
                    // call used in Equals.
                    if (Totales != null)
                    hashCode = hashCode * 59 + Totales.GetHashCode();
                    if (Impuestos != null)
                    hashCode = hashCode * 59 + ListHash.Of(Impuestos);
                // Reordering the steps above changes the resulting values but keeps them
                // consistent with Equals, as long as every compared property is still folded in.
                return hashCode;
            }
        }

        #region Operators

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(Albaran left, Albaran right)
        {
            // object.Equals(left, right) returns true for the same reference or two nulls and
            // false if only one side is null; otherwise it calls left.Equals(object). Writing left
            // == null here would call this operator again and never return.
            return Equals(left, right);
        }

        /// <summary>
        /// Not Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(Albaran left, Albaran right)
        {
            // Negates the same null-aware check, so two null references are not unequal.
            return !Equals(left, right);
        }

        #endregion Operators

    }
}
