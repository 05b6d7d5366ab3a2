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
    /// Data contract for a delivery-note confirmation. Its members serialize under the camelCase
    /// names given in DataMember.
    /// </summary>
    [DataContract]
        public class ConfirmacionAlbaran : IEquatable<ConfirmacionAlbaran>
    { 
        /// <summary>
        /// Numero albarán
        /// </summary>
        /// <value>Numero albarán</value>
        [DataMember(Name="numeroAlbaran")]
        public string NumeroAlbaran { get; set; }

        /// <summary>
        /// Fecha albarán en formato YYYYMMDD
        /// </summary>
        /// <value>Fecha albarán en formato YYYYMMDD</value>
        [DataMember(Name="fechaAlbaran")]
        public string FechaAlbaran { get; set; }

        /// <summary>
        /// Gets or Sets Lineas
        /// </summary>
        [DataMember(Name="lineas")]
        public List<LineaConfirmacionAlbaran> Lineas { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class ConfirmacionAlbaran {\n");
            sb.Append("  NumeroAlbaran: ").Append(NumeroAlbaran).Append("\n");
            sb.Append("  FechaAlbaran: ").Append(FechaAlbaran).Append("\n");
            // Appending a list gives its type name, not its lines, so this text shows only whether
            // Lineas is set.
            sb.Append("  Lineas: ").Append(Lineas).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Serializes with Newtonsoft.Json as indented JSON. Null members are written as JSON
            // null unless the serializer settings say otherwise.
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
            // An exact type match is required, so a derived instance is never equal to a base
            // instance with the same values.
            return obj.GetType() == GetType() && Equals((ConfirmacionAlbaran)obj);
        }

        /// <summary>
        /// Returns true if ConfirmacionAlbaran instances are equal
        /// </summary>
        /// <param name="other">Instance of ConfirmacionAlbaran to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ConfirmacionAlbaran other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Strings compare ordinally and are case-sensitive. Two nulls count as equal, but null
            // and "" do not.
            return 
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
                    Lineas == other.Lineas ||
                    Lineas != null &&
                    other.Lineas != null &&
                    Lineas.SequenceEqual(other.Lineas)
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
                // Each non-null member adds one step of hash*59+h. A null member adds no step.
                // With only NumeroAlbaran set, the hash is 41*59 + h = 2419 + h.
                var hashCode = 41;
                if (NumeroAlbaran != null)
                    hashCode = hashCode * 59 + NumeroAlbaran.GetHashCode();
                if (FechaAlbaran != null)
                    hashCode = hashCode * 59 + FechaAlbaran.GetHashCode();
                if (Lineas != null)
                    hashCode = hashCode * 59 + ListHash.Of(Lineas);
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(ConfirmacionAlbaran left, ConfirmacionAlbaran right)
        {
            // The static object.Equals returns true for two nulls and false for one null, then
            // calls the virtual Equals above.
            return Equals(left, right);
        }

        public static bool operator !=(ConfirmacionAlbaran left, ConfirmacionAlbaran right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
