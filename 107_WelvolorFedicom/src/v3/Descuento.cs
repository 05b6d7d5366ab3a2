using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Welvolor.Fedicom.v3
{ 
    /// <summary>
    /// Data contract for a discount line. Percentage and amount travel as strings and are never
    /// parsed here.
    /// </summary>
    [DataContract]
        public class Descuento : IEquatable<Descuento>
    { 
        /// <summary>
        /// Tipo de descuento (DescuentoComercialA, DescuentoFinancieroA, etc.)
        /// </summary>
        /// <value>Tipo de descuento (DescuentoComercialA, DescuentoFinancieroA, etc.)</value>
        [DataMember(Name="tipo")]
        public string Tipo { get; set; }

        /// <summary>
        /// Descripcion descuento
        /// </summary>
        /// <value>Descripcion descuento</value>
        [DataMember(Name="descripcion")]
        public string Descripcion { get; set; }

        /// <summary>
        /// Porcentaje de descuento
        /// </summary>
        /// <value>Porcentaje de descuento</value>
        [DataMember(Name="porcentaje")]
        public string Porcentaje { get; set; }

        /// <summary>
        /// Importe descuento
        /// </summary>
        /// <value>Importe descuento</value>
        [DataMember(Name="importe")]
        public string Importe { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class Descuento {\n");
            sb.Append("  Tipo: ").Append(Tipo).Append("\n");
            sb.Append("  Descripcion: ").Append(Descripcion).Append("\n");
            sb.Append("  Porcentaje: ").Append(Porcentaje).Append("\n");
            sb.Append("  Importe: ").Append(Importe).Append("\n");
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
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == GetType() && Equals((Descuento)obj);
        }

        /// <summary>
        /// Returns true if Descuento instances are equal
        /// </summary>
        /// <param name="other">Instance of Descuento to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Descuento other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // All four members compare ordinally and case-sensitively. Two nulls count as equal
            // for each member.
            return 
                (
                    Tipo == other.Tipo ||
                    Tipo != null &&
                    Tipo.Equals(other.Tipo)
                ) && 
                (
                    Descripcion == other.Descripcion ||
                    Descripcion != null &&
                    Descripcion.Equals(other.Descripcion)
                ) && 
                (
                    Porcentaje == other.Porcentaje ||
                    Porcentaje != null &&
                    Porcentaje.Equals(other.Porcentaje)
                ) && 
                (
                    Importe == other.Importe ||
                    Importe != null &&
                    Importe.Equals(other.Importe)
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
                // The order of the steps matters: swapping the values of Tipo and Descripcion
                // changes the hash.
                var hashCode = 41;
                if (Tipo != null)
                    hashCode = hashCode * 59 + Tipo.GetHashCode();
                if (Descripcion != null)
                    hashCode = hashCode * 59 + Descripcion.GetHashCode();
                if (Porcentaje != null)
                    hashCode = hashCode * 59 + Porcentaje.GetHashCode();
                if (Importe != null)
                    hashCode = hashCode * 59 + Importe.GetHashCode();
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Null-aware equality. Two null references are equal.
        /// </summary>
        public static bool operator ==(Descuento left, Descuento right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// This is always the exact negation of ==.
        /// </summary>
        public static bool operator !=(Descuento left, Descuento right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
