/*
 * Signed client for the remote JSON REST API. Each public call turns its arguments into query
 * parameters or a request object and passes them to CallRestService, which builds the URL under
 * the json/ base, signs it with HMAC-SHA256 using the private key, sends it with HttpWebRequest
 * and returns the raw body. The generic overload deserializes that body into a model type, and
 * GetList repeats the call across pages when the caller asked for no specific page. Failures whose
 * response carries a body become a PharmInfoException built from the ErrorMessage JSON, and other
 * failures rethrow the WebException. Two static helpers map order and item statuses to Slovak
 * display messages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Welvolor.PharmInfoSk.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Serilog;

namespace Welvolor.PharmInfoSk
{
	/// <summary>
	/// Used only for request bodies: serialized names get a lowercase first letter, e.g.
	/// SupplierUniqueName becomes supplierUniqueName, while names that already start lowercase stay
	/// unchanged.
	/// </summary>
	internal class LowerCamelCaseContractResolver : DefaultContractResolver
	{
		protected override string ResolvePropertyName(string propertyName)
		{
			return propertyName.Substring(0, 1).ToLowerInvariant() + propertyName.Substring(1);
		}
	}

	public class PharmInfoClient
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<PharmInfoClient>();

		private readonly string _url;
		private readonly string _publicKey;
		private readonly string _privateKey;

		/// <summary>
		/// TrimEnd strips every trailing slash before json/ is appended, so base, base/ and base//
		/// all become base/json/.
		/// </summary>
		public PharmInfoClient(string url, string publicKey, string privateKey)
		{
			_url = url.TrimEnd('/') + "/json/";
			_publicKey = publicKey;
			_privateKey = privateKey;
		}

		/// <summary>
		/// The flag is added to the dictionary the search model yields, and GetList then adds its
		/// paging keys to that same dictionary.
		/// </summary>
		public List<Supplier> GetSuppliers(bool includeStocks = false, SearchModel search = null)
		{
			var urlParams = search == null ? new Dictionary<string, string>() : search.ToDictionary();
			if (includeStocks)
			{
				urlParams.Add("includeStocks", "1");
			}

			return GetList<Supplier>("suppliers", urlParams);
		}

		public Supplier GetSupplier(int id, bool includeStocks = false)
		{
			var urlParams = new Dictionary<string, string>();
			if (includeStocks)
			{
				urlParams.Add("includeStocks", "1");
			}

			return CallRestService<Supplier>(HttpMethod.Get, "suppliers/" + id, urlParams);
		}

		public Supplier GetSupplier(string uniqueName, bool includeStocks = false)
		{
			var urlParams = new Dictionary<string, string>();
			if (includeStocks)
			{
				urlParams.Add("includeStocks", "1");
			}

			return CallRestService<Supplier>(HttpMethod.Get, "suppliers/uniqueName/" + uniqueName, urlParams);
		}

		public List<Company> GetCompanies(SearchModel search = null, bool includeInSupplierStatus = false)
		{
			var urlParams = search == null ? new Dictionary<string, string>() : search.ToDictionary();
			if (includeInSupplierStatus)
			{
				urlParams.Add("includeInSupplierStatus", "1");
			}

			return GetList<Company>("companies", urlParams);
		}

		/// <summary>
		/// Each include flag is independent, so both may be sent in one query.
		/// </summary>
		public Company GetCompany(int id, bool includePharmacies = false, bool includeInSupplierStatus = false)
		{
			var urlParams = new Dictionary<string, string>();
			if (includePharmacies)
			{
				urlParams.Add("includePharmacies", "1");
			}
			if (includeInSupplierStatus)
			{
				urlParams.Add("includeInSupplierStatus", "1");
			}

			return CallRestService<Company>(HttpMethod.Get, "companies/" + id, urlParams);
		}

		public List<Pharmacy> GetCompanyPharmacies(int id, SearchModel search = null)
		{
			var urlParams = search == null ? new Dictionary<string, string>() : search.ToDictionary();
			var apiMethod = String.Format("companies/{0}/pharmacies", id);
			return GetList<Pharmacy>(apiMethod, urlParams);
		}

		public List<Pharmacy> GetPharmacies(bool includeInSupplierStatus = false, SearchModel search = null)
		{
			var urlParams = search == null ? new Dictionary<string, string>() : search.ToDictionary();
			if (includeInSupplierStatus)
			{
				urlParams.Add("includeInSupplierStatus", "1");
			}

			return GetList<Pharmacy>("pharmacies", urlParams);
		}

		public Pharmacy GetPharmacy(int id, bool includeInSupplierStatus = false)
		{
			var urlParams = new Dictionary<string, string>();
			if (includeInSupplierStatus)
			{
				urlParams.Add("includeInSupplierStatus", "1");
			}

			return CallRestService<Pharmacy>(HttpMethod.Get, "pharmacies/" + id, urlParams);
		}

		public Pharmacy GetPharmacy(string key, bool includeInSupplierStatus = false)
		{
			var urlParams = new Dictionary<string, string>();
			if (includeInSupplierStatus)
			{
				urlParams.Add("includeInSupplierStatus", "1");
			}

			return CallRestService<Pharmacy>(HttpMethod.Get, "pharmacies/key/" + key, urlParams);
		}

		public List<Product> GetProducts(bool includeAvailability = false, SearchModel search = null)
		{
			var urlParams = search == null ? new Dictionary<string, string>() : search.ToDictionary();
			if (includeAvailability)
			{
				urlParams.Add("includeAvailability", "1");
			}

			return GetList<Product>("products", urlParams);
		}

		public Product GetProduct(string adc, bool includeAvailability = false)
		{
			var urlParams = new Dictionary<string, string>();
			if (includeAvailability)
			{
				urlParams.Add("includeAvailability", "1");
			}

			return CallRestService<Product>(HttpMethod.Get, "products/" + adc, urlParams);
		}

		/// <summary>
		/// A filter enters the query only when it differs from its default, so Unknown statuses, id
		/// 0 and null cannot be used as filter values; enums are sent as integers, dates in the
		/// offset form of ToJsonFormat, and watch as True or False rather than the 1 used by the
		/// include flags.
		/// </summary>
		public List<Order> GetOrders(OrderStatus status = OrderStatus.Unknown, OrderType type = OrderType.Unknown, int supplierId = 0, int pharmacyId = 0, DateTime? dateFrom = null, DateTime? dateTo = null, bool? watch = null, WatchStatus watchStatus = WatchStatus.Unknown, string owner = null, SearchModel search = null)
		{
			var urlParams = search == null ? new Dictionary<string, string>() : search.ToDictionary();
			if (status != OrderStatus.Unknown)
			{
				urlParams.Add("status", ((int)status).ToString());
			}
			if (type != OrderType.Unknown)
			{
				urlParams.Add("type", ((int)type).ToString());
			}
			if (supplierId != 0)
			{
				urlParams.Add("supplierId", supplierId.ToString());
			}
			if (pharmacyId != 0)
			{
				urlParams.Add("pharmacyId", pharmacyId.ToString());
			}
			if (dateFrom.HasValue)
			{
				urlParams.Add("dateFrom", dateFrom.Value.ToJsonFormat());
			}
			if (dateTo.HasValue)
			{
				urlParams.Add("dateTo", dateTo.Value.ToJsonFormat());
			}
			if (watch.HasValue)
			{
				urlParams.Add("watch", watch.Value.ToString());
			}
			if (watchStatus != WatchStatus.Unknown)
			{
				urlParams.Add("watchStatus", ((int)watchStatus).ToString());
			}
			if (owner != null)
			{
				urlParams.Add("owner", owner);
			}

			return GetList<Order>("orders", urlParams);
		}

		public Order GetOrder(int id, bool includeItems = false)
		{
			var urlParams = new Dictionary<string, string>();
			if (includeItems)
			{
				urlParams.Add("includeItems", "1");
			}

			return CallRestService<Order>(HttpMethod.Get, "orders/" + id, urlParams);
		}

		public Order GetOrder(string key, bool includeItems = false)
		{
			var urlParams = new Dictionary<string, string>();
			if (includeItems)
			{
				urlParams.Add("includeItems", "1");
			}

			return CallRestService<Order>(HttpMethod.Get, "orders/key/" + key, urlParams);
		}

		/// <summary>
		/// Overload resolution sends int arguments to GetOrder(int) and string arguments to
		/// GetOrder(string), so this overload is reached only for other types or an explicit object
		/// cast; the value's ToString output becomes the path segment.
		/// </summary>
		public Order GetOrder(object customId, bool includeItems = false)
		{
			var urlParams = new Dictionary<string, string>();
			if (includeItems)
			{
				urlParams.Add("includeItems", "1");
			}

			return CallRestService<Order>(HttpMethod.Get, "orders/customId/" + customId, urlParams);
		}

		public Order CreateOrder(OrderOwner owner, OrderType type, List<OrderRequestItem> items, int supplierId = 0, string supplierUniqueName = null, int? pharmacyId = null, string pharmacyKey = null, object customId = null, List<OrderOwner> targetEmails = null, List<OrderOwner> copyEmails = null)
		{
			// The anonymous object keeps the parameter names, which are already lower camel case;
			// null members such as an unset pharmacyId, key, customId or email list are dropped by
			// NullValueHandling.Ignore, but supplierId is an int and is sent even when 0.
			var request = new { owner, type, supplierId, supplierUniqueName, pharmacyId, pharmacyKey, customId, items, targetEmails, copyEmails };
			return CallRestService<Order>(HttpMethod.Post, "orders", content: request);
		}

		public Order SendOrder(int id, DateTime? sendAt = null, bool watch = false, int watchUntil = 0)
		{
			var apiMethod = String.Format("orders/{0}/send", id);
			// Absent values become null and are left out of the body; a watchUntil below 24 counts
			// as absent, e.g. 12 is omitted while 48 is sent.
			var content = new
			{
				sendAt = sendAt.HasValue ? sendAt.Value.ToJsonFormat() : null,
				watch,
				watchUntil = watchUntil >= 24 ? watchUntil : (int?)null
			};
			return CallRestService<Order>(HttpMethod.Post, apiMethod, content: content);
		}

		public bool DeleteOrder(int id)
		{
			HttpStatusCode httpStatus;
			CallRestService(HttpMethod.Delete, "orders/" + id, out httpStatus);
			// HTTP error statuses arrive as exceptions from CallRestService, so false comes from a
			// non-error status other than 200 or 204.
			return httpStatus == HttpStatusCode.OK || httpStatus == HttpStatusCode.NoContent;
		}

		public Order RemoveOrderWatchdog(int id)
		{
			var apiMethod = String.Format("orders/{0}/watchdog", id);
			return CallRestService<Order>(HttpMethod.Delete, apiMethod);
		}

		/// <summary>
		/// Maps an order status to a Slovak display message; statuses without a case, such as
		/// Unknown, give null.
		/// </summary>
		public static string GetStatusMessage(OrderStatus status)
		{
			switch (status)
			{
				case OrderStatus.BeingSent:
					return "Odosielaná.";
				case OrderStatus.Canceled:
					return "Zrušená.";
				case OrderStatus.ConfirmedAll:
					return "Potvrdená. Všetky položky boli potvrdené.";
				case OrderStatus.PartiallyConfirmed:
					return "Potvrdená. Niektoré položky boli potvrdené.";
				case OrderStatus.New:
					return "Nová objednávka. Stav pred odoslaním.";
				case OrderStatus.ReadyToSent:
					return "Pripravená na odoslanie.";
				case OrderStatus.SendError:
					return "Chyba pri odosielaní.";
				case OrderStatus.SupplierBlockedPharmacy:
					return "Chyba pri spracovaní dodávateľom. Blokovaný zákazník.";
				case OrderStatus.SupplierProcessError:
					return "Chyba pri spracovaní dodávateľom.";
				case OrderStatus.SupplierNothingConfirmed:
					return "Chyba pri spracovaní dodávateľom. Žiadna z položiek nebola potvrdená.";
				case OrderStatus.SupplierTimeout:
					return "Chyba pri spracovaní dodávateľom. Čas určený na spracovanie vypršal.";
				case OrderStatus.SupplierUnknownPharmacy:
					return "Chyba pri spracovaní dodávateľom. Neznámy zákazník.";
				case OrderStatus.CompanyExceededCreditLimit:
					return "Chyba pri spracovaní dodávateľom. Zákazník prekročil úverový limit.";
				case OrderStatus.OrderTooSmallForSupplier:
					return "Chyba pri spracovaní dodávateľom. Objednávka nespĺňa dodávateľom stanovené minimálne požiadavky na množstvo alebo celkovú cenu.";
				default:
					return null;
			}
		}

		/// <summary>
		/// Same mapping for item statuses; here Unknown has its own message, and only values
		/// outside the listed cases give null.
		/// </summary>
		public static string GetItemStatusMessage(OrderItemStatus status)
		{
			switch (status)
			{
				case OrderItemStatus.AlcoholSellNotAllowed:
					return "Nepovolený predaj alkoholu.";
				case OrderItemStatus.Confirmed:
					return "Položka potvrdená v plnom rozsahu.";
				case OrderItemStatus.DrugSellNotAllowed:
					return "Nepovolený predaj liekov.";
				case OrderItemStatus.ItemNotFound:
					return "Nenájdená položka.";
				case OrderItemStatus.NotConfirmed:
					return "Položka nebola potvrdená. Množstvo je 0.";
				case OrderItemStatus.NotFoundInResponse:
					return "Položka nebola v odpovedi nájdená.";
				case OrderItemStatus.OpiateSellNotAllowed:
					return "Nepovolený predaj opiátov.";
				case OrderItemStatus.PartiallyConfirmed:
					return "Položka potvrdená čiastočne. Množstvo je menšie ako objednané.";
				case OrderItemStatus.PharmacySellNotAllowed:
					return "Nepovolený predaj pre lekáreň.";
				case OrderItemStatus.PrecursorSellNotAllowed:
					return "Nepovolený predaj prekurzorov.";
				case OrderItemStatus.RabatNotAllowed:
					return "Neznámy alebo nepovolený rabat.";
				case OrderItemStatus.SellNotAllowed:
					return "Nepovolený predaj nešpecifikovaný.";
				case OrderItemStatus.UnspecifiedError:
					return "Pri objednávaní položky nastala nešpecifikovaná chyba.";
				case OrderItemStatus.Unknown:
					return "Stav položky ešte nebol vyhodnotený.";
				default:
					return null;
			}
		}

		/// <summary>
		/// Sends one request and returns the response body as text; the out status code is set only
		/// on success, because every failure path throws.
		/// </summary>
		private string CallRestService(HttpMethod method, string path, out HttpStatusCode statusCode, Dictionary<string, string> urlParams = null, object content = null)
		{
			var requestUrl = _url + path + BuildQueryString(urlParams);

			var request = (HttpWebRequest)WebRequest.Create(requestUrl);
			request.ContentType = "application/json; charset=utf-8";
			// Enum member names double as HTTP verbs, e.g. Get becomes GET.
			request.Method = method.ToString().ToUpperInvariant();
			request.Timeout = 60 * 1000;

			// The same UTC instant feeds both the signed date text and the Date header, which
			// HttpWebRequest writes in the same ddd, dd MMM yyyy HH:mm:ss GMT form, so the header
			// and the signed text agree to the second.
			var requestDate = DateTime.UtcNow;
			var requestDateText = requestDate.ToString("ddd, dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " GMT";
			var signature = CreateApiRequestSignature(method, requestDateText, requestUrl);
			request.Headers.Add("Authorization", String.Format("EOv1 {0}:{1}", _publicKey, signature));
			request.Date = requestDate;

			Log.Verbose("{0}: {1}", method, path);

			// A body is written only when content is passed, which no GET call here does;
			// ContentLength counts UTF-8 bytes, not characters, so a letter such as á counts as
			// two.
			if (content != null)
			{
				var settings = new JsonSerializerSettings() { ContractResolver = new LowerCamelCaseContractResolver(), NullValueHandling = NullValueHandling.Ignore };
				var text = JsonConvert.SerializeObject(content, settings);
				Log.Verbose("Request content: {0}", text);

				var buffer = Encoding.UTF8.GetBytes(text);
				request.ContentLength = buffer.Length;
				using (var stream = request.GetRequestStream())
				{
					stream.Write(buffer, 0, buffer.Length);
				}
			}

			try
			{
				using (var response = (HttpWebResponse)request.GetResponse())
				{
					statusCode = response.StatusCode;
					var text = ReadResponse(response);
					Log.Verbose("Response content: {0}", text);
					return text;
				}
			}
			catch (WebException ex)
			{
				// A WebException covers both HTTP error statuses and transport failures; when
				// there is no response, such as on a timeout, or its body is empty, the original
				// exception is rethrown unchanged.
				var text = ReadResponse(ex.Response);
				Log.Warning("Exception response content: {0}", text);

				if (!String.IsNullOrEmpty(text))
				{
					// A non-empty error body is read as the service's ErrorMessage JSON, and the
					// WebException is kept as the inner exception.
					throw new PharmInfoException(ErrorMessage.Deserialize(text), ex);
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Returns null when no response exists, so the caller can tell a missing reply from an
		/// empty body.
		/// </summary>
		private static string ReadResponse(WebResponse response)
		{
			if (response == null)
			{
				return null;
			}
			using (var reader = new StreamReader(response.GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Deserializes with default Newtonsoft settings, whose case-insensitive property matching
		/// lets lower camel case JSON fill the PascalCase model properties; the status code is
		/// discarded.
		/// </summary>
		private T CallRestService<T>(HttpMethod method, string path, Dictionary<string, string> urlParams = null, object content = null)
		{
			HttpStatusCode statusCode;
			var json = CallRestService(method, path, out statusCode, urlParams, content);
			return JsonConvert.DeserializeObject<T>(json);
		}

		/// <summary>
		/// The signed text joins the public key, upper-case verb, date text, and path plus query
		/// with newlines; e.g. GetSupplier(5, true) against base/ signs the path
		/// .../json/suppliers/5?includeStocks=1.
		/// </summary>
		private string CreateApiRequestSignature(HttpMethod method, string requestDate, string requestUri)
		{
			var uri = new Uri(requestUri);
			var uriToSign = uri.AbsolutePath + uri.Query;
			var bytesToSign = String.Format("{0}\n{1}\n{2}\n{3}", _publicKey, method.ToString().ToUpperInvariant(), requestDate, uriToSign);
			// The HMAC key is the UTF-8 bytes of the private key; the 32-byte digest encodes to 44
			// Base64 characters.
			var hasher = new HMACSHA256(Encoding.UTF8.GetBytes(_privateKey));
			return Convert.ToBase64String(hasher.ComputeHash(Encoding.UTF8.GetBytes(bytesToSign)));
		}

		/// <summary>
		/// Keys are sorted before joining so the query, and with it the signed URI, does not depend
		/// on insertion order, e.g. page, pageSize and includeStocks give
		/// ?includeStocks=1&amp;page=1&amp;pageSize=...; WebUtility.UrlEncode writes spaces as +.
		/// </summary>
		private static string BuildQueryString(Dictionary<string, string> urlParams)
		{
			if (urlParams == null || !urlParams.Any())
			{
				return String.Empty;
			}

			var paramPairs = urlParams.OrderBy(kvp => kvp.Key).Select(kvp => String.Format("{0}={1}", WebUtility.UrlEncode(kvp.Key), WebUtility.UrlEncode(kvp.Value)));
			return "?" + String.Join("&", paramPairs);
		}

		/// <summary>
		/// Reads a list endpoint that returns a SearchResult page. If the caller set neither page
		/// nor pageSize, it asks for page 1 at SearchModel.MaxPageSize and then for further pages
		/// until Total is covered; if either key was set, only that one page is returned, with page
		/// defaulting to 1. The passed dictionary is changed in place.
		/// </summary>
		private List<T> GetList<T>(string apiMethod, Dictionary<string, string> urlParams)
		{
			var getAll = !urlParams.ContainsKey("page") && !urlParams.ContainsKey("pageSize");
			if (getAll && !urlParams.ContainsKey("pageSize"))
			{
				urlParams.Add("pageSize", SearchModel.MaxPageSize.ToString());
			}
			if (!urlParams.ContainsKey("page"))
			{
				urlParams.Add("page", 1.ToString());
			}

			var result = CallRestService<SearchResult<T>>(HttpMethod.Get, apiMethod, urlParams);
			var items = result.Items;
			if (getAll)
			{
				// Integer division decides the extra requests: with a page size of 100 and a Total
				// of 250, 250 / 100 = 2, so the loop asks for pages 2 and 3 and appends their
				// items to the first page's list.
				for (int page = 1; page <= result.Total / SearchModel.MaxPageSize; page++)
				{
					urlParams["page"] = (page + 1).ToString();
					var pageResult = CallRestService<SearchResult<T>>(HttpMethod.Get, apiMethod, urlParams);
					items.AddRange(pageResult.Items);
				}
			}
			return items;
		}

		/// <summary>
		/// Member names must match HTTP verbs, since both the request and the signature use their
		/// upper-cased names.
		/// </summary>
		private enum HttpMethod
		{
			Get,
			Post,
			Delete
		}
	}

	/// <summary>
	/// Thrown when the service answers an error with a body: Message comes from Description and
	/// Code from the body's code, while DetailMessage is null when the body has no detail.
	/// </summary>
	public class PharmInfoException : Exception
	{
		public readonly int Code;
		public readonly string DetailMessage;

		internal PharmInfoException(ErrorMessage msg, Exception innerException)
			: base(msg.Description, innerException)
		{
			Code = msg.Code;
			DetailMessage = msg.Detail != null ? msg.Detail.Message : null;
		}
	}

	/// <summary>
	/// Shape of the error body the service returns, filled by Newtonsoft's default settings.
	/// </summary>
	internal class ErrorMessage
	{
		public int Code { get; set; }
		public string Description { get; set; }
		public ErrorDetail Detail { get; set; }

		public static ErrorMessage Deserialize(string json)
		{
			return JsonConvert.DeserializeObject<ErrorMessage>(json);
		}

		internal class ErrorDetail
		{
			public string Message { get; set; }
		}
	}
}
