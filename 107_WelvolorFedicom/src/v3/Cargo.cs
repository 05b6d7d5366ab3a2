using System;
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
    /// Cargo
    /// </summary>
    [DataContract]
    public class Cargo :  IEquatable<Cargo>
    {
        /// <summary>
        /// Gets or Sets Tipo
        /// </summary>
        [DataMember(Name="tipo")]
        public string Tipo { get; set; }

        /// <summary>
        /// Gets or Sets Descripcion
        /// </summary>
        [DataMember(Name="descripcion")]
        public string Descripcion { get; set; }

        /// <summary>
        /// Gets or Sets BaseCargo
        /// </summary>
        [DataMember(Name="baseCargo")]
        public decimal? BaseCargo { get; set; }

        /// <summary>
        /// Gets or Sets Porcentaje
        /// </summary>
        [DataMember(Name="porcentaje")]
        public string Porcentaje { get; set; }

        /// <summary>
        /// Gets or Sets Importe
        /// </summary>
        [DataMember(Name="importe")]
        public string Importe { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class Cargo {\n");
            sb.Append("  Tipo: ").Append(Tipo).Append("\n");
            sb.Append("  Descripcion: ").Append(Descripcion).Append("\n");
            sb.Append("  BaseCargo: ").Append(BaseCargo).Append("\n");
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
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a subclass instance never equals a base
            // instance.
            return obj.GetType() == GetType() && Equals((Cargo)obj);
        }

        /// <summary>
        /// Returns true if Cargo instances are equal
        /// </summary>
        /// <param name="other">Instance of Cargo to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Cargo other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Porcentaje and Importe are strings, so they compare as text: "5" and "5.0" differ.
            // BaseCargo is a decimal and compares by value.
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
                    BaseCargo == other.BaseCargo ||
                    BaseCargo != null &&
                    BaseCargo.Equals(other.BaseCargo)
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
                // Seed 41 and multiplier 59, with null fields skipped.
                int hashCode = 41;
                // Suitable nullity checks etc, of course :)
                    if (Tipo != null)
                    hashCode = hashCode * 59 + Tipo.GetHashCode();
                    if (Descripcion != null)
                    hashCode = hashCode * 59 + Descripcion.GetHashCode();
                    if (BaseCargo != null)
                    hashCode = hashCode * 59 + BaseCargo.GetHashCode();
                    if (Porcentaje != null)
                    hashCode = hashCode * 59 + Porcentaje.GetHashCode();
                    if (Importe != null)
                    hashCode = hashCode * 59 + Importe.GetHashCode();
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
        public static bool operator ==(Cargo left, Cargo right)
        {
            // object.Equals deals with a null on either side, then calls the overridden Equals.
            return Equals(left, right);
        }

        /// <summary>
        /// Not Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(Cargo left, Cargo right)
        {
            return !Equals(left, right);
        }

        #endregion Operators

    }
}
