/*
 * Serves distributor data: it lists distributors with their emails and customer codes per
 * institution, reads and writes stock levels, and creates approved customer codes for
 * institutions. Each method delegates to DAOs set as public properties, or to a stock factory and
 * filter provider resolved by name through Resolver, and turns domain entities into DTOs with
 * CreateDto extensions. Customer codes used in recent orders (the last 90 days, in states allowed
 * by the module setting) are either merged into the stored codes or used to rank them. GetStock
 * picks a stock provider for a distributor and may switch to a distribution center for the
 * institution. It can also pass a backup distributor and add minimal-stock levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Core.Dao;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Stock;
using Dalnetix.TOrder.Service.Dto.Helper;
using Spring.Transaction.Interceptor;
using Serilog;
using Dalnetix.TOrder.Service.Contract.ET;
using Spring.Util;

namespace Dalnetix.TOrder.Service
{
	public class MaintainDistributorService:IMaintainDistributorService
	{
		#region properties

		private static readonly ILogger Log = Serilog.Log.ForContext<MaintainDistributorService>(); 

		/// <summary>
		/// Static, so one lock is shared by every instance in the process; it makes the
		/// check-then-save in CreateInstitutionCode one step for concurrent callers.
		/// </summary>
		private static readonly object DicLock = new object();

		/// <summary>
		/// Backing field for DistributorFilterProvider, filled on first access.
		/// </summary>
		private IDistributorFilterProvider _distributorFilterProvider;

		/// <summary>
		/// Set from outside before any call; the methods use these without null checks.
		/// </summary>
		public IDistributorDao DistributorDao { get; set; }
		public IToInstanceDao ToInstanceDao { get; set; }
		public IStockInfoMinimumDao StockInfoMinimumDao { get; set; }
		public IDistributorInstitutionCodeDao DistributorInstitutionCodeDao { get; set; }
		public IDistributorInstitutionCodeChainDao DistributorInstitutionCodeChainDao { get; set; }
		public IStockInfoDao StockInfoDao { get; set; }
		public Core.IResolver Resolver { get; set; }

		public IInstitutionSearchService InstitutionService { get; set; }

		#endregion

		public ISecurityService SecurityService { get; set; }
		public IManageOrderService ManageOrderService { get; set; }

		#region services

		public IList<DistributorDto> GetAllDistributors()
		{
			// Includes distributors of every type; GetStock uses this list to match ids and keys.
			return
				DistributorDao.List()
					.Select(x => x.CreateDto())
					.ToList();
		}

		/// <summary>
		/// Only distributors of the Distribution type are returned, whatever the arguments; emails
		/// and codes each cost one DAO call per distributor.
		/// </summary>
		public IList<DistributorDto> GetDistributors(Guid? institutionId = null, bool loadcontacts = false, bool loadcodes = false, bool bytype = true)
		{
			List<Guid> distributorIds = new List<Guid>();
			distributorIds.Add(DistributorTypes.Distribution.Id);

			List<DistributorDto> distributors = DistributorDao.FindByType(distributorIds).Select(x => x.CreateDto()).ToList();
			if (loadcontacts)
			{
				foreach (DistributorDto dist in distributors)
				{
					 dist.Emails = ToInstanceDao.GetDistribEmails(dist.Id).ToList();
				}
			}
			if (loadcodes)
			{
				// One timestamp is taken for the whole loop, so every distributor's codes are read
				// for the same instant.
				DateTime dt = DateTime.UtcNow;
				foreach (DistributorDto dist in distributors)
				{
					// The check sits inside the loop, so with no distributors a null institutionId
					// does not throw.
					AssertUtils.ArgumentNotNull(institutionId, "institutionId");
					dist.CustomerCodes = DistributorInstitutionCodeDao.GetDistribInstCode(dist.Id, institutionId,dt).ToList();
				}
			}

			return distributors;
		}
		
		/// <summary>
		/// Returns null when no distributor has the id.
		/// </summary>
		public DistributorDto GetDistributorSimple(Guid id)
		{
			Distributor distributor = DistributorDao.Find(id);
			if (distributor == null)
				return null;
			return distributor.CreateDto();
		}

		/// <summary>
		/// Emails are always loaded. With loadcodes, the codes used in recent orders come first in
		/// their returned order, followed by stored codes valid now that are not already present.
		/// Example: orders give [A, B] and stored codes are [B, C], so the result is [A, B, C].
		/// </summary>
		public DistributorDto GetDistributorDetail(Guid id, Guid? institutionId = null, bool loadcodes = false)
		{
			DistributorDto distributorDto = DistributorDao.Find(id).CreateDto();
			distributorDto.Emails = ToInstanceDao.GetDistribEmails(id).ToList();

			if (loadcodes)
			{
				DateTime dt = DateTime.UtcNow;
				AssertUtils.ArgumentNotNull(institutionId, "institutionId");
				// The order window starts 90 days before today's date.
				DateTime dateFrom = DateTime.Today.AddDays(-90);
				var allowedStateIds = this.ManageOrderService.GetModuleSetting().AllowedToStateIdsForCustomerCodesSearch;
				var codesFromOrders = ToInstanceDao.GetCustomerCodes(id, institutionId.Value, dateFrom, allowedStateIds);

				var codes = DistributorInstitutionCodeDao.GetDistribInstCode(id, institutionId, dt).ToList();
				var resultCodes = new List<string>();
				resultCodes.AddRange(codesFromOrders);
				foreach (var c in codes)
				{
					if (!resultCodes.Contains(c))
					{
						resultCodes.Add(c);
					}
				}
				distributorDto.CustomerCodes = resultCodes;
			}
			return distributorDto;
		}

		/// <summary>
		/// When no date is given, codes are read as of the current UTC time. With sortOrder, the
		/// result is reordered by the codes' positions in recent orders.
		/// </summary>
		public IList<DistribInstCodeDto> GetCustomerCodes(Guid? id, Guid? institutionId, string customerCode = null, DateTime? date = null, string idno1 = null, bool sortOrder = false)
		{
			if (!date.HasValue)
				date = DateTime.UtcNow;

			IList<DistributorInstitutionCode> codes = DistributorInstitutionCodeDao.GetList(id, institutionId, customerCode, date, idno1);

			List<DistribInstCodeDto> ret = codes.Select(DistributorExt.CreateDto).ToList();

			if (sortOrder)
			{
				AssertUtils.ArgumentNotNull(institutionId, "institutionId");
				DateTime dateFrom = DateTime.Today.AddDays(-90);
				var allowedStateIds = this.ManageOrderService.GetModuleSetting().AllowedToStateIdsForCustomerCodesSearch;
				var codesFromOrders = ToInstanceDao.GetCustomerCodes(id, institutionId.Value, dateFrom, allowedStateIds);

				// A code found in recent orders sorts by its index there; any other code gets 1000
				// and goes last. OrderBy is stable, so ties keep the DAO order. Example: orders
				// [X, Y] and codes [Y, Z, X] give X=0, Y=1, Z=1000, so the order is [X, Y, Z]. An
				// order code at index 1000 or beyond ties with, or follows, unlisted codes.
				ret = ret.OrderBy(x =>
					{
						return codesFromOrders.Contains(x.Code) ? codesFromOrders.IndexOf(x.Code) : 1000;
					}).ToList();
			}
			return ret;
		}

		/// <summary>
		/// Looks codes up by an institution identifier string and attaches each code's institution
		/// as a DTO.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public IList<DistribInstCodeDto> GetCustomerCodes(Guid? distributorId, string institutionIdentifier)
		{
			IList< DistributorInstitutionCode > codes = DistributorInstitutionCodeDao.GetList(distributorId, institutionIdentifier);

			List<DistribInstCodeDto> ret = new List<DistribInstCodeDto>();
			foreach (DistributorInstitutionCode code in codes)
			{
				DistribInstCodeDto dto = code.CreateDto();
				dto.Institution = code.Institution.CreateDto();
				ret.Add(dto);

			}
			
			return ret;
		}

		/// <summary>
		/// Returns null when no code for this distributor and customer code is found for the date.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public InstitutionDto GetInstitutionForCode(Guid distributorId, string customerCode, DateTime date)
		{
			var dto = DistributorInstitutionCodeDao.GetDistribInstitution(distributorId, customerCode, date);
			if (dto == null)
				return null;
			return dto.Institution.CreateDto();
		}

		[Transaction(ReadOnly = true)]
		public List<DistribInstCodeWithValidityDto> GetApprovedCodes()
		{
			return DistributorInstitutionCodeDao.GetList(null, null, true)
					.Select(DistributorExt.CreateDtoWithValidity)
					.ToList();
		}

		/// <summary>
		/// Makes the stored stock for the date and distributor match the given list in one
		/// transaction. Rows match on calendar day, distributor id and product id. Existing rows
		/// with no matching DTO are deleted, changed values are updated and unmatched DTOs are
		/// inserted. A DTO with another distributor id never matches the loaded rows, so it is
		/// inserted.
		/// </summary>
		[Transaction]
		public void UpdateStock(DateTime date, Guid distributorId, IList<StockInfoDto> stock)
		{
			IList<StockInfo> existingStock = StockInfoDao.GetStockInfo(date, distributorId);
			foreach (StockInfo si in existingStock.Where(si => !stock.Any(dto => dto.Date.Date == si.Date.Date && si.Distributor.Id == dto.DistributorId && si.Product.Id == dto.ProductId)))
			{
				StockInfoDao.Delete(si);
			}

			foreach (StockInfoDto dto in stock)
			{
				StockInfo info =
					existingStock.FirstOrDefault(c => c.Date.Date == dto.Date.Date && c.Distributor.Id == dto.DistributorId && c.Product.Id == dto.ProductId);
				if (info != null)
				{
					// Writes only when the stock value differs, so unchanged rows cause no save.
					if (info.Stock != dto.Stock)
					{
						info.Stock = dto.Stock;
						StockInfoDao.Save(info);
					}
				}
				else
				{
					// The new row keeps only the day part of the date and refers to the
					// distributor and product through entities that carry only an id.
					StockInfoDao.Save(new StockInfo
										  {
											  Date = dto.Date.Date,
											  Stock = dto.Stock,
											  Distributor = new Distributor { Id = dto.DistributorId },
											  Product = new Common.Domain.Product { Id = dto.ProductId }
										  });
				}
			}
		}

		/// <summary>
		/// Saves every DTO as a new row with no check for existing rows, and keeps the date as
		/// given, time part included.
		/// </summary>
		[Transaction]
		public void BulkInsertStock(IEnumerable<StockInfoDto> stock)
		{
			foreach (var dto in stock)
			{
				StockInfoDao.Save(new StockInfo
				{
					Date = dto.Date,
					Stock = dto.Stock,
					Distributor = new Distributor { Id = dto.DistributorId },
					Product = new Common.Domain.Product { Id = dto.ProductId }
				});
			}
		}

		public IList<DistribInstCodeChainDto> GetChainsForInstitution(Guid institutionId, DateTime date)
		{
			return DistributorInstitutionCodeChainDao.GetChainsForInstitution(institutionId, date).Select(x => x.CreateDto()).ToList();
		}

		#endregion


		#region properties
		/// <summary>
		/// Resolved by name through Resolver on first access and cached in the field after that.
		/// </summary>
		private IDistributorFilterProvider DistributorFilterProvider
		{
			get
			{
				if (_distributorFilterProvider == null)
				{
					_distributorFilterProvider = Resolver.Resolve<IDistributorFilterProvider>("DistributorFilterProvider");
				}
				return _distributorFilterProvider;
			}
		}

		#endregion

		public IList<DistributorDto> GetDistributorsForTransferOrders(Guid? institutionId)
		{
			return DistributorFilterProvider.GetDistributorsForTransferOrders(institutionId);
		}

		/// <summary>
		/// Returns the VDL from AssignVdl when the code can be used for the institution, otherwise
		/// null. AssignVdl runs first, before any check. Cases: unknown distributor key gives null;
		/// an approved code held by another institution gives null; no approved code saves a new
		/// one and returns the VDL; otherwise the VDL is returned only if some approved code is
		/// valid on the date, bounds included.
		/// </summary>
		public int? CreateInstitutionCode(Guid institutionId, string distributorKey, DateTime date, string code, string city, string ico, string name, string street, string zip)
		{
			int vdl = InstitutionService.AssignVdl(institutionId);
			// A null entry, or an entry without an Id, ends the call with null.
			var distrib = Distributors.ET[distributorKey];
			if (distrib?.Id == null)
			{
				Log.Information("Unable to find distributor with key: {Key}", distributorKey);
				return null;
			}

			lock (DicLock)
			{
				// Only approved codes count; unapproved matches neither block the code nor make it
				// reusable.
				var approvedDistribInstCodes = DistributorInstitutionCodeDao.GetList(distrib.Id, institutionId, code).Where(r => r.Approved).ToList();

				// pokud existuje kód ale není ve stejném ústavu, nemůžeme použít
				if (approvedDistribInstCodes.Any(r => r.Institution.Id != institutionId))
					return null;

				// pokud neexistuje kód, uložíme nový
				if (!approvedDistribInstCodes.Any())
				{
					// The new code gets no validity range here and the date argument is not
					// stored; ApprovedBy is set to a fixed marker.
					DistributorInstitutionCode dic = new DistributorInstitutionCode()
					{
						Approved = true,
						Distributor = new Distributor(distrib.Id),
						Institution = new Institution(institutionId),
						CustomerCode = code,
						CustomerCity = city,
						CustomerIco = ico,
						CustomerName = name,
						CustomerStreet = street,
						CustomerZip = zip,
						ApprovedBy = "SDP_automapper"
					};
					DistributorInstitutionCodeDao.Save(dic);
					return vdl;
				}

				// pokud kód existuje ale není platný v zadaném datu, 		
				return approvedDistribInstCodes.IsDateValidInclusive(_ => date, dic => dic.ValidFrom, dic => dic.ValidTo).Any() ? vdl : null;

			}
		}

		#region stock
		/// <summary>
		/// Returns null when the factory is missing, when no provider exists for the distributor,
		/// or when the distribution center cannot be found. With no distributor id, the factory's
		/// default is used if it is set and not empty.
		/// </summary>
		public IEnumerable<StockInfoDto> GetStock(Guid? distributorId = null, Guid? institutionId = null, string distributorInstitutionCode = null, DateTime? date = null, bool loadMinimalStock = false, Guid? templateId = null, Guid? billToInstitutionId = null, string FSMTypeKey = null)
		{
			// An institution counts as given when it has an id or a non-empty customer code.
			bool institutionSpecified = institutionId != null || !string.IsNullOrEmpty(distributorInstitutionCode);
			IStockInfoFactory factory = Resolver.Resolve<IStockInfoFactory>("StockInfoFactory");
			if (factory == null)
			{
				Log.Error("StockInfoFactory is not configured");
				return null;
			}
			if (distributorId == null && factory.DefaultDistributorId != null && factory.DefaultDistributorId != Guid.Empty)
			{
				distributorId = factory.DefaultDistributorId;
			}
			if (distributorId != null)
			{
				IStockProvider provider = factory.GetProvider(distributorId.Value);
				if (provider == null)
				{
					Log.Information("No stock provider found for distributor id: '{Id}'", distributorId);
					return null;
				}
				// The provider maps the distributor and institution to the distributor whose stock
				// is read. A provider exception is logged and turned into a null result.
				if (institutionSpecified)
				{
					Guid? distributor;
					try
					{
						distributor = provider.GetStockDistributorId(distributorId.Value, institutionId, distributorInstitutionCode, templateId);
					}
					catch (Exception ex)
					{
						Log.Error(ex, "Provider failed to find distributor center for distributor ID: '{0}' for institution ID: '{1}' and code: '{2}'",
													   distributorId, institutionId, distributorInstitutionCode);
						return null;
					}

					if (distributor == null)
					{
						Log.Information("Can't find distributor center for distributor ID: '{0}' for institution ID: '{1}' and code: '{2}'",
													   distributorId, institutionId, distributorInstitutionCode);
						return null;
					}

					distributorId = distributor;
				}

				// The backup distributor is found through a key that the factory derives from the
				// distributor's key, then matched back to an id. It stays null if any lookup
				// misses.
				var distributors = this.GetAllDistributors();
				var distr = distributors.FirstOrDefault(x => x.Id == distributorId);

				Guid? backupDistributorId = null;
				if(distr != null)
				{
					var backupDistrKey = factory.GetBackupDistributorKey(distr.Key);
					if(!string.IsNullOrEmpty(backupDistrKey))
					{
						backupDistributorId = distributors.FirstOrDefault(x => x.Key == backupDistrKey)?.Id;
					}
				}

				// This path passes false and a null template id, while the all-providers path
				// below passes templateId.
				var ret = provider.GetStockInfo(distributorId, date, distributorInstitutionCode, false, null, institutionId, billToInstitutionId, FSMTypeKey, backupDistributorId);

				// date must be set here because date.Value is read. A product with a minimum but
				// no stock row gets a new entry with zero stock.
				if (loadMinimalStock)
				{
					foreach (StockInfoMinimum min in StockInfoMinimumDao.GetMinimalsForDistributor(distributorId, date.Value.Date))
					{
						StockInfoDto si = ret.FirstOrDefault(x => x.ProductId == min.Product.Id);
						if (si != null)
						{
							si.MinStock = min.MinStock;
							si.MinStockAlert = min.AllertLevel;
						}
						else
						{
							ret.Add(new StockInfoDto { DistributorId = distributorId ?? Guid.Empty, ProductId = min.Product.Id, Stock = 0, MinStock = min.MinStock, MinStockAlert = min.AllertLevel });
						}
					}

				}
				return ret;
			}
			else
			{
				// With no distributor at all, every provider is asked for stock with a null
				// distributor and the results are joined. Backup distributors and minimal stock
				// are not applied on this path.
				var providers = factory.ListProviders();
				List<StockInfoDto> ret = new List<StockInfoDto>();
				foreach (IStockProvider provider in providers)
				{
					ret.AddRange(provider.GetStockInfo(null, date, distributorInstitutionCode, false, templateId, institutionId, billToInstitutionId, FSMTypeKey));
				}
				return ret;
			}
		}

		/// <summary>
		/// Performs the same center lookup as GetStock, without a template. It returns null when
		/// the factory or provider is missing or when the provider throws.
		/// </summary>
		public Guid? GetStockDistributorId(Guid distributorId, Guid? institutionId, string distributorInstitutionCode)
		{
			// Throws only when neither an institution id nor a customer code is given.
			if (institutionId == null && string.IsNullOrEmpty(distributorInstitutionCode))
				throw new ArgumentNullException("institutionId", "At least one institution identificator has to be specified");
			IStockInfoFactory factory = Resolver.Resolve<IStockInfoFactory>("StockInfoFactory");
			if (factory == null)
			{
				Log.Error("StockInfoFactory is not configured");
				return null;
			}
			IStockProvider provider = factory.GetProvider(distributorId);
			if (provider == null)
			{
				Log.Information("No stock provider found for distributor id: '{0}'", distributorId);
				return null;
			}

			try
			{
				return provider.GetStockDistributorId(distributorId, institutionId, distributorInstitutionCode);
			}
			catch (Exception ex)
			{

				Log.Error(ex, "Provider failed to find distributor center for distributor ID: '{0}' for institution ID: '{1}' and code: '{2}'",
											   distributorId, institutionId, distributorInstitutionCode);

				return null;
			}
		}

		#endregion

		public IList<DistribInstCodeDto> FindDistribInstitution(Guid? distributorId, string customerCodePart, DateTime date, IEnumerable<Guid> geoUnits = null, string ico = null, bool approvedOnly = true)
		{
			// Reads the collation setting's value so the DAO can apply it to the search.
			var colName = Common.Service.Contract.ET.SysInfoTable.SEARCH_COLLATE == null ? null : Common.Service.Contract.ET.SysInfoTable.SEARCH_COLLATE.Value;
			// The approvedOnly argument is passed on as given. The collation name
			// is null when the system setting is absent.
			return DistributorInstitutionCodeDao.FindDistribInstitution(distributorId, customerCodePart, date, geoUnits, colName, ico, approvedOnly).Select(DistributorExt.CreateInstDto).ToList();
		}
	}

}
