using System.Text;
using Newtonsoft.Json;
using System.Linq;
using System;
using v3 = Welvolor.Fedicom.v3;
using System.Runtime.Serialization.Json;

namespace Welvolor.Fedicom.v3
{
	/// <summary>
	/// Información del lote
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute]
	public class InformacionLote : IEquatable<InformacionLote>
	{

		/// <summary>
		/// Identificador del lote del Laboratorio
		/// </summary>
		/// <value>Identificador del lote del Laboratorio</value>
		[System.Runtime.Serialization.DataMember(Name="lote")]
		public string Lote { get; set; }

		/// <summary>
		/// Fecha de caducidad en formato AAAAMMDD. Algunos productos no llevan fecha de caducidad.            
		/// </summary>
		/// <value>Fecha de caducidad en formato AAAAMMDD. Algunos productos no llevan fecha de caducidad.            </value>
		[System.Runtime.Serialization.DataMember(Name="fechaCaducidad")]
		public string FechaCaducidad { get; set; }

	    /// <summary>
	    /// Get the string presentation of the object
	    /// </summary>
	    /// <returns>String presentation of the object</returns>
	    public override string ToString()
	    {
	        // Builds a plain-text dump, one field per line. A null field prints as an empty value
	        // after its label, so a null and an empty string look the same here.
	        var sb = new StringBuilder();
	        sb.Append("class InformacionLote {\n");
	        sb.Append("  Lote: ").Append(Lote).Append("\n");
	        sb.Append("  FechaCaducidad: ").Append(FechaCaducidad).Append("\n");
	        sb.Append("}\n");
	        return sb.ToString();
	    }

	    /// <summary>
	    /// Get the JSON string presentation of the object
	    /// </summary>
	    /// <returns>JSON string presentation of the object</returns>
	    public string ToJson()
	    {
	        // Newtonsoft honours the DataContract and DataMember attributes, so the JSON keys are
	        // "lote" and "fechaCaducidad", not the property names. Null properties are still
	        // written, with the value null.
	        return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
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
	        // Requires the exact same runtime type. An instance of a derived class never equals a
	        // plain InformacionLote, even with the same field values.
	        return obj.GetType() == GetType() && Equals((InformacionLote)obj);
	    }

	    /// <summary>
	    /// Returns true if InformacionLote instances are equal
	    /// </summary>
	    /// <param name="other">Instance of InformacionLote to be compared</param>
	    /// <returns>Boolean</returns>
	    public bool Equals(InformacionLote other)
	    {
	        // A null argument is never equal. The same reference is equal without comparing any
	        // fields.
	        if (ReferenceEquals(null, other)) return false;
	        if (ReferenceEquals(this, other)) return true;
	
	        // Strings compare ordinally and case-sensitively. Two nulls count as equal, and null
	        // against "" does not. FechaCaducidad is compared as text, so "20250101" and
	        // "2025-01-01" differ.
	        return 
	        (
	            Lote == other.Lote ||
	            (Lote != null &&
	            Lote.Equals(other.Lote))
	        ) && 
	        (
	            FechaCaducidad == other.FechaCaducidad ||
	            (FechaCaducidad != null &&
	            FechaCaducidad.Equals(other.FechaCaducidad))
	        );
	    }

	    /// <summary>
	    /// Gets the hash code
	    /// </summary>
	    /// <returns>Hash code</returns>
	    public override int GetHashCode()
	    {
	        // Arithmetic wraps instead of throwing when the running hash exceeds int range.
	        unchecked // Overflow is fine, just wrap
	        {
	            // Seed 41 and factor 59. Null fields are skipped rather than mixed in. With only
	            // Lote set, the result is 41 * 59 + Lote.GetHashCode(), that is 2419 +
	            // Lote.GetHashCode().
	            int hash = 41;
	            if (Lote != null)
	                hash = hash * 59 + Lote.GetHashCode();
	            if (FechaCaducidad != null)
	                hash = hash * 59 + FechaCaducidad.GetHashCode();
	            return hash;
	        }
	    }

	    public static bool operator ==(InformacionLote left, InformacionLote right)
	    {
	        // The static object.Equals returns true when both are null and false when only one is
	        // null. Otherwise it calls the Equals(object) override above, so the == operator gets
	        // the same exact-type rule.
	        return Equals(left, right);
	    }

	    public static bool operator !=(InformacionLote left, InformacionLote right)
	    {
	        // Always the negation of ==, so both operators stay consistent.
	        return !Equals(left, right);
	    }
	}
	
}
