/*
 * Defines the data objects exchanged with the remote JSON service: companies with their
 * pharmacies, pharmacies with per-supplier status, products with per-supplier and per-stock
 * availability, and orders with their owner and items. The classes hold properties only and are
 * filled and read by JSON serialization in the client. Only Order adds logic: its three timestamp
 * strings are views over DateTime properties, converted through the JsonValueConverter extension
 * methods so that the wire text and the DateTime value stay in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Welvolor.PharmInfoSk.Model
{
	public class Company
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Address { get; set; }
		public string City { get; set; }
		public string PostalCode { get; set; }
		public string Country { get; set; }
		public CompanyFlags Flags { get; set; }
		public string CompanyNo { get; set; }
		public string VatNo { get; set; }
		public List<Pharmacy> Pharmacies { get; set; }
	}

	/// <summary>
	/// Gives every date string one fixed, culture-independent shape: writing always uses
	/// DateTimeFormat, while reading accepts either format, so incoming text may carry an explicit
	/// offset or end in a literal Z.
	/// </summary>
	internal static class JsonValueConverter
	{
		/// <summary>
		/// Millisecond precision with a full offset, e.g. a local time of 14:05:09.007 at +01:00 is
		/// written as ...T14:05:09.007+01:00.
		/// </summary>
		private const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffzzz";
		/// <summary>
		/// The FFF specifier accepts from none to three fraction digits, so shorter fractions sent
		/// with a trailing Z still parse.
		/// </summary>
		private const string AlternativeDateTimeFormat = "yyyy-MM-ddTHH:mm:ss.FFFZ";

		public static string ToJsonFormat(this DateTime date)
		{
			return date.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
		}

		public static DateTime FromJsonDateTime(this string value)
		{
			// ParseExact tries both formats in turn and throws FormatException when neither
			// matches and ArgumentNullException on null; with DateTimeStyles.None, text that
			// carries an offset is converted to local time.
			return DateTime.ParseExact(value, new[] { DateTimeFormat, AlternativeDateTimeFormat }, CultureInfo.InvariantCulture, DateTimeStyles.None);
		}
	}

	public class Order
	{
		/// <summary>
		/// 336 hours is 14 days.
		/// </summary>
		public const int MaxWatchHours = 336;

		public int Id { get; set; }
		public string Key { get; set; }
		public OrderType Type { get; set; }
		public OrderOwner Owner { get; set; }
		public OrderStatus Status { get; set; }
		public int PharmacyId { get; set; }
		public int SupplierId { get; set; }
		/// <summary>
		/// String form of CreatedAtDate for the JSON body: the getter formats it and the setter
		/// parses into it, so a null or malformed incoming value throws during deserialization;
		/// SendAt and WatchUntil work the same way.
		/// </summary>
		public string CreatedAt { get { return CreatedAtDate.ToJsonFormat(); } set { CreatedAtDate = value.FromJsonDateTime(); } }
		public DateTime CreatedAtDate { get; set; }
		public string SendAt { get { return SendAtDate.ToJsonFormat(); } set { SendAtDate = value.FromJsonDateTime(); } }
		public DateTime SendAtDate { get; set; }
		public bool Watch { get; set; }
		public string WatchUntil { get { return WatchUntilDate.ToJsonFormat(); } set { WatchUntilDate = value.FromJsonDateTime(); } }
		public DateTime WatchUntilDate { get; set; }
		public WatchStatus WatchStatus { get; set; }
		public OrderStatus WatchLastTryStatus { get; set; }
		public string CustomId { get; set; }
		public List<OrderItem> Items { get; set; }
	}

	public class OrderItem
	{
		public string Adc { get; set; }
		public DiscountType DiscountType { get; set; }
		public string SupplierCode { get; set; }
		public string Name { get; set; }
		public int Amount { get; set; }
		public int ConfirmedAmount { get; set; }
		public OrderItemStatus Status { get; set; }
	}

	public class OrderOwner
	{
		public string Name { get; set; }
		public string Email { get; set; }
	}

	public class OrderRequestItem
	{
		public string Adc { get; set; }
		public int Amount { get; set; }
		public DiscountType DiscountType { get; set; }
	}

	public class Pharmacy
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Address { get; set; }
		public string City { get; set; }
		public string PostalCode { get; set; }
		public string Country { get; set; }
		public string VatNo { get; set; }
		public PharmacyFlags Flags { get; set; }
		public int CompanyId { get; set; }
		public string Key { get; set; }
		public bool IsReplaced { get; set; }
		public int ReplacementId { get; set; }
		public List<PharmacySupplierStatus> InSupplierStatus { get; set; }
	}

	public class PharmacySupplierStatus
	{
		public int Supplier { get; set; }
		public string SupplierUniqueName { get; set; }
		public string StockUniqueName { get; set; }
		public bool IsActive { get; set; }
	}

	public class Product
	{
		public string Adc { get; set; }
		public string Code { get; set; }
		public string Name { get; set; }
		public string Manufacturer { get; set; }
		public ProductAvailabilityStatus AvailabilityStatus { get; set; }
		public string CatalogueNumber { get; set; }
		public string[] Gtins { get; set; }
		public List<ProductSupplierAvailability> Availability { get; set; }
	}

	public class ProductStockAvailability
	{
		public string StockUniqueName { get; set; }
		public int Amount { get; set; }
	}

	public class ProductSupplierAvailability
	{
		public int Supplier { get; set; }
		public string SupplierUniqueName { get; set; }
		public ProductSupplierAvailabilityStatus AvailabilityStatus { get; set; }
		public List<ProductStockAvailability> Availability { get; set; }
	}
}
