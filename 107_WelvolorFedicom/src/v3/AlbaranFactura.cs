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
    /// Albaran factura
    /// </summary>
    [DataContract]
    public class AlbaranFactura :  IEquatable<AlbaranFactura>
    {
        /// <summary>
        /// Gets or Sets NumeroAlbaran
        /// </summary>
        [DataMember(Name="numeroAlbaran")]
        public string NumeroAlbaran { get; set; }

        /// <summary>
        /// Gets or Sets FechaAlbaran
        /// </summary>
        [DataMember(Name="fechaAlbaran")]
        public string FechaAlbaran { get; set; }

        /// <summary>
        /// Gets or Sets ImporteBruto
        /// </summary>
        [DataMember(Name="importeBruto")]
        public decimal? ImporteBruto { get; set; }

        /// <summary>
        /// Gets or Sets ImporteNeto
        /// </summary>
        [DataMember(Name="importeNeto")]
        public decimal? ImporteNeto { get; set; }

        /// <summary>
        /// Gets or Sets CodigoAlmacen
        /// </summary>
        [DataMember(Name="codigoAlmacen")]
        public string CodigoAlmacen { get; set; }

        /// <summary>
        /// Gets or Sets DescripcionAlmacen
        /// </summary>
        [DataMember(Name="descripcionAlmacen")]
        public string DescripcionAlmacen { get; set; }

        /// <summary>
        /// Gets or Sets FechaVencimiento
        /// </summary>
        [DataMember(Name="fechaVencimiento")]
        public string FechaVencimiento { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class AlbaranFactura {\n");
            sb.Append("  NumeroAlbaran: ").Append(NumeroAlbaran).Append("\n");
            sb.Append("  FechaAlbaran: ").Append(FechaAlbaran).Append("\n");
            sb.Append("  ImporteBruto: ").Append(ImporteBruto).Append("\n");
            sb.Append("  ImporteNeto: ").Append(ImporteNeto).Append("\n");
            sb.Append("  CodigoAlmacen: ").Append(CodigoAlmacen).Append("\n");
            sb.Append("  DescripcionAlmacen: ").Append(DescripcionAlmacen).Append("\n");
            sb.Append("  FechaVencimiento: ").Append(FechaVencimiento).Append("\n");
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
            return obj.GetType() == GetType() && Equals((AlbaranFactura)obj);
        }

        /// <summary>
        /// Returns true if AlbaranFactura instances are equal
        /// </summary>
        /// <param name="other">Instance of AlbaranFactura to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(AlbaranFactura other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Amounts are compared with decimal equality, so 10.0 and 10.00 count as equal. Two
            // null amounts are also equal.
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
                    ImporteBruto == other.ImporteBruto ||
                    ImporteBruto != null &&
                    ImporteBruto.Equals(other.ImporteBruto)
                ) && 
                (
                    ImporteNeto == other.ImporteNeto ||
                    ImporteNeto != null &&
                    ImporteNeto.Equals(other.ImporteNeto)
                ) && 
                (
                    CodigoAlmacen == other.CodigoAlmacen ||
                    CodigoAlmacen != null &&
                    CodigoAlmacen.Equals(other.CodigoAlmacen)
                ) && 
                (
                    DescripcionAlmacen == other.DescripcionAlmacen ||
                    DescripcionAlmacen != null &&
                    DescripcionAlmacen.Equals(other.DescripcionAlmacen)
                ) && 
                (
                    FechaVencimiento == other.FechaVencimiento ||
                    FechaVencimiento != null &&
                    FechaVencimiento.Equals(other.FechaVencimiento)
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
                // Seed 41 and multiplier 59, with null fields skipped. Equal decimals such as 10.0
                // and 10.00 give the same hash, which matches Equals.
                int hashCode = 41;
                // Suitable nullity checks etc, of course :)
                    if (NumeroAlbaran != null)
                    hashCode = hashCode * 59 + NumeroAlbaran.GetHashCode();
                    if (FechaAlbaran != null)
                    hashCode = hashCode * 59 + FechaAlbaran.GetHashCode();
                    if (ImporteBruto != null)
                    hashCode = hashCode * 59 + ImporteBruto.GetHashCode();
                    if (ImporteNeto != null)
                    hashCode = hashCode * 59 + ImporteNeto.GetHashCode();
                    if (CodigoAlmacen != null)
                    hashCode = hashCode * 59 + CodigoAlmacen.GetHashCode();
                    if (DescripcionAlmacen != null)
                    hashCode = hashCode * 59 + DescripcionAlmacen.GetHashCode();
                    if (FechaVencimiento != null)
                    hashCode = hashCode * 59 + FechaVencimiento.GetHashCode();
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
        public static bool operator ==(AlbaranFactura left, AlbaranFactura right)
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
        public static bool operator !=(AlbaranFactura left, AlbaranFactura right)
        {
            return !Equals(left, right);
        }

        #endregion Operators

    }
}
