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
    /// Condición
    /// </summary>
    [DataContract]
    public class Condicion :  IEquatable<Condicion>
    {
        /// <summary>
        /// Gets or Sets Codigo
        /// </summary>
        [DataMember(Name="codigo")]
        public string Codigo { get; set; }

        /// <summary>
        /// Gets or Sets FechaInicio
        /// </summary>
        [DataMember(Name="fechaInicio")]
        public string FechaInicio { get; set; }

        /// <summary>
        /// Gets or Sets FechaFin
        /// </summary>
        [DataMember(Name="fechaFin")]
        public string FechaFin { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class Condicion {\n");
            sb.Append("  Codigo: ").Append(Codigo).Append("\n");
            sb.Append("  FechaInicio: ").Append(FechaInicio).Append("\n");
            sb.Append("  FechaFin: ").Append(FechaFin).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Serializes with Newtonsoft.Json, indented.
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
            return obj.GetType() == GetType() && Equals((Condicion)obj);
        }

        /// <summary>
        /// Returns true if Condicion instances are equal
        /// </summary>
        /// <param name="other">Instance of Condicion to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Condicion other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The dates are kept as strings, so equality is textual: the same day written in
            // different formats does not match.
            return 
                (
                    Codigo == other.Codigo ||
                    Codigo != null &&
                    Codigo.Equals(other.Codigo)
                ) && 
                (
                    FechaInicio == other.FechaInicio ||
                    FechaInicio != null &&
                    FechaInicio.Equals(other.FechaInicio)
                ) && 
                (
                    FechaFin == other.FechaFin ||
                    FechaFin != null &&
                    FechaFin.Equals(other.FechaFin)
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
                    if (Codigo != null)
                    hashCode = hashCode * 59 + Codigo.GetHashCode();
                    if (FechaInicio != null)
                    hashCode = hashCode * 59 + FechaInicio.GetHashCode();
                    if (FechaFin != null)
                    hashCode = hashCode * 59 + FechaFin.GetHashCode();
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
        public static bool operator ==(Condicion left, Condicion right)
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
        public static bool operator !=(Condicion left, Condicion right)
        {
            return !Equals(left, right);
        }

        #endregion Operators

    }
}
