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
    /// A typed notification attached to an order, holding a type and a value as plain strings. Two
    /// notifications are equal when both strings match ordinally, with null equal only to null.
    /// </summary>
    [DataContract]
    public class Notificacion :  IEquatable<Notificacion>
    {
        /// <summary>
        /// Gets or Sets Tipo
        /// </summary>
        [DataMember(Name="tipo")]
        public string Tipo { get; set; }

        /// <summary>
        /// Gets or Sets Valor
        /// </summary>
        [DataMember(Name="valor")]
        public string Valor { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A null Tipo or Valor prints as an empty value after its label.
            var sb = new StringBuilder();
            sb.Append("class Notificacion {\n");
            sb.Append("  Tipo: ").Append(Tipo).Append("\n");
            sb.Append("  Valor: ").Append(Valor).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Serialized keys are "tipo" and "valor", taken from the DataMember names.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // A null argument is never equal, and this check also guards the cast below.
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must be identical, so a subclass instance never equals a base
            // instance.
            return obj.GetType() == GetType() && Equals((Notificacion)obj);
        }

        /// <summary>
        /// Returns true if Notificacion instances are equal
        /// </summary>
        /// <param name="other">Instance of Notificacion to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Notificacion other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Comparison is case-sensitive, so "A" and "a" differ. Two null Tipo values count as
            // equal.
            return 
                (
                    Tipo == other.Tipo ||
                    Tipo != null &&
                    Tipo.Equals(other.Tipo)
                ) && 
                (
                    Valor == other.Valor ||
                    Valor != null &&
                    Valor.Equals(other.Valor)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Wraparound is allowed so that large string hashes do not throw in a checked build.
            unchecked // Overflow is fine, just wrap
            {
                // Seed 41, multiplier 59. With both fields null the result is exactly 41. Because
                // nulls are skipped, Tipo = "x" with Valor null hashes the same as Tipo null with
                // Valor = "x".
                var hashCode = 41;
                if (Tipo != null)
                    hashCode = hashCode * 59 + Tipo.GetHashCode();
                if (Valor != null)
                    hashCode = hashCode * 59 + Valor.GetHashCode();
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Null-safe through the static object.Equals: two nulls are equal, and one null is not.
        /// </summary>
        public static bool operator ==(Notificacion left, Notificacion right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Notificacion left, Notificacion right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
