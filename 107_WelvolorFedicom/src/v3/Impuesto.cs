using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Welvolor.Fedicom.v3
{ 
    /// <summary>
    /// Data contract for one tax entry. It holds the base, the rate, the amount and the surcharge.
    /// </summary>
    [DataContract]
        public class Impuesto : IEquatable<Impuesto>
    { 
        /// <summary>
        /// Tipo de impuesto (iva, etc.)
        /// </summary>
        /// <value>Tipo de impuesto (iva, etc.)</value>
        [DataMember(Name="tipo")]
        public string Tipo { get; set; }

        /// <summary>
        /// Base Imponible
        /// </summary>
        /// <value>Base Imponible</value>
        [DataMember(Name="baseImpuesto")]
        public decimal? BaseImpuesto { get; set; }

        /// <summary>
        /// Porcentaje impuesto
        /// </summary>
        /// <value>Porcentaje impuesto</value>
        [DataMember(Name="porcentaje")]
        public decimal? Porcentaje { get; set; }

        /// <summary>
        /// Importe impuesto
        /// </summary>
        /// <value>Importe impuesto</value>
        [DataMember(Name="importe")]
        public decimal? Importe { get; set; }

        /// <summary>
        /// Porcentaje de recargo
        /// </summary>
        /// <value>Porcentaje de recargo</value>
        [DataMember(Name="porcentajeRecargo")]
        public decimal? PorcentajeRecargo { get; set; }

        /// <summary>
        /// Importe de recargo
        /// </summary>
        /// <value>Importe de recargo</value>
        [DataMember(Name="importeRecargo")]
        public decimal? ImporteRecargo { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class Impuesto {\n");
            sb.Append("  Tipo: ").Append(Tipo).Append("\n");
            sb.Append("  BaseImpuesto: ").Append(BaseImpuesto).Append("\n");
            sb.Append("  Porcentaje: ").Append(Porcentaje).Append("\n");
            sb.Append("  Importe: ").Append(Importe).Append("\n");
            sb.Append("  PorcentajeRecargo: ").Append(PorcentajeRecargo).Append("\n");
            sb.Append("  ImporteRecargo: ").Append(ImporteRecargo).Append("\n");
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
            return obj.GetType() == GetType() && Equals((Impuesto)obj);
        }

        /// <summary>
        /// Returns true if Impuesto instances are equal
        /// </summary>
        /// <param name="other">Instance of Impuesto to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Impuesto other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Each decimal compares by value, so 21 equals 21.00. Null equals only null, so null
            // and 0 are not equal.
            return 
                (
                    Tipo == other.Tipo ||
                    Tipo != null &&
                    Tipo.Equals(other.Tipo)
                ) && 
                (
                    BaseImpuesto == other.BaseImpuesto ||
                    BaseImpuesto != null &&
                    BaseImpuesto.Equals(other.BaseImpuesto)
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
                ) && 
                (
                    PorcentajeRecargo == other.PorcentajeRecargo ||
                    PorcentajeRecargo != null &&
                    PorcentajeRecargo.Equals(other.PorcentajeRecargo)
                ) && 
                (
                    ImporteRecargo == other.ImporteRecargo ||
                    ImporteRecargo != null &&
                    ImporteRecargo.Equals(other.ImporteRecargo)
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
                // Each non-null member adds *59+h, and null members are skipped. Only Tipo null
                // versus only Importe null yields different hashes as long as the member values
                // differ.
                var hashCode = 41;
                if (Tipo != null)
                    hashCode = hashCode * 59 + Tipo.GetHashCode();
                if (BaseImpuesto != null)
                    hashCode = hashCode * 59 + BaseImpuesto.GetHashCode();
                if (Porcentaje != null)
                    hashCode = hashCode * 59 + Porcentaje.GetHashCode();
                if (Importe != null)
                    hashCode = hashCode * 59 + Importe.GetHashCode();
                // The decimal hash depends only on the value, so 4.0 and 4 hash alike and stay
                // consistent with Equals.
                if (PorcentajeRecargo != null)
                    hashCode = hashCode * 59 + PorcentajeRecargo.GetHashCode();
                if (ImporteRecargo != null)
                    hashCode = hashCode * 59 + ImporteRecargo.GetHashCode();
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Two null references compare equal.
        /// </summary>
        public static bool operator ==(Impuesto left, Impuesto right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Impuesto left, Impuesto right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
