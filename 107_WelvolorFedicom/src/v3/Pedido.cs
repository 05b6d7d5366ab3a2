/*
 * Models a whole order as a data-contract object. It holds header strings such as order number,
 * customer code, dates and address, a nullable deferral count, and three lists: notifications,
 * order lines and incidents. ShallowCopy gives a second Pedido that shares those list instances,
 * while ToString, ToJson, Equals and GetHashCode follow the same pattern as LineaPedido. Equality
 * is deep through the lists: SequenceEqual compares Lineas item by item with LineaPedido.Equals
 * and Notificaciones with Notificacion.Equals. Two orders therefore match only when every line and
 * every notification match, in the same order.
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
    /// Every property has a public setter, so an order's hash changes whenever a header field is
    /// reassigned. An order must not be mutated while it sits in a hash set or serves as a
    /// dictionary key.
    /// </summary>
    [DataContract]
    public class Pedido :  IEquatable<Pedido>
    {
        /// <summary>
        /// MemberwiseClone copies each property's value. Strings are immutable and Aplazamiento is
        /// copied by value, but Notificaciones, Lineas and Incidencias stay the very same List
        /// instances, so adding or removing a line through the copy also changes the original.
        /// Reassigning a property on the copy leaves the original alone. A fresh copy equals its
        /// source and hashes the same, since every list clause matches by reference.
        /// </summary>
        public Pedido ShallowCopy()
        {
            return (Pedido)this.MemberwiseClone();
        }

        /// <summary>
        /// Gets or Sets NumeroPedido
        /// </summary>
        [DataMember(Name="numeroPedido")]
        public string NumeroPedido { get; set; }

        /// <summary>
        /// Gets or Sets CodigoCliente
        /// </summary>
        [DataMember(Name="codigoCliente")]
        public string CodigoCliente { get; set; }

        /// <summary>
        /// Gets or Sets Notificaciones
        /// </summary>
        [DataMember(Name="notificaciones")]
        public List<Notificacion> Notificaciones { get; set; }

        /// <summary>
        /// Gets or Sets DireccionEnvio
        /// </summary>
        [DataMember(Name="direccionEnvio")]
        public string DireccionEnvio { get; set; }

        /// <summary>
        /// Gets or Sets CodigoAlmacenServicio
        /// </summary>
        [DataMember(Name="codigoAlmacenServicio")]
        public string CodigoAlmacenServicio { get; set; }

        /// <summary>
        /// Gets or Sets NumeroPedidoOrigen
        /// </summary>
        [DataMember(Name="numeroPedidoOrigen")]
        public string NumeroPedidoOrigen { get; set; }

        /// <summary>
        /// Gets or Sets TipoPedido
        /// </summary>
        [DataMember(Name="tipoPedido")]
        public string TipoPedido { get; set; }

        /// <summary>
        /// Gets or Sets FechaPedido
        /// </summary>
        [DataMember(Name="fechaPedido")]
        public string FechaPedido { get; set; }

        /// <summary>
        /// Gets or Sets FechaServicio
        /// </summary>
        [DataMember(Name="fechaServicio")]
        public string FechaServicio { get; set; }

        /// <summary>
        /// Gets or Sets Aplazamiento
        /// </summary>
        [DataMember(Name="aplazamiento")]
        public int? Aplazamiento { get; set; }

        /// <summary>
        /// Gets or Sets EmpresaFacturadora
        /// </summary>
        [DataMember(Name="empresaFacturadora")]
        public string EmpresaFacturadora { get; set; }

        /// <summary>
        /// Gets or Sets Observaciones
        /// </summary>
        [DataMember(Name="observaciones")]
        public string Observaciones { get; set; }

        /// <summary>
        /// Gets or Sets Lineas
        /// </summary>
        [DataMember(Name="lineas")]
        public List<LineaPedido> Lineas { get; set; }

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
            var sb = new StringBuilder();
            sb.Append("class Pedido {\n");
            sb.Append("  NumeroPedido: ").Append(NumeroPedido).Append("\n");
            sb.Append("  CodigoCliente: ").Append(CodigoCliente).Append("\n");
            // Notificaciones, Lineas and Incidencias print as their list type name, not their
            // items, because List<T> does not override ToString. Null fields leave only their
            // label.
            sb.Append("  Notificaciones: ").Append(Notificaciones).Append("\n");
            sb.Append("  DireccionEnvio: ").Append(DireccionEnvio).Append("\n");
            sb.Append("  CodigoAlmacenServicio: ").Append(CodigoAlmacenServicio).Append("\n");
            sb.Append("  NumeroPedidoOrigen: ").Append(NumeroPedidoOrigen).Append("\n");
            sb.Append("  TipoPedido: ").Append(TipoPedido).Append("\n");
            sb.Append("  FechaPedido: ").Append(FechaPedido).Append("\n");
            sb.Append("  FechaServicio: ").Append(FechaServicio).Append("\n");
            sb.Append("  Aplazamiento: ").Append(Aplazamiento).Append("\n");
            sb.Append("  EmpresaFacturadora: ").Append(EmpresaFacturadora).Append("\n");
            sb.Append("  Observaciones: ").Append(Observaciones).Append("\n");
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
            // Serialises through Newtonsoft.Json, which honours DataContract and DataMember, so
            // the JSON uses the lower-camel names from the attributes. Each LineaPedido and
            // Notificacion is nested as an object under its own DataMember names. Null properties
            // appear as JSON null under default settings.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Only an object whose runtime type is exactly Pedido reaches the typed comparison;
            // anything else, a subclass included, compares unequal.
            return obj.GetType() == GetType() && Equals((Pedido)obj);
        }

        /// <summary>
        /// Returns true if Pedido instances are equal
        /// </summary>
        /// <param name="other">Instance of Pedido to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Pedido other)
        {
            // The null test uses the overloaded ==, which resolves to object.Equals(other, null)
            // and returns without recursing into this method.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Strings and Aplazamiento match when both are null or equal by value. The three lists
            // match when they are the same instance, or when both are non-null with equal items in
            // the same order; a null list against an empty list is unequal. For Lineas, this runs
            // LineaPedido.Equals on each pair, which walks every field of each line. A different
            // Precio in a single line therefore makes two otherwise identical orders unequal.
            return 
                (
                    NumeroPedido == other.NumeroPedido ||
                    NumeroPedido != null &&
                    NumeroPedido.Equals(other.NumeroPedido)
                ) && 
                (
                    CodigoCliente == other.CodigoCliente ||
                    CodigoCliente != null &&
                    CodigoCliente.Equals(other.CodigoCliente)
                ) && 
                (
                    Notificaciones == other.Notificaciones ||
                    Notificaciones != null &&
                    other.Notificaciones != null &&
                    Notificaciones.SequenceEqual(other.Notificaciones)
                ) && 
                (
                    DireccionEnvio == other.DireccionEnvio ||
                    DireccionEnvio != null &&
                    DireccionEnvio.Equals(other.DireccionEnvio)
                ) && 
                (
                    CodigoAlmacenServicio == other.CodigoAlmacenServicio ||
                    CodigoAlmacenServicio != null &&
                    CodigoAlmacenServicio.Equals(other.CodigoAlmacenServicio)
                ) && 
                (
                    NumeroPedidoOrigen == other.NumeroPedidoOrigen ||
                    NumeroPedidoOrigen != null &&
                    NumeroPedidoOrigen.Equals(other.NumeroPedidoOrigen)
                ) && 
                (
                    TipoPedido == other.TipoPedido ||
                    TipoPedido != null &&
                    TipoPedido.Equals(other.TipoPedido)
                ) && 
                (
                    FechaPedido == other.FechaPedido ||
                    FechaPedido != null &&
                    FechaPedido.Equals(other.FechaPedido)
                ) && 
                (
                    FechaServicio == other.FechaServicio ||
                    FechaServicio != null &&
                    FechaServicio.Equals(other.FechaServicio)
                ) && 
                (
                    Aplazamiento == other.Aplazamiento ||
                    Aplazamiento != null &&
                    Aplazamiento.Equals(other.Aplazamiento)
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
            // Uses the same scheme as LineaPedido: start at 41, then for each non-null property in
            // declaration order multiply by 59 and add its hash, wrapping on overflow. A Pedido
            // with only Aplazamiento = 3 hashes to 41 * 59 + 3 = 2422; with every property null it
            // stays 41.
            unchecked // Overflow is fine, just wrap
            {
                var hashCode = 41;
                if (NumeroPedido != null)
                    hashCode = hashCode * 59 + NumeroPedido.GetHashCode();
                if (CodigoCliente != null)
                    hashCode = hashCode * 59 + CodigoCliente.GetHashCode();
                // This uses the hashes of the notifications the list contains, in order.
                if (Notificaciones != null)
                    hashCode = hashCode * 59 + ListHash.Of(Notificaciones);
                if (DireccionEnvio != null)
                    hashCode = hashCode * 59 + DireccionEnvio.GetHashCode();
                if (CodigoAlmacenServicio != null)
                    hashCode = hashCode * 59 + CodigoAlmacenServicio.GetHashCode();
                if (NumeroPedidoOrigen != null)
                    hashCode = hashCode * 59 + NumeroPedidoOrigen.GetHashCode();
                if (TipoPedido != null)
                    hashCode = hashCode * 59 + TipoPedido.GetHashCode();
                if (FechaPedido != null)
                    hashCode = hashCode * 59 + FechaPedido.GetHashCode();
                if (FechaServicio != null)
                    hashCode = hashCode * 59 + FechaServicio.GetHashCode();
                if (Aplazamiento != null)
                    hashCode = hashCode * 59 + Aplazamiento.GetHashCode();
                if (EmpresaFacturadora != null)
                    hashCode = hashCode * 59 + EmpresaFacturadora.GetHashCode();
                if (Observaciones != null)
                    hashCode = hashCode * 59 + Observaciones.GetHashCode();
                // This uses the hashes of the lines in Lineas, in order.
                if (Lineas != null)
                    hashCode = hashCode * 59 + ListHash.Of(Lineas);
                // Every field folded into the hash is also compared in Equals, which keeps equal
                // orders hashing alike. A field added to one method has to be added to the other.
                if (Incidencias != null)
                    hashCode = hashCode * 59 + ListHash.Of(Incidencias);
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Routes through static object.Equals. Two null orders are equal, a single null side is
        /// unequal, and otherwise the overridden Equals(object) decides by value.
        /// </summary>
        public static bool operator ==(Pedido left, Pedido right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// The exact negation of ==, so the two operators always agree.
        /// </summary>
        public static bool operator !=(Pedido left, Pedido right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
