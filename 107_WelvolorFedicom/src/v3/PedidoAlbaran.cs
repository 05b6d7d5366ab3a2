using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace Welvolor.Fedicom.v3
{ 
    /// <summary>
    /// Reference from a delivery note back to the order it served. Aplazamiento is the only
    /// non-string member. Two references are equal when all five members match.
    /// </summary>
    [DataContract]
    public class PedidoAlbaran :  IEquatable<PedidoAlbaran>
    {
        /// <summary>
        /// Gets or Sets NumeroPedido
        /// </summary>
        [DataMember(Name="numeroPedido")]
        public string NumeroPedido { get; set; }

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
        /// Gets or Sets Aplazamiento
        /// </summary>
        [DataMember(Name="aplazamiento")]
        public int? Aplazamiento { get; set; }

        /// <summary>
        /// Gets or Sets Canal
        /// </summary>
        [DataMember(Name="canal")]
        public string Canal { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A null Aplazamiento prints as an empty value after its label.
            var sb = new StringBuilder();
            sb.Append("class PedidoAlbaran {\n");
            sb.Append("  NumeroPedido: ").Append(NumeroPedido).Append("\n");
            sb.Append("  NumeroPedidoOrigen: ").Append(NumeroPedidoOrigen).Append("\n");
            sb.Append("  TipoPedido: ").Append(TipoPedido).Append("\n");
            sb.Append("  Aplazamiento: ").Append(Aplazamiento).Append("\n");
            sb.Append("  Canal: ").Append(Canal).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Keys follow the DataMember names: "numeroPedido", "numeroPedidoOrigen",
            // "tipoPedido", "aplazamiento" and "canal".
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // Null is never equal, and this also protects the cast below.
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact runtime type match is required, so derived instances are never equal to a
            // PedidoAlbaran.
            return obj.GetType() == GetType() && Equals((PedidoAlbaran)obj);
        }

        /// <summary>
        /// Returns true if PedidoAlbaran instances are equal
        /// </summary>
        /// <param name="other">Instance of PedidoAlbaran to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PedidoAlbaran other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Strings compare ordinally and case-sensitively. Aplazamiento null equals only null,
            // so null and 0 are different.
            return 
                (
                    NumeroPedido == other.NumeroPedido ||
                    NumeroPedido != null &&
                    NumeroPedido.Equals(other.NumeroPedido)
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
                    Aplazamiento == other.Aplazamiento ||
                    Aplazamiento != null &&
                    Aplazamiento.Equals(other.Aplazamiento)
                ) && 
                (
                    Canal == other.Canal ||
                    Canal != null &&
                    Canal.Equals(other.Canal)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Unchecked so that the multiply-and-add may wrap past int.MaxValue without an
            // exception.
            unchecked // Overflow is fine, just wrap
            {
                // Seed 41, multiplier 59, nulls skipped. For example, only Aplazamiento = 2 gives
                // 41 * 59 + 2 = 2421.
                var hashCode = 41;
                if (NumeroPedido != null)
                    hashCode = hashCode * 59 + NumeroPedido.GetHashCode();
                if (NumeroPedidoOrigen != null)
                    hashCode = hashCode * 59 + NumeroPedidoOrigen.GetHashCode();
                if (TipoPedido != null)
                    hashCode = hashCode * 59 + TipoPedido.GetHashCode();
                if (Aplazamiento != null)
                    hashCode = hashCode * 59 + Aplazamiento.GetHashCode();
                if (Canal != null)
                    hashCode = hashCode * 59 + Canal.GetHashCode();
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Null-safe value equality through the static object.Equals.
        /// </summary>
        public static bool operator ==(PedidoAlbaran left, PedidoAlbaran right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(PedidoAlbaran left, PedidoAlbaran right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
