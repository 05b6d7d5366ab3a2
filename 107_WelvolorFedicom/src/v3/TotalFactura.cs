using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Welvolor.Fedicom.v3 
{ 
    /// <summary>
    /// Invoice totals as five nullable amounts. No relation among them is enforced here: the total
    /// is stored as received and never computed from the other amounts.
    /// </summary>
    [DataContract]
    public class TotalFactura :  IEquatable<TotalFactura>

    { 
        /// <summary>
        /// Importe bruto antes de descuentos para una factura
        /// </summary>
        /// <value>Importe bruto antes de descuentos para una factura</value>
        [DataMember(Name="importeBruto")]
        public decimal? ImporteBruto { get; set; }
        /// <summary>
        /// Importe del IVA para una factura
        /// </summary>
        /// <value>Importe del IVA para una factura</value>
        [DataMember(Name="importeIva")]
        public decimal? ImporteIva { get; set; }
        /// <summary>
        /// Importe del recargo para una factura
        /// </summary>
        /// <value>Importe del recargo para una factura</value>
        [DataMember(Name="importeRecargo")]
        public decimal? ImporteRecargo { get; set; }
        /// <summary>
        /// Importe total con impuestos
        /// </summary>
        /// <value>Importe total con impuestos</value>
        [DataMember(Name="importeTotal")]
        public decimal? ImporteTotal { get; set; }
        /// <summary>
        /// Importe de los cargos/gastos de envío
        /// </summary>
        /// <value>Importe de los cargos/gastos de envío</value>
        [DataMember(Name="importeCargos")]
        public decimal? ImporteCargos { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class TotalFactura {\n");
            // A null amount appends nothing, so it prints as an empty value after its label.
            sb.Append("  ImporteBruto: ").Append(ImporteBruto).Append("\n");
            sb.Append("  ImporteIva: ").Append(ImporteIva).Append("\n");
            sb.Append("  ImporteRecargo: ").Append(ImporteRecargo).Append("\n");
            sb.Append("  ImporteTotal: ").Append(ImporteTotal).Append("\n");
            sb.Append("  ImporteCargos: ").Append(ImporteCargos).Append("\n");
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
            // Exact runtime type match keeps the comparison symmetric with subclasses.
            return obj.GetType() == GetType() && Equals((TotalFactura)obj);
        }

        /// <summary>
        /// Returns true if TotalFactura instances are equal
        /// </summary>
        /// <param name="other">Instance of TotalFactura to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(TotalFactura other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Amounts match when both are null or both are equal. Decimal scale does not matter,
            // so 10.5 and 10.50 are equal.
            return 
                (
                    ImporteBruto == other.ImporteBruto ||
                    ImporteBruto != null &&
                    ImporteBruto.Equals(other.ImporteBruto)
                ) && 
                (
                    ImporteIva == other.ImporteIva ||
                    ImporteIva != null &&
                    ImporteIva.Equals(other.ImporteIva)
                ) && 
                (
                    ImporteRecargo == other.ImporteRecargo ||
                    ImporteRecargo != null &&
                    ImporteRecargo.Equals(other.ImporteRecargo)
                ) && 
                (
                    ImporteTotal == other.ImporteTotal ||
                    ImporteTotal != null &&
                    ImporteTotal.Equals(other.ImporteTotal)
                ) && 
                (
                    ImporteCargos == other.ImporteCargos ||
                    ImporteCargos != null &&
                    ImporteCargos.Equals(other.ImporteCargos)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Overflow in the running hash wraps rather than throwing.
            unchecked
            {
                // Each present amount folds in as hash * 59 + amount hash. Absent amounts are
                // skipped, so an invoice with only ImporteIva set hashes the same as one with only
                // ImporteBruto at that same value.
                var hashCode = 41;
                if (ImporteBruto != null)
                    hashCode = hashCode * 59 + ImporteBruto.GetHashCode();
                if (ImporteIva != null)
                    hashCode = hashCode * 59 + ImporteIva.GetHashCode();
                if (ImporteRecargo != null)
                    hashCode = hashCode * 59 + ImporteRecargo.GetHashCode();
                if (ImporteTotal != null)
                    hashCode = hashCode * 59 + ImporteTotal.GetHashCode();
                if (ImporteCargos != null)
                    hashCode = hashCode * 59 + ImporteCargos.GetHashCode();
                return hashCode;
            }
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Delegates to object.Equals, so null operands are handled without a
        /// NullReferenceException.
        /// </summary>
        public static bool operator ==(TotalFactura left, TotalFactura right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(TotalFactura left, TotalFactura right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
