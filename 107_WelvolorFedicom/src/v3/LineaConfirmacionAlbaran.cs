using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.Linq;
using System;
using v3 = Welvolor.Fedicom.v3;
using System.Runtime.Serialization.Json;

namespace Welvolor.Fedicom.v3
{
	/// <summary>
	/// Línea de confirmación del albarán a devolver a laboratorio
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute]
	public class LineaConfirmacionAlbaran : IEquatable<LineaConfirmacionAlbaran>
	{

		/// <summary>
		/// Código de Artículo situado en la posición de línea dada en \"línea\". Este campo puede que ya venga informado en el campo \"código de artículo\" de las incidencias si se notifican códigos vade o código digital notificado por el laboratorio.
		/// </summary>
		/// <value>Código de Artículo situado en la posición de línea dada en \"línea\". Este campo puede que ya venga informado en el campo \"código de artículo\" de las incidencias si se notifican códigos vade o código digital notificado por el laboratorio.</value>
		[System.Runtime.Serialization.DataMember(Name="codigoArticulo")]
		public string CodigoArticulo { get; set; }

		/// <summary>
		/// Identificador del lote del Laboratorio
		/// </summary>
		/// <value>Identificador del lote del Laboratorio</value>
		[System.Runtime.Serialization.DataMember(Name="lote")]
		public string Lote { get; set; }

		/// <summary>
		/// Fecha de caducidad en formato AAAAMMDD. La fecha de caducidad es opcional. Algunos productos no se le indica fecha de caducidad
		/// </summary>
		/// <value>Fecha de caducidad en formato AAAAMMDD. La fecha de caducidad es opcional. Algunos productos no se le indica fecha de caducidad</value>
		[System.Runtime.Serialization.DataMember(Name="fechaCaducidad")]
		public string FechaCaducidad { get; set; }

		/// <summary>
		/// Incidencias que se desea indicar al laboratorio en la confirmación de albarán a devolver. Tipo de la Incidencia en la Cabecera $$I: 3.1.1
		/// </summary>
		/// <value>Incidencias que se desea indicar al laboratorio en la confirmación de albarán a devolver. Tipo de la Incidencia en la Cabecera $$I: 3.1.1</value>
		[System.Runtime.Serialization.DataMember(Name="incidencias")]
		public List<Incidencia> Incidencias { get; set; }

	    /// <summary>
	    /// Get the string presentation of the object
	    /// </summary>
	    /// <returns>String presentation of the object</returns>
	    public override string ToString()
	    {
	        // Text dump in declaration order. Null strings print as an empty value. The
	        // Incidencias list is appended through its own ToString, not element by element.
	        var sb = new StringBuilder();
	        sb.Append("class LineaConfirmacionAlbaran {\n");
	        sb.Append("  CodigoArticulo: ").Append(CodigoArticulo).Append("\n");
	        sb.Append("  Lote: ").Append(Lote).Append("\n");
	        sb.Append("  FechaCaducidad: ").Append(FechaCaducidad).Append("\n");
	        sb.Append("  Incidencias: ").Append(Incidencias).Append("\n");
	        sb.Append("}\n");
	        return sb.ToString();
	    }

	    /// <summary>
	    /// Get the JSON string presentation of the object
	    /// </summary>
	    /// <returns>JSON string presentation of the object</returns>
	    public string ToJson()
	    {
	        // Uses the DataMember names ("codigoArticulo", "lote", "fechaCaducidad",
	        // "incidencias") as JSON keys. Null members are written as null.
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
	        // Exact runtime type is required, so derived instances never equal base instances.
	        return obj.GetType() == GetType() && Equals((LineaConfirmacionAlbaran)obj);
	    }

	    /// <summary>
	    /// Returns true if LineaConfirmacionAlbaran instances are equal
	    /// </summary>
	    /// <param name="other">Instance of LineaConfirmacionAlbaran to be compared</param>
	    /// <returns>Boolean</returns>
	    public bool Equals(LineaConfirmacionAlbaran other)
	    {
	        // Null is never equal. The same reference is equal without comparing any fields.
	        if (ReferenceEquals(null, other)) return false;
	        if (ReferenceEquals(this, other)) return true;
	
	        // Strings compare ordinally and case-sensitively, and null equals only null.
	        // Incidencias must both be null, or both non-null with the same elements in the same
	        // order. A null list and an empty list are not equal.
	        return 
	        (
	            CodigoArticulo == other.CodigoArticulo ||
	            (CodigoArticulo != null &&
	            CodigoArticulo.Equals(other.CodigoArticulo))
	        ) && 
	        (
	            Lote == other.Lote ||
	            (Lote != null &&
	            Lote.Equals(other.Lote))
	        ) && 
	        (
	            FechaCaducidad == other.FechaCaducidad ||
	            (FechaCaducidad != null &&
	            FechaCaducidad.Equals(other.FechaCaducidad))
	        ) && 
	        (
	            Incidencias == other.Incidencias ||
	            (Incidencias != null && other.Incidencias != null &&
	            Incidencias.SequenceEqual(other.Incidencias))
	        );
	    }

	    /// <summary>
	    /// Gets the hash code
	    /// </summary>
	    /// <returns>Hash code</returns>
	    public override int GetHashCode()
	    {
	        // Overflow wraps silently instead of throwing.
	        unchecked // Overflow is fine, just wrap
	        {
	            // Seed 41 and factor 59. Null fields are skipped. With only Lote set, the result
	            // is 2419 + Lote.GetHashCode().
	            int hash = 41;
	            if (CodigoArticulo != null)
	                hash = hash * 59 + CodigoArticulo.GetHashCode();
	            if (Lote != null)
	                hash = hash * 59 + Lote.GetHashCode();
	            if (FechaCaducidad != null)
	                hash = hash * 59 + FechaCaducidad.GetHashCode();
	            // This combines its incidents' hashes in order, so element-wise equal lists
	            // give the same hash.
	            if (Incidencias != null)
	                hash = hash * 59 + ListHash.Of(Incidencias);
	            return hash;
	        }
	    }

	    public static bool operator ==(LineaConfirmacionAlbaran left, LineaConfirmacionAlbaran right)
	    {
	        // The static object.Equals handles nulls: both null gives true, one null gives false.
	        // Otherwise it delegates to the Equals(object) override.
	        return Equals(left, right);
	    }

	    public static bool operator !=(LineaConfirmacionAlbaran left, LineaConfirmacionAlbaran right)
	    {
	        // Always the negation of ==.
	        return !Equals(left, right);
	    }
	}
	
}
