using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Welvolor.Fedicom.v3 
{ 
    /// <summary>
    /// Deferred-delivery entry. Compares by value on both fields, so two entries with the same date
    /// and quantity are equal even as separate instances.
    /// </summary>
    [DataContract]
    public class ServicioAplazado :  IEquatable<ServicioAplazado>

    { 
        /// <summary>
        /// Kept as a string, so dates compare by exact text: two spellings of the same day are not
        /// equal.
        /// </summary>
        [DataMember(Name="fechaServicio")]
        public string FechaServicio { get; set; }
        /// <summary>
        /// Gets or Sets Cantidad
        /// </summary>
        [DataMember(Name="cantidad")]
        public int? Cantidad { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class ServicioAplazado {\n");
            sb.Append("  FechaServicio: ").Append(FechaServicio).Append("\n");
            sb.Append("  Cantidad: ").Append(Cantidad).Append("\n");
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
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact-type check keeps a subclass instance from equalling a base instance, which
            // keeps Equals symmetric.
            return obj.GetType() == GetType() && Equals((ServicioAplazado)obj);
        }

        /// <summary>
        /// Returns true if ServicioAplazado instances are equal
        /// </summary>
        /// <param name="other">Instance of ServicioAplazado to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ServicioAplazado other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Each field matches when both are null or both hold equal values; a null on one side
            // only makes the pair unequal.
            return 
                (
                    FechaServicio == other.FechaServicio ||
                    FechaServicio != null &&
                    FechaServicio.Equals(other.FechaServicio)
                ) && 
                (
                    Cantidad == other.Cantidad ||
                    Cantidad != null &&
                    Cantidad.Equals(other.Cantidad)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Unchecked lets the multiply-and-add wrap around instead of throwing when the hash
            // overflows.
            unchecked
            {
                var hashCode = 41;
                // A null field is skipped rather than hashed, so all-null instances share the seed
                // 41.
                if (FechaServicio != null)
                    hashCode = hashCode * 59 + FechaServicio.GetHashCode();
                if (Cantidad != null)
                    hashCode = hashCode * 59 + Cantidad.GetHashCode();
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Routes through object.Equals, which handles null on either side before calling the
        /// override, so null == null is true.
        /// </summary>
        public static bool operator ==(ServicioAplazado left, ServicioAplazado right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ServicioAplazado left, ServicioAplazado right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
