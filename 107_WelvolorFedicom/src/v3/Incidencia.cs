using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Welvolor.Fedicom.v3
{ 
    /// <summary>
    /// Data contract for an incident code and its description.
    /// </summary>
    [DataContract]
        public class Incidencia : IEquatable<Incidencia>
    { 
        /// <summary>
        /// Código de la incidencia
        /// </summary>
        /// <value>Código de la incidencia</value>
        [DataMember(Name="codigo")]
        public string Codigo { get; set; }

        /// <summary>
        /// Descripción de la incidencia
        /// </summary>
        /// <value>Descripción de la incidencia</value>
        [DataMember(Name="descripcion")]
        public string Descripcion { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class Incidencia {\n");
            sb.Append("  Codigo: ").Append(Codigo).Append("\n");
            sb.Append("  Descripcion: ").Append(Descripcion).Append("\n");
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
            return obj.GetType() == GetType() && Equals((Incidencia)obj);
        }

        /// <summary>
        /// Returns true if Incidencia instances are equal
        /// </summary>
        /// <param name="other">Instance of Incidencia to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Incidencia other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Both members compare ordinally and case-sensitively. Matching nulls count as equal.
            return 
                (
                    Codigo == other.Codigo ||
                    Codigo != null &&
                    Codigo.Equals(other.Codigo)
                ) && 
                (
                    Descripcion == other.Descripcion ||
                    Descripcion != null &&
                    Descripcion.Equals(other.Descripcion)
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
                // With both members null, the hash is 41. With only Codigo set, it is 2419 +
                // Codigo's hash.
                var hashCode = 41;
                if (Codigo != null)
                    hashCode = hashCode * 59 + Codigo.GetHashCode();
                if (Descripcion != null)
                    hashCode = hashCode * 59 + Descripcion.GetHashCode();
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Null-safe and defers to the virtual Equals.
        /// </summary>
        public static bool operator ==(Incidencia left, Incidencia right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Incidencia left, Incidencia right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
