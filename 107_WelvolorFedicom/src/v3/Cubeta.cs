using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Welvolor.Fedicom.v3
{ 
    /// <summary>
    /// Data contract for a container with its code and closing units.
    /// </summary>
    [DataContract]
        public class Cubeta : IEquatable<Cubeta>
    { 
        /// <summary>
        /// Código de la cubeta
        /// </summary>
        /// <value>Código de la cubeta</value>
        [DataMember(Name="codigo")]
        public string Codigo { get; set; }

        /// <summary>
        /// Unidades de cierre de la cubeta
        /// </summary>
        /// <value>Unidades de cierre de la cubeta</value>
        [DataMember(Name="unidades")]
        public decimal? Unidades { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class Cubeta {\n");
            sb.Append("  Codigo: ").Append(Codigo).Append("\n");
            // A null Unidades appends nothing, so the line ends right after the label.
            sb.Append("  Unidades: ").Append(Unidades).Append("\n");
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
            return obj.GetType() == GetType() && Equals((Cubeta)obj);
        }

        /// <summary>
        /// Returns true if Cubeta instances are equal
        /// </summary>
        /// <param name="other">Instance of Cubeta to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Cubeta other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Unidades compares as a decimal value, so 1.0 equals 1.00. Two nulls are equal, and
            // null never equals a value.
            return 
                (
                    Codigo == other.Codigo ||
                    Codigo != null &&
                    Codigo.Equals(other.Codigo)
                ) && 
                (
                    Unidades == other.Unidades ||
                    Unidades != null &&
                    Unidades.Equals(other.Unidades)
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
                // The hash starts at 41 and adds *59+h for each non-null member. Unidades
                // contributes the decimal's hash, which is the same for 1.0 and 1.00.
                var hashCode = 41;
                if (Codigo != null)
                    hashCode = hashCode * 59 + Codigo.GetHashCode();
                if (Unidades != null)
                    hashCode = hashCode * 59 + Unidades.GetHashCode();
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Handles null on either side without throwing, and defers to the virtual Equals.
        /// </summary>
        public static bool operator ==(Cubeta left, Cubeta right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Cubeta left, Cubeta right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
