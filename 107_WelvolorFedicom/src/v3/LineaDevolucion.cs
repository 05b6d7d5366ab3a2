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
	/// Línea de devolución de la farmacia
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute]
	public class LineaDevolucion : IEquatable<LineaDevolucion>
	{

		/// <summary>
		/// Ordinal de la línea en el mensaje de las lineas de la devolución
		/// </summary>
		/// <value>Ordinal de la línea en el mensaje de las lineas de la devolución</value>
		[System.Runtime.Serialization.DataMember(Name="orden")]
		public int? Orden { get; set; }

		/// <summary>
		/// Número de albarán de laboratorio que se va a devolver.
		/// </summary>
		/// <value>Número de albarán de laboratorio que se va a devolver.</value>
		[System.Runtime.Serialization.DataMember(Name="numeroAlbaran")]
		public string NumeroAlbaran { get; set; }

		/// <summary>
		/// Fecha del albarán de Devolución (AAAAMMDD). Debe de ser la fecha de baja en stock en el egreso global de la farmacia
		/// </summary>
		/// <value>Fecha del albarán de Devolución (AAAAMMDD). Debe de ser la fecha de baja en stock en el egreso global de la farmacia</value>
		[System.Runtime.Serialization.DataMember(Name="fechaAlbaran")]
		public string FechaAlbaran { get; set; }

		/// <summary>
		/// A rellenar cuando la devolución que se trasmite se trate de una devolución que ya tiene una línea servida en el albarán que tiene la incidencia de productos a devolver con número de línea
		/// </summary>
		/// <value>A rellenar cuando la devolución que se trasmite se trate de una devolución que ya tiene una línea servida en el albarán que tiene la incidencia de productos a devolver con número de línea</value>
		[System.Runtime.Serialization.DataMember(Name="ordenLineaAlbaran")]
		public int? OrdenLineaAlbaran { get; set; }

		/// <summary>
		/// Identificador estándar de artículo utilizado por el laboratorio farmacéutico.
		/// </summary>
		/// <value>Identificador estándar de artículo utilizado por el laboratorio farmacéutico.</value>
		[System.Runtime.Serialization.DataMember(Name="codigoArticulo")]
		public string CodigoArticulo { get; set; }

		/// <summary>
		/// Descripción del Artículo. Campo identificador opcional.
		/// </summary>
		/// <value>Descripción del Artículo. Campo identificador opcional.</value>
		[System.Runtime.Serialization.DataMember(Name="descripcionArticulo")]
		public string DescripcionArticulo { get; set; }

		/// <summary>
		/// Cantidad a Devolver por la Farmacia
		/// </summary>
		/// <value>Cantidad a Devolver por la Farmacia</value>
		[System.Runtime.Serialization.DataMember(Name="cantidad")]
		public int? Cantidad { get; set; }

		/// <summary>
		/// Lote de la devolución (opcional). Debe de coincidir con el lote y fecha de caducidad del stock de la Farmacia
		/// </summary>
		/// <value>Lote de la devolución (opcional). Debe de coincidir con el lote y fecha de caducidad del stock de la Farmacia</value>
		[System.Runtime.Serialization.DataMember(Name="lote")]
		public string Lote { get; set; }

		/// <summary>
		/// Fecha de caducidad (AAAAMMDD) de la devolución de la línea (opcional). Debe de coincidir con la fecha de caducidad del stock de la Farmacia
		/// </summary>
		/// <value>Fecha de caducidad (AAAAMMDD) de la devolución de la línea (opcional). Debe de coincidir con la fecha de caducidad del stock de la Farmacia</value>
		[System.Runtime.Serialization.DataMember(Name="fechaCaducidad")]
		public string FechaCaducidad { get; set; }

		/// <summary>
		/// Código de motivo de devolución
		/// </summary>
		/// <value>Código de motivo de devolución</value>
		[System.Runtime.Serialization.DataMember(Name="codigoMotivo")]
		public string CodigoMotivo { get; set; }

		/// <summary>
		/// Descripción del motivo de devolución
		/// </summary>
		/// <value>Descripción del motivo de devolución</value>
		[System.Runtime.Serialization.DataMember(Name="descripcionMotivo")]
		public string DescripcionMotivo { get; set; }

		/// <summary>
		/// Identificador del Vale de devolución de estupefacientes.  Campo opcional (obligatorio cuando el código de motivo sea REENVIO)
		/// </summary>
		/// <value>Identificador del Vale de devolución de estupefacientes.  Campo opcional (obligatorio cuando el código de motivo sea REENVIO)</value>
		[System.Runtime.Serialization.DataMember(Name="valeEstupefaciente")]
		public string ValeEstupefaciente { get; set; }

		/// <summary>
		/// Campo opcional para observaciones de la devolución al laboratorio.
		/// </summary>
		/// <value>Campo opcional para observaciones de la devolución al laboratorio.</value>
		[System.Runtime.Serialization.DataMember(Name="observaciones")]
		public string Observaciones { get; set; }

		/// <summary>
		/// Incidencias que se concreten en la línea de devolución. Tipo de la Incidencia en la Cabecera $$I: 3.3.1
		/// </summary>
		/// <value>Incidencias que se concreten en la línea de devolución. Tipo de la Incidencia en la Cabecera $$I: 3.3.1</value>
		[System.Runtime.Serialization.DataMember(Name="incidencias")]
		public List<Incidencia> Incidencias { get; set; }

	    /// <summary>
	    /// Get the string presentation of the object
	    /// </summary>
	    /// <returns>String presentation of the object</returns>
	    public override string ToString()
	    {
	        // Text dump of all fourteen fields in declaration order. Null values leave the label
	        // with nothing after it. Incidencias prints through List's own ToString.
	        var sb = new StringBuilder();
	        sb.Append("class LineaDevolucion {\n");
	        sb.Append("  Orden: ").Append(Orden).Append("\n");
	        sb.Append("  NumeroAlbaran: ").Append(NumeroAlbaran).Append("\n");
	        sb.Append("  FechaAlbaran: ").Append(FechaAlbaran).Append("\n");
	        sb.Append("  OrdenLineaAlbaran: ").Append(OrdenLineaAlbaran).Append("\n");
	        sb.Append("  CodigoArticulo: ").Append(CodigoArticulo).Append("\n");
	        sb.Append("  DescripcionArticulo: ").Append(DescripcionArticulo).Append("\n");
	        sb.Append("  Cantidad: ").Append(Cantidad).Append("\n");
	        sb.Append("  Lote: ").Append(Lote).Append("\n");
	        sb.Append("  FechaCaducidad: ").Append(FechaCaducidad).Append("\n");
	        sb.Append("  CodigoMotivo: ").Append(CodigoMotivo).Append("\n");
	        sb.Append("  DescripcionMotivo: ").Append(DescripcionMotivo).Append("\n");
	        sb.Append("  ValeEstupefaciente: ").Append(ValeEstupefaciente).Append("\n");
	        sb.Append("  Observaciones: ").Append(Observaciones).Append("\n");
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
	        // JSON keys follow the DataMember names, such as "numeroAlbaran", "ordenLineaAlbaran"
	        // and "valeEstupefaciente". Null members are written as null.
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
	        // Exact runtime type must match. A subclass instance never equals a LineaDevolucion.
	        return obj.GetType() == GetType() && Equals((LineaDevolucion)obj);
	    }

	    /// <summary>
	    /// Returns true if LineaDevolucion instances are equal
	    /// </summary>
	    /// <param name="other">Instance of LineaDevolucion to be compared</param>
	    /// <returns>Boolean</returns>
	    public bool Equals(LineaDevolucion other)
	    {
	        // Null is never equal. The same reference is equal immediately.
	        if (ReferenceEquals(null, other)) return false;
	        if (ReferenceEquals(this, other)) return true;
	
	        // All fields must match. Nullable ints compare by value, and two nulls are equal.
	        // Strings compare ordinally and case-sensitively, so "reenvio" and "REENVIO" differ as
	        // CodigoMotivo.
	        return 
	        (
	            Orden == other.Orden ||
	            (Orden != null &&
	            Orden.Equals(other.Orden))
	        ) && 
	        (
	            NumeroAlbaran == other.NumeroAlbaran ||
	            (NumeroAlbaran != null &&
	            NumeroAlbaran.Equals(other.NumeroAlbaran))
	        ) && 
	        (
	            FechaAlbaran == other.FechaAlbaran ||
	            (FechaAlbaran != null &&
	            FechaAlbaran.Equals(other.FechaAlbaran))
	        ) && 
	        (
	            OrdenLineaAlbaran == other.OrdenLineaAlbaran ||
	            (OrdenLineaAlbaran != null &&
	            OrdenLineaAlbaran.Equals(other.OrdenLineaAlbaran))
	        ) && 
	        (
	            CodigoArticulo == other.CodigoArticulo ||
	            (CodigoArticulo != null &&
	            CodigoArticulo.Equals(other.CodigoArticulo))
	        ) && 
	        (
	            DescripcionArticulo == other.DescripcionArticulo ||
	            (DescripcionArticulo != null &&
	            DescripcionArticulo.Equals(other.DescripcionArticulo))
	        ) && 
	        (
	            Cantidad == other.Cantidad ||
	            (Cantidad != null &&
	            Cantidad.Equals(other.Cantidad))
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
	            CodigoMotivo == other.CodigoMotivo ||
	            (CodigoMotivo != null &&
	            CodigoMotivo.Equals(other.CodigoMotivo))
	        ) && 
	        (
	            DescripcionMotivo == other.DescripcionMotivo ||
	            (DescripcionMotivo != null &&
	            DescripcionMotivo.Equals(other.DescripcionMotivo))
	        ) && 
	        (
	            ValeEstupefaciente == other.ValeEstupefaciente ||
	            (ValeEstupefaciente != null &&
	            ValeEstupefaciente.Equals(other.ValeEstupefaciente))
	        ) && 
	        (
	            Observaciones == other.Observaciones ||
	            (Observaciones != null &&
	            Observaciones.Equals(other.Observaciones))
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
	        // Arithmetic wraps instead of throwing when the hash exceeds int range.
	        unchecked // Overflow is fine, just wrap
	        {
	            // Seed 41 and factor 59, skipping null fields. With only Cantidad = 2 set, the
	            // result is 41 * 59 + 2 = 2421. With Orden = 1 also set, it is (41 * 59 + 1) * 59
	            // + 2 = 142782.
	            int hash = 41;
	            if (Orden != null)
	                hash = hash * 59 + Orden.GetHashCode();
	            if (NumeroAlbaran != null)
	                hash = hash * 59 + NumeroAlbaran.GetHashCode();
	            if (FechaAlbaran != null)
	                hash = hash * 59 + FechaAlbaran.GetHashCode();
	            if (OrdenLineaAlbaran != null)
	                hash = hash * 59 + OrdenLineaAlbaran.GetHashCode();
	            if (CodigoArticulo != null)
	                hash = hash * 59 + CodigoArticulo.GetHashCode();
	            if (DescripcionArticulo != null)
	                hash = hash * 59 + DescripcionArticulo.GetHashCode();
	            if (Cantidad != null)
	                hash = hash * 59 + Cantidad.GetHashCode();
	            if (Lote != null)
	                hash = hash * 59 + Lote.GetHashCode();
	            if (FechaCaducidad != null)
	                hash = hash * 59 + FechaCaducidad.GetHashCode();
	            if (CodigoMotivo != null)
	                hash = hash * 59 + CodigoMotivo.GetHashCode();
	            if (DescripcionMotivo != null)
	                hash = hash * 59 + DescripcionMotivo.GetHashCode();
	            if (ValeEstupefaciente != null)
	                hash = hash * 59 + ValeEstupefaciente.GetHashCode();
	            if (Observaciones != null)
	                hash = hash * 59 + Observaciones.GetHashCode();
	            // Combines its incidents' hashes in order, so element-wise equal lists give the
	            // same hash.
	            if (Incidencias != null)
	                hash = hash * 59 + ListHash.Of(Incidencias);
	            return hash;
	        }
	    }

	    public static bool operator ==(LineaDevolucion left, LineaDevolucion right)
	    {
	        // The static object.Equals returns true for two nulls and false when only one side is
	        // null. Otherwise it calls the Equals(object) override.
	        return Equals(left, right);
	    }

	    public static bool operator !=(LineaDevolucion left, LineaDevolucion right)
	    {
	        // Always the negation of ==.
	        return !Equals(left, right);
	    }
	}
	
}
