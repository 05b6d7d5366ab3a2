/*
 * Converts a report whose rows name the distributor and warehouse in text, and attaches the
 * matching distributor branch to each row. Product codes are mapped through a SAP-code dictionary
 * built once in the constructor. Pharmacies are mapped through institution IDs, with an
 * institution code created on demand. PopulateSalesRow fills temporary fields Info4 and Info5,
 * which ReadSales uses for the branch lookup and then clears.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Linq;
using Welvolor.Notification;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using dBASE.NET;
using Dalnetix.Common.Domain;
using Distributor = Welvolor.SalesDataProcessor.Domain.Distributor;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using NHibernate.Linq;
using Serilog;
using Product = Dalnetix.Common.Domain.Product;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ
{
	public class Normedor : InputFileConverterProvider
	{
		private readonly Lazy<List<DistributorBranch>> _branches;

		private readonly Dictionary<string, int> _products;
		private readonly Dictionary<Guid, int?> _institutions;

		public Normedor()
		{
			ProcessAsReader = false;
			// The branch list is loaded on first use and then reused for every row. It leaves out
			// branches whose names end in " - distribuce" or " centrální", so those are never
			// matched.
			_branches = new Lazy<List<DistributorBranch>>(() =>
				CommonDao.ListBranches().Fetch(b => b.Distributor).Where(b => !b.Name.EndsWith(" - distribuce") && !b.Name.EndsWith(" centrální")).ToList());
			var dao = ServiceLocator.Locator.Get<IHibernateDaoSupportImpl>("HibernateDaoSupportImpl");
			// Holds every active institution's Id mapped to its Vdl; a null Vdl means no code
			// exists yet.
			_institutions = dao.GetActive<Institution>()
				.Select(i => new {
					i.Id,
					i.Vdl
				})
				.ToDictionary(x => x.Id, x => x.Vdl);
			// Keeps only SAP codes that belong to exactly one product, so shared codes never map.
			// For example, two products with SAP "100" drop "100" entirely. A null Product5000 is
			// stored as -1.
			_products = dao.GetActive<Product, List<Product>>(query => query.Where(p => p.Sap != null && p.Sap != "")
				.Select(p => new Product {
					Sap = p.Sap,
					Product5000 = p.Product5000
				})
				.ToList())
				.GroupBy(p => p.Sap)
				.Where(g => g.Count() == 1)
				.ToDictionary(g => g.Key, g => g.First().Product5000 ?? -1);
		}

		public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
		{
			// Unlike the other converter, the date is checked before the base checks.
			IsDateValid(fileInfo.ReportFile, row.Date);
			base.CheckLine(fileInfo, row);
		}

		public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
		{
			foreach (var parsed in ReadSales(fileInfo.DownloadPath, PopulateSalesRow))
			{
				var distrKey = null as string;
				// Known company names become fixed distributor keys. Any other name is used
				// upper-cased as the key.
				switch (parsed.Info4)
				{
					case "Alliance Healthcare, s.r.o.":
						distrKey = "ALLIANCE";
						break;

					case "Phoenix, s.r.o.":
						distrKey = "PHOENIX";
						break;

					case "Prinolio, a.s.":
						distrKey = "PRINOLIO";
						break;

					case "Přímý závoz":
						// Direct deliveries bypass the warehouse match and take the single
						// DIRECTSALES branch. distrKey stays null in this case.
						parsed.DistributorBranch = _branches.Value.SingleOrDefault(b => b.Distributor.Key == "DIRECTSALES");
						break;

					case "Viapharma, s.r.o.":
						distrKey = "GEHE";
						break;

					default:
						distrKey = parsed.Info4.ToUpperInvariant();
						break;
				}

				try
				{
					// A branch matches only when its distributor key equals distrKey, its
					// upper-cased name contains the key, and its name contains the warehouse text.
					// If nothing matches, a not-found exception is thrown.
					parsed.DistributorBranch = parsed.DistributorBranch ?? _branches.Value.SingleOrDefault(
						                           b => b.Distributor.Key == distrKey && b.Name.ToUpperInvariant().Contains(distrKey) &&
						                               b.Name.Contains(parsed.Info5)) ??
					                           throw new ProviderException(
						                           $"Distributor not found for {parsed.Info4} - {parsed.Info5}");
				}
				catch (InvalidOperationException e)
				{
					// SingleOrDefault throws when several branches match. That failure is rethrown
					// as a ProviderException that names the distributor and warehouse.
					throw new ProviderException($"Lookup for {parsed.Info4} - {parsed.Info5} failed", e);
				}

				// Info4 and Info5 only served the branch lookup, so they are cleared before the
				// row is yielded.
				parsed.Info4 = null;
				parsed.Info5 = null;
				yield return parsed;
			}
		}

		private void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
		{
			switch (fieldName)
			{
				case "amount":
					// Non-decimal values are parsed from their text using the current culture.
					parsed.Price = val is decimal d ? d : decimal.Parse(val.ToString());
					break;

				case "quantity":
					parsed.Quantity = ConvertToInt(val);
					break;

				case "date":
					parsed.Date = ConvertCzechDate(val);
					break;

				case "product_name":
					parsed.ProductName = val.ToString();
					break;

				case "idk":
					parsed.ProductCode = val.ToString();
					break;

				case "distributor_name":
					parsed.Info4 = val.ToString();
					break;

				case "Ulice":
					parsed.Pharmacy.PlaceAddress = val.ToString();
					break;

				case "Město":
					parsed.Pharmacy.PlaceCity = val.ToString();
					break;

				case "Okres":
					parsed.Pharmacy.PlacePostalCode = val.ToString();
					break;

				case "jmeno instituce":
					parsed.Pharmacy.PlaceName = val.ToString();
					break;

				// Holds the institution's GUID as text; CreatePharmacyMapping parses it later.
				case "institution_id":
					parsed.Pharmacy.PlaceCode = val.ToString();
					break;

				case "institution_distributor_code":
					parsed.Info2 = val.ToString();
					break;

				case "distributor_warehouse":
					parsed.Info5 = val.ToString();
					break;
			}
		}

		protected override int? GetMappedProductId(Distributor distributor, DateTime date, string code, string name)
		{
			// The distributor, date and name are ignored. Unknown or shared SAP codes give null,
			// and products with no Product5000 give -1.
			return _products.TryGetValue(code, out var productId) ? productId : (int?) null;
		}

		public override int? CreatePharmacyMapping(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
		{
			if (string.IsNullOrWhiteSpace(pharmacy.PlaceCode))
			{
				return null;
			}
			// Guid.Parse throws a FormatException if the code is not a GUID.
			var id = Guid.Parse(pharmacy.PlaceCode);
			if (!_institutions.TryGetValue(id, out var institution))
			{
				return null;
			}

			// An institution that already has a Vdl returns it with no further calls.
			if (institution.HasValue)
			{
				return institution;
			}

			// Creates a code under the DIRECTSALES distributor from the row's pharmacy details.
			var newVdl = DistributorService.Value.CreateInstitutionCode(
				id,
				"DIRECTSALES",
				date,
				pharmacy.PlaceCode,
				pharmacy.PlaceCity,
				pharmacy.PlaceIco,
				pharmacy.PlaceName,
				pharmacy.PlaceAddress,
				pharmacy.PlacePostalCode);
			
			if (newVdl.HasValue)
			{
				// A newly created code clears the cached mappings so later lookups can see it.
				InputFileInfo.RemoveCacheMapping();
			}

			return newVdl;
		}
	}
}
