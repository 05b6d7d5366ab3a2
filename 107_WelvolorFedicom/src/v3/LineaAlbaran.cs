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
	/// Información de una línea de albarán a devolver a la Farmacia
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute]
	public class LineaAlbaran : IEquatable<LineaAlbaran>
	{

		/// <summary>
		/// Posición de la línea en el albarán. Ordinal opcional.
		/// </summary>
		/// <value>Posición de la línea en el albarán. Ordinal opcional.</value>
		[System.Runtime.Serialization.DataMember(Name="orden")]
		public int? Orden { get; set; }

		/// <summary>
		/// Código de Artículo situado en la posición de línea dada en \"línea\". Este campo puede que ya venga informado en el campo \"código de artículo\" de las incidencias si se notifican códigos vade o código digital notificado por el laboratorio.
		/// </summary>
		/// <value>Código de Artículo situado en la posición de línea dada en \"línea\". Este campo puede que ya venga informado en el campo \"código de artículo\" de las incidencias si se notifican códigos vade o código digital notificado por el laboratorio.</value>
		[System.Runtime.Serialization.DataMember(Name="codigoArticulo")]
		public string CodigoArticulo { get; set; }

		/// <summary>
		/// Descripción del articulo con el canal Farma - Hospital. Opcional
		/// </summary>
		/// <value>Descripción del articulo con el canal Farma - Hospital. Opcional</value>
		[System.Runtime.Serialization.DataMember(Name="descripcionArticulo")]
		public string DescripcionArticulo { get; set; }

		/// <summary>
		/// Datos del pedido
		/// </summary>
		/// <value>Datos del pedido</value>
		[System.Runtime.Serialization.DataMember(Name="pedido")]
		public PedidoAlbaran Pedido { get; set; }

		/// <summary>
		/// Modelo de envase VADEMECUM (campo opcional)
		/// </summary>
		/// <value>Modelo de envase VADEMECUM (campo opcional)</value>
		[System.Runtime.Serialization.DataMember(Name="modelo")]
		public string Modelo { get; set; }

		/// <summary>
		/// Información del lote con su fecha de caducidad.
		/// </summary>
		/// <value>Información del lote con su fecha de caducidad.</value>
		[System.Runtime.Serialization.DataMember(Name="lotes")]
		public List<InformacionLote> Lotes { get; set; }

		/// <summary>
		/// Información de la cubeta en la que puede venir el producto
		/// </summary>
		/// <value>Información de la cubeta en la que puede venir el producto</value>
		[System.Runtime.Serialization.DataMember(Name="cubeta")]
		public List<Cubeta> Cubeta { get; set; }

		/// <summary>
		/// Cantidad pedida al laboratorio
		/// </summary>
		/// <value>Cantidad pedida al laboratorio</value>
		[System.Runtime.Serialization.DataMember(Name="cantidadPedida")]
		public int? CantidadPedida { get; set; }

		/// <summary>
		/// Cantidad servida por el laboratorio en el albarán
		/// </summary>
		/// <value>Cantidad servida por el laboratorio en el albarán</value>
		[System.Runtime.Serialization.DataMember(Name="cantidadServida")]
		public int? CantidadServida { get; set; }

		/// <summary>
		/// Cantidad bonificada en el albarán
		/// </summary>
		/// <value>Cantidad bonificada en el albarán</value>
		[System.Runtime.Serialization.DataMember(Name="cantidadBonificada")]
		public int? CantidadBonificada { get; set; }

		/// <summary>
		/// PVP al público del producto
		/// </summary>
		/// <value>PVP al público del producto</value>
		[System.Runtime.Serialization.DataMember(Name="precioPvp")]
		public decimal? PrecioPvp { get; set; }

		/// <summary>
		/// Precio sin IVA ni posible recargo de equivalencia del producto
		/// </summary>
		/// <value>Precio sin IVA ni posible recargo de equivalencia del producto</value>
		[System.Runtime.Serialization.DataMember(Name="precioPvf")]
		public decimal? PrecioPvf { get; set; }

		/// <summary>
		/// Precio de laboratorio con IVA y posible recargo de equivalencia
		/// </summary>
		/// <value>Precio de laboratorio con IVA y posible recargo de equivalencia</value>
		[System.Runtime.Serialization.DataMember(Name="precioPvl")]
		public decimal? PrecioPvl { get; set; }

		/// <summary>
		/// Precio de albarán con IVA y posible recargo de equivalencia no neto de encabezado/línea
		/// </summary>
		/// <value>Precio de albarán con IVA y posible recargo de equivalencia no neto de encabezado/línea</value>
		[System.Runtime.Serialization.DataMember(Name="precioAlbaran")]
		public decimal? PrecioAlbaran { get; set; }

		/// <summary>
		/// Precio sin IVA, antes de descuentos en cascada y cargos ($$P0) en línea.
		/// </summary>
		/// <value>Precio sin IVA, antes de descuentos en cascada y cargos ($$P0) en línea.</value>
		[System.Runtime.Serialization.DataMember(Name="precioNeto")]
		public decimal? PrecioNeto { get; set; }

		/// <summary>
		/// Importe de línea sin IVA ni descuentos en cascada
		/// </summary>
		/// <value>Importe de línea sin IVA ni descuentos en cascada</value>
		[System.Runtime.Serialization.DataMember(Name="importeLineaBruto")]
		public decimal? ImporteLineaBruto { get; set; }

		/// <summary>
		/// Importe del producto sin IVA incluido descuentos en cascada y cargos.
		/// </summary>
		/// <value>Importe del producto sin IVA incluido descuentos en cascada y cargos.</value>
		[System.Runtime.Serialization.DataMember(Name="importeLineaNeto")]
		public decimal? ImporteLineaNeto { get; set; }

		/// <summary>
		/// Información de los impuestos.
		/// </summary>
		/// <value>Información de los impuestos.</value>
		[System.Runtime.Serialization.DataMember(Name="impuesto")]
		public Impuesto Impuesto { get; set; }

		/// <summary>
		/// Codigos de descuentos aplicados. DX (descuento gratis) y DY (descuento económico) que tienen importancia en la facturación, pues rebajan la base imponible por el importe indicado.
		/// </summary>
		/// <value>Codigos de descuentos aplicados. DX (descuento gratis) y DY (descuento económico) que tienen importancia en la facturación, pues rebajan la base imponible por el importe indicado.</value>
		[System.Runtime.Serialization.DataMember(Name="descuento")]
		public List<Descuento> Descuento { get; set; }

		/// <summary>
		/// Códigos de cargos aplicados. CY (cargo económico) y CX (cargo gratis) que tienen importancia en la facturación, pues rebajan la base imponible por el importe indicado
		/// </summary>
		/// <value>Códigos de cargos aplicados. CY (cargo económico) y CX (cargo gratis) que tienen importancia en la facturación, pues rebajan la base imponible por el importe indicado</value>
		[System.Runtime.Serialization.DataMember(Name="cargo")]
		public List<Cargo> Cargo { get; set; }

		/// <summary>
		/// Comentarios de la línea de albarán
		/// </summary>
		/// <value>Comentarios de la línea de albarán</value>
		[System.Runtime.Serialization.DataMember(Name="observaciones")]
		public string Observaciones { get; set; }

		/// <summary>
		/// Incidencias del albarán de Cancelado que se corresponde con cantidad de 0 en cantidad servida
		/// </summary>
		/// <value>Incidencias del albarán de Cancelado que se corresponde con cantidad de 0 en cantidad servida</value>
		[System.Runtime.Serialization.DataMember(Name="incidencias")]
		public List<Incidencia> Incidencias { get; set; }

	    /// <summary>
	    /// Get the string presentation of the object
	    /// </summary>
	    /// <returns>String presentation of the object</returns>
	    public override string ToString()
	    {
	        // Builds a plain-text dump of every field in declaration order. Nested records and
	        // lists are appended through their own ToString. A null field leaves its label with
	        // nothing after it.
	        var sb = new StringBuilder();
	        sb.Append("class LineaAlbaran {\n");
	        sb.Append("  Orden: ").Append(Orden).Append("\n");
	        sb.Append("  CodigoArticulo: ").Append(CodigoArticulo).Append("\n");
	        sb.Append("  DescripcionArticulo: ").Append(DescripcionArticulo).Append("\n");
	        sb.Append("  Pedido: ").Append(Pedido).Append("\n");
	        sb.Append("  Modelo: ").Append(Modelo).Append("\n");
	        sb.Append("  Lotes: ").Append(Lotes).Append("\n");
	        sb.Append("  Cubeta: ").Append(Cubeta).Append("\n");
	        sb.Append("  CantidadPedida: ").Append(CantidadPedida).Append("\n");
	        sb.Append("  CantidadServida: ").Append(CantidadServida).Append("\n");
	        sb.Append("  CantidadBonificada: ").Append(CantidadBonificada).Append("\n");
	        sb.Append("  PrecioPvp: ").Append(PrecioPvp).Append("\n");
	        sb.Append("  PrecioPvf: ").Append(PrecioPvf).Append("\n");
	        sb.Append("  PrecioPvl: ").Append(PrecioPvl).Append("\n");
	        sb.Append("  PrecioAlbaran: ").Append(PrecioAlbaran).Append("\n");
	        sb.Append("  PrecioNeto: ").Append(PrecioNeto).Append("\n");
	        sb.Append("  ImporteLineaBruto: ").Append(ImporteLineaBruto).Append("\n");
	        sb.Append("  ImporteLineaNeto: ").Append(ImporteLineaNeto).Append("\n");
	        sb.Append("  Impuesto: ").Append(Impuesto).Append("\n");
	        sb.Append("  Descuento: ").Append(Descuento).Append("\n");
	        sb.Append("  Cargo: ").Append(Cargo).Append("\n");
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
	        // Keys come from the DataMember names, such as "codigoArticulo" and
	        // "importeLineaNeto". Nested lots, discounts, charges and incidents are serialized as
	        // nested JSON. Null members are emitted as null.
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
	        // Only the exact same runtime type can be equal. A derived-class instance compares
	        // unequal even when every field matches.
	        return obj.GetType() == GetType() && Equals((LineaAlbaran)obj);
	    }

	    /// <summary>
	    /// Returns true if LineaAlbaran instances are equal
	    /// </summary>
	    /// <param name="other">Instance of LineaAlbaran to be compared</param>
	    /// <returns>Boolean</returns>
	    public bool Equals(LineaAlbaran other)
	    {
	        // A null argument is never equal. The same reference short-circuits to true before any
	        // field is read.
	        if (ReferenceEquals(null, other)) return false;
	        if (ReferenceEquals(this, other)) return true;
	
	        // Every field must match. Nullable ints and decimals compare by value with lifted ==,
	        // and two nulls are equal. Decimal equality ignores scale, so 1.0m and 1.00m match.
	        // Strings compare ordinally and case-sensitively.
	        return 
	        (
	            Orden == other.Orden ||
	            (Orden != null &&
	            Orden.Equals(other.Orden))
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
	            Pedido == other.Pedido ||
	            (Pedido != null &&
	            Pedido.Equals(other.Pedido))
	        ) && 
	        (
	            Modelo == other.Modelo ||
	            (Modelo != null &&
	            Modelo.Equals(other.Modelo))
	        ) && 
	        (
	            Lotes == other.Lotes ||
	            (Lotes != null && other.Lotes != null &&
	            Lotes.SequenceEqual(other.Lotes))
	        ) && 
	        (
	            Cubeta == other.Cubeta ||
	            (Cubeta != null && other.Cubeta != null &&
	            Cubeta.SequenceEqual(other.Cubeta))
	        ) && 
	        (
	            CantidadPedida == other.CantidadPedida ||
	            (CantidadPedida != null &&
	            CantidadPedida.Equals(other.CantidadPedida))
	        ) && 
	        (
	            CantidadServida == other.CantidadServida ||
	            (CantidadServida != null &&
	            CantidadServida.Equals(other.CantidadServida))
	        ) && 
	        (
	            CantidadBonificada == other.CantidadBonificada ||
	            (CantidadBonificada != null &&
	            CantidadBonificada.Equals(other.CantidadBonificada))
	        ) && 
	        (
	            PrecioPvp == other.PrecioPvp ||
	            (PrecioPvp != null &&
	            PrecioPvp.Equals(other.PrecioPvp))
	        ) && 
	        (
	            PrecioPvf == other.PrecioPvf ||
	            (PrecioPvf != null &&
	            PrecioPvf.Equals(other.PrecioPvf))
	        ) && 
	        (
	            PrecioPvl == other.PrecioPvl ||
	            (PrecioPvl != null &&
	            PrecioPvl.Equals(other.PrecioPvl))
	        ) && 
	        (
	            PrecioAlbaran == other.PrecioAlbaran ||
	            (PrecioAlbaran != null &&
	            PrecioAlbaran.Equals(other.PrecioAlbaran))
	        ) && 
	        (
	            PrecioNeto == other.PrecioNeto ||
	            (PrecioNeto != null &&
	            PrecioNeto.Equals(other.PrecioNeto))
	        ) && 
	        (
	            ImporteLineaBruto == other.ImporteLineaBruto ||
	            (ImporteLineaBruto != null &&
	            ImporteLineaBruto.Equals(other.ImporteLineaBruto))
	        ) && 
	        (
	            ImporteLineaNeto == other.ImporteLineaNeto ||
	            (ImporteLineaNeto != null &&
	            ImporteLineaNeto.Equals(other.ImporteLineaNeto))
	        ) && 
	        (
	            Impuesto == other.Impuesto ||
	            (Impuesto != null &&
	            Impuesto.Equals(other.Impuesto))
	        ) && 
	        (
	            Descuento == other.Descuento ||
	            (Descuento != null && other.Descuento != null &&
	            Descuento.SequenceEqual(other.Descuento))
	        ) && 
	        (
	            Cargo == other.Cargo ||
	            (Cargo != null && other.Cargo != null &&
	            Cargo.SequenceEqual(other.Cargo))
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
	        // Arithmetic wraps on overflow instead of throwing. With 22 fields, the running
	        // product leaves int range almost at once.
	        unchecked // Overflow is fine, just wrap
	        {
	            // Seed 41 and factor 59. A null field is skipped, so it adds nothing to the hash.
	            // With only Orden = 3 set, the result is 41 * 59 + 3 = 2422.
	            int hash = 41;
	            if (Orden != null)
	                hash = hash * 59 + Orden.GetHashCode();
	            if (CodigoArticulo != null)
	                hash = hash * 59 + CodigoArticulo.GetHashCode();
	            if (DescripcionArticulo != null)
	                hash = hash * 59 + DescripcionArticulo.GetHashCode();
	            if (Pedido != null)
	                hash = hash * 59 + Pedido.GetHashCode();
	            if (Modelo != null)
	                hash = hash * 59 + Modelo.GetHashCode();
	            // For List<T>, the elements' hashes are combined in order, matching the
	            // SequenceEqual comparison used in Equals.
	            if (Lotes != null)
	                hash = hash * 59 + ListHash.Of(Lotes);
	            if (Cubeta != null)
	                hash = hash * 59 + ListHash.Of(Cubeta);
	            if (CantidadPedida != null)
	                hash = hash * 59 + CantidadPedida.GetHashCode();
	            if (CantidadServida != null)
	                hash = hash * 59 + CantidadServida.GetHashCode();
	            if (CantidadBonificada != null)
	                hash = hash * 59 + CantidadBonificada.GetHashCode();
	            // Decimal hashes depend on value, not scale, so 1.0m and 1.00m give the same
	            // contribution. This matches the equality used in Equals.
	            if (PrecioPvp != null)
	                hash = hash * 59 + PrecioPvp.GetHashCode();
	            if (PrecioPvf != null)
	                hash = hash * 59 + PrecioPvf.GetHashCode();
	            if (PrecioPvl != null)
	                hash = hash * 59 + PrecioPvl.GetHashCode();
	            if (PrecioAlbaran != null)
	                hash = hash * 59 + PrecioAlbaran.GetHashCode();
	            if (PrecioNeto != null)
	                hash = hash * 59 + PrecioNeto.GetHashCode();
	            if (ImporteLineaBruto != null)
	                hash = hash * 59 + ImporteLineaBruto.GetHashCode();
	            if (ImporteLineaNeto != null)
	                hash = hash * 59 + ImporteLineaNeto.GetHashCode();
	            if (Impuesto != null)
	                hash = hash * 59 + Impuesto.GetHashCode();
	            if (Descuento != null)
	                hash = hash * 59 + ListHash.Of(Descuento);
	            if (Cargo != null)
	                hash = hash * 59 + ListHash.Of(Cargo);
	            if (Observaciones != null)
	                hash = hash * 59 + Observaciones.GetHashCode();
	            if (Incidencias != null)
	                hash = hash * 59 + ListHash.Of(Incidencias);
	            return hash;
	        }
	    }

	    public static bool operator ==(LineaAlbaran left, LineaAlbaran right)
	    {
	        // The static object.Equals handles null on either side: both null gives true, one null
	        // gives false. Otherwise it calls the Equals(object) override.
	        return Equals(left, right);
	    }

	    public static bool operator !=(LineaAlbaran left, LineaAlbaran right)
	    {
	        // Always the negation of ==.
	        return !Equals(left, right);
	    }
	}
	
}
