using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ClosedXML.Excel;
using Welvolor.Templates;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Server;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Product.Service;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Product.Service.Dto.Helper;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Dalnetix.Warehouse.Dao.Contract;
using Dalnetix.Warehouse.Dao.Contract.Domain;
using Dalnetix.Warehouse.Service.Contract;
using Dalnetix.Warehouse.Service.Contract.Dto;
using Dalnetix.Warehouse.Service.Contract.ET;
using Dalnetix.Warehouse.Service.Contract.Exception;
using Dalnetix.Warehouse.Service.Dto.Helper;
using Dalnetix.Warehouse.Service.Settings;
using Dalnetix.Warehouse.Service.Templates;
using PRIVONOR.Core.Messaging;
using Serilog;
using Spring.Context;
using Spring.Context.Support;
using Spring.Transaction.Interceptor;
using Spring.Util;
using NHibernate.Linq;

namespace Dalnetix.Warehouse.Service
{
    using Product = Dalnetix.Common.Domain.Product;

    /// <summary>
    /// MaintainWarehouseService manages warehouse transactions.
    /// Contains work flow states and routings.
    /// </summary>
    public partial class MaintainWarehouseService : IMaintainWarehouseService
    {
        /// <summary>
        /// Only collaborator passed through the constructor; GetWarehouses uses it to list a
        /// supervisor's subordinates, whose user ids then select the warehouses that supervisor may
        /// see.
        /// </summary>
        private readonly IManageOrgStructureService _orgStructureService;

        public MaintainWarehouseService(IManageOrgStructureService orgStructureService)
        {
            _orgStructureService = orgStructureService;
        }

        /// <summary>
        /// Security Service Injected By Spring
        /// </summary>
        public ISecurityService? SecurityService { get; set; }
        /// <summary>
        /// Cache Service provides warehouse inventory cache.
        /// </summary>
        public ICacheService? CacheService { get; set; }
        /// <summary>
        /// Validation Service injected by Spring
        /// </summary>
        public IValidationService? ValidationService { get; set; }
        /// <summary>
        /// WarehouseTransactionItem Dao injected by spring is required
        /// </summary>
        public IWarehouseTransactionItemDao? WarehouseTransactionItemDao { get; set; }
        /// <summary>
        /// WarehouseTransaction Dao injected by spring is required
        /// </summary>
        public IWarehouseTransactionDao? WarehouseTransactionDao { get; set; }
        /// <summary>
        /// WarehouseDao injected by spring is required
        /// </summary>
        public IWarehouseDao? WarehouseDao { get; set; }
        /// <summary>
        /// WarehouseTransactionTargetDao injected by spring is required
        /// </summary>
        public IDao<WarehouseTransactionTarget>? WarehouseTransactionTargetDao { get; set; }
        /// <summary>
        /// WarehouseTransactionAttachmentDao injected by spring is required
        /// </summary>
        public IWarehouseTransactionAttachmentDao? WarehouseTransactionAttachmentDao { get; set; }
        /// <summary>
        /// InstitutionDao injected by spring is required
        /// </summary>
        public IInstitutionDao? InstitutionDao { get; set; }
        /// <summary>
        /// PersonDao injected by spring is required
        /// </summary>
        public IPersonDao? PersonDao { get; set; }
        /// <summary>
        /// WorkplaceDao injected by spring is required
        /// </summary>
        public IWorkplaceDao? WorkplaceDao { get; set; }
        /// <summary>
        /// ProductDao injected by spring is required
        /// </summary>
        public IProductDao? ProductDao { get; set; }

        /// <summary>
        /// BrandDao injected by spring is required
        /// </summary>
        public IBrandDao? BrandDao { get; set; }

        /// <summary>
        /// ProductPriceDao injected by spring is required
        /// </summary>
        public IProductPriceDao? ProductPriceDao { get; set; }

        /// <summary>
        /// CurrencyDao injected by spring is required
        /// </summary>
        public ICurrencyDao? CurrencyDao { get; set; }

        /// <summary>
        /// DramerexTypeDao injected by spring is required
        /// </summary>
        public IDramerexTypeDao? DramerexTypeDao { get; set; }

        /// <summary>
        /// ProductBatchDao injected by spring is required
        /// </summary>
        public IDao<ProductBatch>? ProductBatchDao { get; set; }

        /// <summary>
        /// ExtraDataDao injected by spring is required
        /// </summary>
        public IExtraDataDao? ExtraDataDao { get; set; }
        /// <summary>
        /// CalendarService injected by spring is required
        /// </summary>
        public ICalendarService? CalendarService { get; set; }
        /// <summary>
        /// Transaction numbering component
        /// </summary>
        public ITransactionNumbering? Numbering { get; set; }
        /// <summary>
        /// BinaryDataDao injected by spring is required
        /// </summary>
        public IBinaryDataDao? BinaryDataDao { get; set; }
        /// <summary>
        /// PersonSearchService injected by spring is required
        /// </summary>
        public IPersonSearchService? PersonSearch { get; set; }
        /// <summary>
        /// InstitutionSearchService injected by spring is required
        /// </summary>
        public IInstitutionSearchService? InstitutionSearch { get; set; }

        /// <summary>
        /// ProductSearchService injected by spring is required
        /// </summary>
        public IProductSearchService? ProductSearchService { get; set; }

        /// <summary>
        /// Warehouse Settings provider injected by spring is required
        /// </summary>
        public WarehouseSettingsProvider? SettingsProvider { get; set; }

        /// <summary>
        /// The reference to the message bus, injected by spring
        /// </summary>
        public IMessageBusManager? MessageBusManager { get; set; }
        /// <summary>
        /// Dalnetix template processor
        /// </summary>
        public DalnetixTemplateProcessor? DalnetixTemplateProcessor { get; set; }

        ///<summary>
        /// FileManager service for storage files
        /// </summary>
        public IFileManagerService? FileManagerService { get; set; }

        /// <summary>
        /// Get warehouse list by given user
        /// </summary>
        /// <param name="includeAllStates">get all warehouses</param>
        /// <param name="user">the user id</param>
        /// <param name="ct">Cancellation Token</param>
        /// <returns>return warehouse list in DTO</returns>
        [TransactionAttribute(ReadOnly = true)]
        public async Task<List<WarehouseDto>> GetWarehouses(bool includeAllStates = false, Guid? user = null, CancellationToken ct = default)
        {
            // Role checks need the login and the warehouse lookups need the user id, so both are
            // taken either from the current user or from the given user id.
            string login;
            IList<Warehouse.Dao.Contract.Domain.Warehouse> warehouses;

            // With no user given, the current user's login and id are used, and user is filled in
            // so that the later lookups can read user.Value.
            if (!user.HasValue)
            {
                var currentUser = this.SecurityService!.CurrentUser;
                login = currentUser.Login;
                user = currentUser.Id;
            }
            else
            {
                // For an explicit user id the login is fetched from the security service, so the
                // role checks run against that user and not against the caller.
                login = this.SecurityService!.GetUser(user.Value).Login;
            }

            // Roles are checked in the order admin, supervisor (either variant), plain user, and
            // the first match decides the query, so an admin who is also a supervisor gets the
            // admin result.
            if (this.SecurityService.IsUserInRole(login, "WinClient.Warehouse.Admin"))
            {
                // Admins see every active warehouse; without includeAllStates the query is
                // narrowed to Open status by comparing the enum values as ints inside the LINQ
                // query.
                var query = this.WarehouseDao!.GetActive(false);
                if (!includeAllStates)
                {
                    query = query.Where(w => (int)w.Status == (int)WarehouseStatus.Open);
                }
                // Only the admin branch runs an async query; the other branches call synchronous
                // DAO methods, so the cancellation token affects this path alone.
                warehouses = await query.ToListAsync(ct).ConfigureAwait(false);
            }
            else if (this.SecurityService.IsUserInRole(login, "WinClient.Warehouse.Supervisor") || this.SecurityService.IsUserInRole(login, "WinClient.Warehouse.SupervisorReadOnly"))
            {
                // Supervisors see the warehouses of their subordinates: !includeAllStates is
                // passed as the third argument of GetSubordinates, and the collected UserIds go to
                // FindByUserIds together with includeAllStates.
                List<Guid> subordinatesIds = [.. this._orgStructureService.GetSubordinates(user.Value, false, !includeAllStates, false, null).Select(e => e.UserId)];
                warehouses = this.WarehouseDao!.FindByUserIds(subordinatesIds, includeAllStates);
            }
            else
            {
                // Any other user sees only the warehouses found for their own user id.
                warehouses = this.WarehouseDao!.FindByUserIds([user.Value], includeAllStates);
            }
            // Entities are mapped with WarehouseExt.CreateDto in the order the DAO returned them.
            return warehouses.Select(WarehouseExt.CreateDto).ToList();
        }

        /// <summary>
        /// Search transactions
        /// </summary>
        /// <param name="search">the filter</param>
        /// <param name="pi">paging info</param>
        /// <param name="si">sorting info</param>
        /// <returns></returns>
        [TransactionAttribute(ReadOnly = true)]
        public PagedDataDto<TransactionEntryDto> SearchTransaction(TransactionSearchFilterDto search, PagingInfoDto pi, SortingInfoDto si)
        {
            // Null filter, paging or sorting objects are rejected before the authentication check
            // runs.
            AssertUtils.ArgumentNotNull(search, "filter");
            AssertUtils.ArgumentNotNull(pi, "paging");
            AssertUtils.ArgumentNotNull(si, "sorting");

            this.SecurityService!.ThrowIfNotAuthenticated();
            var restrictionDateFrom = this.SecurityService.GetDataRestrictionDate(this.SecurityService.CurrentUser.Id);


            // The caller's data restriction date acts as a floor on DateFrom and is written back
            // into the filter object: with a restriction at day 10 and a filter starting at day 5
            // or empty, the search starts at day 10, while a filter from day 12 is kept.
            if (restrictionDateFrom != null && (search.DateFrom == null || restrictionDateFrom > search.DateFrom))
            {
                search.DateFrom = restrictionDateFrom.Value;
            }

            PagedDataDto<WarehouseTransaction> trns;
            // Exactly one DAO search runs: a transaction id takes precedence over a target id,
            // which takes precedence over the date and warehouse search, and the id search ignores
            // the date and warehouse filters.
            if (search.TransId != null)
            {
                trns = this.WarehouseTransactionDao!.SearchById(search.TransId, pi.PageIndex, pi.PageSize, si.SortingColumn, si.SortDirection);
            }
            else if (search.TargetId != null)
            {
                trns = this.WarehouseTransactionDao!.SearchByAct(search.TargetId, search.DateFrom, search.DateTo, search.WarehouseId, pi.PageIndex, pi.PageSize, si.SortingColumn, si.SortDirection);
            }
            else
            {
                trns = this.WarehouseTransactionDao!.SearchWithPaging(search.DateFrom, search.DateTo, search.TargetId, search.WarehouseId, pi.PageIndex, pi.PageSize, si.SortingColumn, si.SortDirection);
            }

            // The Type filter is applied after paging, so a page can hold fewer entries than
            // PageSize while TotalItems still counts the unfiltered DAO result.
            var entries = new List<TransactionEntryDto>();

            foreach (var item in trns.CurrentData)
            {
                // Type is matched on the first target's kind: ToPerson keeps transactions whose
                // first target has a Person, ToInstitution an Institution and ToWarehouse a
                // Warehouse; any other Type value adds nothing, so such a filter returns an empty
                // page.
                if (search.Type != null)
                {
                    switch (search.Type)
                    {
                        case TransactionType.ToPerson:
                            if (item.WarehouseTransactionTargets[0].Person == null) continue;
                            entries.Add(this.PopulateTransactionEntry(item, search.PopulateAmount));
                            break;
                        case TransactionType.ToInstitution:
                            if (item.WarehouseTransactionTargets[0].Institution == null) continue;
                            entries.Add(this.PopulateTransactionEntry(item, search.PopulateAmount));
                            break;
                        case TransactionType.ToWarehouse:
                            if (item.WarehouseTransactionTargets[0].Warehouse == null) continue;
                            entries.Add(this.PopulateTransactionEntry(item, search.PopulateAmount));
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    entries.Add(this.PopulateTransactionEntry(item, search.PopulateAmount));
                }
            }

            // The total is taken from the DAO result, not from entries.Count.
            return new PagedDataDto<TransactionEntryDto>(entries, trns.TotalItems);
        }

        /// <summary>
        /// Populates the transaction entry
        /// </summary>
        /// <param name="trn">the transaction</param>
        /// <param name="stockamount">populate inventory on the stock?</param>
        /// <returns></returns>
        private TransactionEntryDto PopulateTransactionEntry(WarehouseTransaction trn, bool stockamount = true)
        {
            // Builds the DTO used by the search, detail and state methods; when CreateDto leaves
            // the warehouse null it is taken from the Warehouses.ET entry for the source warehouse
            // id.
            var trnDto = WarehouseExt.CreateDto(trn);
            trnDto.Warehouse ??= Warehouses.ET[trn.SourceWarehouse.Id];

            // The operation is resolved by id from OperationTypes.ET, so the later Equals
            // comparisons against OperationTypes.StockOut, Transfer, Inventory and StockIn see an
            // entry from that table.
            trnDto.Operation = OperationTypes.ET.FirstOrDefault(x =>
                x.Id == trn.Operation.Id);

            // Only Active items are returned, so rows flagged Deleted stay on the entity but are
            // hidden here; with stockamount set, each item also triggers an inventory lookup that
            // may fill its MaxAmount.
            trnDto.Items = [.. trn.Items.Where(x => x.Flag == ObjectState.Active).Select(x => this.CreateTransactionItem(x, stockamount))];
            trnDto.Targets = [.. trn.WarehouseTransactionTargets.Select(this.CreateTarget)];

            // Type is derived from the operation and the first target rather than read from the
            // entity.
            trnDto.Type = this.GetTrnTypeByTarget(trnDto.Operation, trnDto.Targets);
            // Only the HasAttachment half of GetAttState is used here; GetTransaction computes
            // CanSign again afterwards.
            var (_, hasAttachment) = this.GetAttState(trn.Id);
            trnDto.HasAttachment = hasAttachment;

            // When attachments exist, they are listed through the file manager by related entity
            // id, and each one is fetched with Thumbnail set, and its type is derived from the
            // file extension of its name.
            if (hasAttachment)
            {
                var attachments = FileManagerService!.Search(new FileSearchDto { RelatedEntityId = trn.Id, });
                trnDto.Attachments = [.. attachments.Select(x => new AttachmentDto { Id = x.Id, Name = x.Filename, Added = x.CreateDate,  })];
 
                foreach (var attachmentDto in trnDto.Attachments)
                {
                    var attachmentFile = FileManagerService.Get(attachmentDto.Id, new FileInfoDto { Thumbnail = true, RelatedId = trn.Id });
                    attachmentDto.Type = AttachmentDto.GetAttachmentType(Path.GetExtension(attachmentDto.Name));
                    attachmentDto.Data = attachmentFile.Data;
                }
            }

            return trnDto;
        }

        /// <summary>
        /// Gets the transaction entry with items and numbers
        /// </summary>
        /// <param name="trnid">the transaction id</param>
        /// <param name="loadinventory">with inventory</param>
        /// <param name="loadproductdetail">with product detail</param>
        /// <returns></returns>
        [TransactionAttribute(ReadOnly = true)]
        public TransactionEntryDto? GetTransaction(Guid? trnid, bool loadinventory = false, bool loadproductdetail = false)
        {
            // A null id throws, while an id with no stored transaction returns null.
            AssertUtils.ArgumentNotNull(trnid, "Id");

            var trn = this.WarehouseTransactionDao!.Find((Guid)trnid, false);

            if (trn == null)
            {
                return null;
            }

            // Items carry stock amounts only when loadinventory is set.
            var trnDto = this.PopulateTransactionEntry(trn, loadinventory);

            // The full source warehouse DTO replaces the populated one, because its Id feeds the
            // item checks below and EvalRights reads its OwnerId.
            trnDto.Warehouse = trn.SourceWarehouse.CreateDto();

            foreach (var item in trnDto.Items)
            {

                // Each item is validated against the first target at the transfer date; the
                // returned inventory item supplies the product and the largest amount the item may
                // take.
                var opres = this.GetWarehouseProductDetail(item, trnDto.Warehouse.Id, true,  trnDto.Targets[0].Id, trnDto.TransferDate);

                // One failing item aborts the whole read with an ArgumentException carrying its
                // product key.
                if (opres.IsFailed())
                {
                    throw new ArgumentException(item.ProductKey);
                }

                var ii = opres.Data;
                if (ii != null)
                {
                    item.Product = ii.Product;
                    // MaxAmount never drops below the booked amount: an item of 5 with a detail
                    // MaxAmount of 3 gets 5, and with 8 it gets 8.
                    item.MaxAmount = Math.Max(item.Amount!.Value, ii.MaxAmount);
                }
            }

            // Rights are evaluated against the caller's own warehouse, not the transaction's
            // source warehouse, and a caller without a warehouse gets null even though the
            // transaction exists.
            var warehouse = this.GetCurrentWarehouse();
            if (warehouse == null)
            {
                Log.Warning("No Warehouse is assigned to user");
                return null;
            }

            // EvalRights sets Accepting and IsReadOnly, and the tuple assignment that follows
            // fills CanSign and HasAttachment.
            this.EvalRights(trnDto, warehouse.Id, warehouse.OwnerId);

            (trnDto.CanSign, trnDto.HasAttachment) = this.GetAttState(trnid);

            return trnDto;
        }

        /// <summary>
        /// Gets the inventory of the warehouse
        /// </summary>
        /// <param name="warehouseid">the warehouse id</param>
        /// <param name="pkey">the product key</param>
        /// <param name="ftext"></param>
        /// <param name="usecache">use cache</param>
        /// <returns></returns>
        [TransactionAttribute(ReadOnly = true)]
        public IList<InventoryItemDto> GetInventory(Guid? warehouseid, IWarehouseProductKey? pkey, string? ftext, bool? usecache = true)
        {
            this.SecurityService!.ThrowIfNotAuthenticated();
            // A null usecache counts as true.
            usecache ??= true;

            Guid wh;
            // Without an explicit warehouse id the caller's own warehouse is used, and a caller
            // who has none gets a WarehouseException.
            if (warehouseid != null)
            {
                wh = (Guid)warehouseid;
            }
            else
            {
                var warehouse = this.GetCurrentWarehouse();

                if (warehouse == null)
                {
                    throw new WarehouseException("No Warehouse is assigned to the user");
                }

                wh = warehouse.Id;
            }

            List<InventoryItemDto>? inventory = null;
            // "WH_" plus the warehouse id is the same key the transfer methods put into
            // ObjectChangedMessage, which ties their published changes to this cache entry.
            var cachekey = "WH_" + wh;

            // With usecache false the cache is skipped for reading, but the rebuilt list is still
            // written back below and replaces the entry.
            if (usecache == true)
            {
                inventory = this.CacheService!.Get<List<InventoryItemDto>>(cachekey);
            }

            // A cache miss or bypass rebuilds the whole warehouse inventory; the key and text
            // filters run afterwards, so the cached list is always the unfiltered one.
            if (inventory == null)
            {
                // NO CACHE
                IList<WarehouseInventory> invios = this.WarehouseDao!.GetInventory(wh);
                inventory = [];

                foreach (var invio in invios)
                {
                    var invdto = WarehouseExt.CreateDto(invio);
                    invdto.Product = WarehouseExt.PopulateProductDto(invio);

                    // Product details come from Products.ET when it holds the id; otherwise the
                    // product is loaded through the DAO and its production price is searched in
                    // memory.
                    var p = Products.ET[invdto.Product.Id];
                    if (p == null)
                    {
                        var product = this.ProductDao!.Find(invdto.Product.Id, false);
                        invdto.Product.Name = product.Name;
                        invdto.Product.Brand = product.Brand.CreateDto();
                        invdto.Product.ProductType = product.ProductType?.CreateDto();
                        // The in-memory search takes the first production price whose price type
                        // has both ValidFrom and ValidTo set and enclosing today's date.
                        var price = product.ProductPrices.FirstOrDefault(p => p.PriceType.Id == ProductPriceTypes.ProductionPrice.Id && p.PriceType.ValidFrom != null && p.PriceType.ValidFrom.Value.Date <= System.DateTime.Now.Date && p.PriceType.ValidTo != null && p.PriceType.ValidTo.Value.Date >= System.DateTime.Now.Date);
                        // Without a matching price, the currency falls back to the first code in
                        // CurrencyTypes.ET.
                        invdto.Product.Currency = price != null ? price.Currency : CurrencyTypes.ET.FirstOrDefault()!.Code!;
                    }
                    else
                    {
                        invdto.Product.Name = p.Name;
                        invdto.Product.Brand = p.Brand;
                        invdto.Product.ProductType = p.ProductType;
                        // For products found in Products.ET, the price search service is asked for
                        // the production price valid today, and the first result's currency is
                        // used.
                        var price = this.ProductSearchService!.GetProductPrice(invdto.Product.Id, ProductPriceTypes.ProductionPrice.Id, true, DateTime.Now.Date);
                        invdto.Product.Currency = price != null && price.Count > 0 ? price[0].Currency : CurrencyTypes.ET.FirstOrDefault()!.Code!;
                    }
                    inventory.Add(invdto);
                }
                // The rebuilt list is cached with an expiry one minute from now.
                this.CacheService!.Add(inventory, cachekey, DateTime.Now.AddMinutes(1));
            }

            // A key keeps only rows of its product id and, when it also names a ProductKey, only
            // rows that have that key as well.
            if (pkey != null)
            {
                inventory = [.. inventory.Where(x => x.Product.Id == pkey.ProductId)];
                if (!string.IsNullOrEmpty(pkey.ProductKey))
                {
                    inventory = [.. inventory.Where(x => x.Product.ProductKey == pkey.ProductKey)];
                }
            }

            if (ftext != null)
            {
                // The text filter is a prefix match on the product name with ToLower on both
                // sides: "asp" keeps "Aspirin" but not "Baspo".
                inventory = [.. inventory.Where(x => x.Product.Name.ToLower().StartsWith(ftext.ToLower()))];
            }

            return inventory;
        }

        /// <summary>
        /// Creates a transaction item
        /// </summary>
        /// <param name="wti">The warehouse transaction item of the database</param>
        /// <param name="stockamount">retrieve the amount from stock</param>
        /// <returns>a transaction item dto</returns>
        private TransactionItemDto CreateTransactionItem(WarehouseTransactionItem wti, bool stockamount = true)
        {
            // Maps a stored item to a DTO and attaches the product together with its brand.
            var dto = WarehouseExt.CreateDto(wti);
            var product = WarehouseExt.PopulateProductDto(wti);
            dto.Product = product;
            dto.Product.Brand = wti.Product.Brand.CreateDto();

            // With stockamount set, the source warehouse inventory is read through GetInventory
            // with the item DTO itself as the product key, so only rows of that product and key
            // count.
            if (stockamount)
            {
                var inventory = this.GetInventory(wti.WarehouseTransaction.SourceWarehouse.Id, dto, null);
                if (inventory != null && inventory.Count > 0)
                {
                    // MaxAmount takes the first matching row's stock but is raised to the item's
                    // own amount: stock 2 and an item of 5 give MaxAmount 5.
                    dto.MaxAmount = inventory[0].Amount;
                    if (dto.Amount > dto.MaxAmount)
                    {
                        dto.MaxAmount = dto.Amount!.Value;
                    }
                }
            }

            return dto;
        }

        /// <summary>
        /// Create target of type institution
        /// </summary>
        /// <param name="wtt">warehouse target entity</param>
        /// <returns></returns>
        private NamedObjectWithExtIdDto CreateTarget(WarehouseTransactionTarget wtt)

        {
            // Institution is checked first, then Person, then Warehouse, and the first one set
            // becomes the target; a target with none of them yields null.
            NamedObjectWithExtIdDto target = null!;
            if (wtt.Institution != null)
            {
                target = wtt.Institution.CreateDto();
            }
            else if (wtt.Person != null)
            {
                target = wtt.Person.CreateDto();
            }
            else if (wtt.Warehouse != null)
            {
                target = wtt.Warehouse.CreateDto();
            }

            return target;
        }

        /// <summary>
        /// Returns the current transaction number of the given user/warehouse
        /// </summary>
        /// <param name="owner">the user id</param>
        /// <returns>the number</returns>
        [TransactionAttribute]
        public int GetCurrentTransactionNumber(Guid owner)
        {
            // The counter is stored as text in an extra-data row: no row gives 0, otherwise the
            // text is parsed with int.Parse, which throws on non-numeric data.
            var data = this.ExtraDataDao!.GetCurrentTransactionNumber(owner);

            if (data == null)
            {
                return 0;
            }

            return int.Parse(data.Data);
        }

        /// <summary>
        /// Gets the warehouse of the given user or current user
        /// </summary>
        /// <param name="userid">the userid</param>
        /// <returns>the warehouse dto</returns>
        [TransactionAttribute(ReadOnly = true)]
        public WarehouseDto? GetCurrentWarehouse(Guid? userid = null)
        {
            // Defaults to the current user and returns the first Warehouses.ET entry owned by that
            // user, or null when there is none.
            userid ??= this.SecurityService!.CurrentUser.Id;

            return Warehouses.ET.FirstOrDefault(wh => wh.OwnerId == userid);
        }

        /// <summary>
        /// Changes the state of a transaction
        /// </summary>
        /// <param name="trnid">the transaction id</param>
        /// <param name="reqstatus">the requested state</param>
        /// <returns>the transaction</returns>
        [TransactionAttribute]
        public OperationResultDto<TransactionEntryDto> SwitchState(Guid trnid, TransactionStatus reqstatus)
        {
            // An unknown id throws ArgumentNullException.
            var trn = this.WarehouseTransactionDao!.Find(trnid, false);
            if (trn == null)
            {
                throw new ArgumentNullException();
            }

            // The requested status must be among GetAvailableStates for this transaction,
            // evaluated against the caller's current warehouse; otherwise an "Invalid state"
            // result is returned and nothing is saved.
            if (this.GetAvailableStates(trnid, null).Any(x => x == reqstatus))
            {
                // Only the step from WaitingForConfirmation to Finished publishes a cache change,
                // and it names the caller's current warehouse, not the transaction's source
                // warehouse.
                if (trn.Status == TransactionStatus.WaitingForConfirmation && reqstatus == TransactionStatus.Finished)
                {

                    MessageBusManager!.Bus.PublishWhenTransactionCompletes(new ObjectChangedMessage { CacheKey = "WH_" + this.GetCurrentWarehouse()!.Id });
                }

                // The status is saved without running the WHTransactionEntry rule set that
                // NextState uses.
                trn.Status = reqstatus;
                this.WarehouseTransactionDao.Save(trn);

                return new OperationResultDto<TransactionEntryDto>
                {
                    Result = OperationResultDto.OpResult.OK,
                    Id = trn.Id,
                    Data = trn.CreateDto()
                };
            }

            return new OperationResultDto<TransactionEntryDto>("Invalid state");
        }

        /// <summary>
        /// Makes a transfer
        /// </summary>
        /// <param name="trnid">the transaction id</param>
        /// <param name="srcwhid">the source warehouse id</param>
        /// <param name="dstobjectid">the destination id</param>
        /// <param name="type">the transaction type</param>
        /// <param name="items">the items</param>
        /// <param name="transferDate">the date of the transfer</param>
        /// <param name="chuser">the user of the transaction</param>
        /// <returns>the transaction entry dto</returns>
        [TransactionAttribute]
        [Obsolete("Use SubmitTransfer method instead", true)]
        public TransactionEntryDto? MakeTransfer(Guid? trnid, Guid srcwhid, Guid? dstobjectid,
            TransactionType type, IList<TransactionItemDto> items,
            DateTime? transferDate = null,
            string? desc = null,
            Guid? chuser = null)
        {
            // Marked obsolete as an error, so new calls do not compile; it maps the type to an
            // operation and forwards to ImSubmitTransfer without the validation that
            // SubmitTransfer runs first.
            var optype = this.GetOpType(type);
            if (optype == null)
            {
                throw new ArgumentNullException("Invalid optype");
            }

            return this.ImSubmitTransfer(trnid, srcwhid, dstobjectid, optype.Id, type, items, transferDate, desc, chuser);
        }

        #region Transfer

        /// <summary>
        /// Two items match when product, batch, expiry, SAP number and price agree; null and empty
        /// batch or SAP number count as equal, and expiry dates are compared after ToUtcKind.
        /// Amount and flag are not compared, so a changed amount still matches the stored row.
        /// </summary>
        private static bool IsSameItem(WarehouseTransactionItem dbItem, TransactionItemDto newItem)
        {
            if (dbItem.Product.Id == newItem.ProductId
                    && (string.IsNullOrEmpty(newItem.Batch) && string.IsNullOrEmpty(dbItem.Batch) || dbItem.Batch == newItem.Batch)
                    && (dbItem.ExpirationDate.HasValue == newItem.ExpirationDate.HasValue)
                    && (!newItem.ExpirationDate.HasValue || dbItem.ExpirationDate.Value.ToUtcKind() == newItem.ExpirationDate.Value.ToUtcKind())
                    && (string.IsNullOrEmpty(newItem.SapNumber) && string.IsNullOrEmpty(dbItem.SapNumber) || dbItem.SapNumber == newItem.SapNumber)
                    && dbItem.Price == newItem.Price
            )
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Makes a transfer
        /// </summary>
        /// <param name="trnid">the transaction id</param>
        /// <param name="srcwhid">the source warehouse id</param>
        /// <param name="dstobjectid">the destination id</param>
        /// <param name="optype">the operation type</param>
        /// <param name="type">the transaction type</param>
        /// <param name="items">the items</param>
        /// <param name="transferDate">the date of the transfer</param>
        /// <param name="chuser">the user of the transaction</param>
        /// <returns>the transaction entry dto</returns>
        private TransactionEntryDto? ImSubmitTransfer(Guid? trnid, Guid srcwhid, Guid? dstobjectid, Guid optype,
            TransactionType type, IList<TransactionItemDto> items,
            DateTime? transferDate = null,
            string? desc = null,
            Guid? chuser = null,
            TransactionStatus? state = null)
        {
            WarehouseTransaction whtrn;

            // A non-empty id edits the stored transaction in place, while a null or empty id falls
            // through to creating a new one below.
            if (trnid != null && trnid != Guid.Empty)
            {
                //  Modify transaction
                whtrn = this.GetTransferTransaction(trnid);

                // The description is overwritten before the item list is checked.
                whtrn.Description = desc;

                var trn = whtrn.CreateDto();
                trn.Operation = whtrn.Operation.CreateDto();

                // A null item list deletes the whole transaction and returns null.
                if (items == null)
                {
                    this.WarehouseTransactionDao!.Delete(whtrn);
                    return null;
                }

                trn.Items = [];
                // First pass: a submitted item with no match becomes a new stored item, and a
                // matched item is revived if it was deleted and gets the submitted amount when
                // that differs.
                foreach (var ti in items)
                {

                    // Because IsSameItem ignores amount and flag, a deleted row with the same
                    // product, batch, expiry, SAP number and price is reused instead of a
                    // duplicate being created.
                    var newItem = whtrn.Items.FirstOrDefault(x => IsSameItem(x, ti));

                    // the same item is not present 
                    if (newItem == null)
                    {
                        // The new item is saved at once and must bind to an active product batch
                        // with the same expiry, batch and SAP number, else NoNullAllowedException
                        // is thrown.
                        var it = this.CreateTransactionItem(whtrn, ti);
                        whtrn.Items.Add(it);
                        trn.Items.Add(it.CreateDto());
                    }
                    else
                    {
                        if (newItem.Flag == ObjectState.Deleted)
                        {
                            newItem.Flag = ObjectState.Active;
                            this.WarehouseTransactionItemDao!.Save(newItem);
                        }

                        // Product amounts are different
                        if (newItem.Amount != ti.Amount)
                        {
                            // The submitted amount replaces the stored amount before the item is
                            // saved.
                            whtrn.Items.FirstOrDefault(x => x.Id == newItem.Id)!.Amount = ti.Amount;
                            this.WarehouseTransactionItemDao!.Save(newItem);
                        }
                    }
                }

                // Second pass over the stored items: one matching a submitted item with a non-zero
                // amount is kept and added to the returned DTO, and any other active item is
                // deleted. Stored A and B with submitted A of 3 and new C of 2 leave A at 3, C
                // created and B deleted.
                foreach (var wti in whtrn.Items)
                {
                    var newItem = items.FirstOrDefault(x => IsSameItem(wti, x));

                    if (newItem is not null && newItem.Amount != decimal.Zero)
                    {
                        wti.Amount = newItem.Amount;
                        var it = this.CreateTransactionItem(wti);
                        trn.Items.Add(it);
                    }
                    else if (wti.Flag == ObjectState.Active)
                    {
                        this.WarehouseTransactionItemDao!.Delete(wti);
                    }
                }

                // Saving the transaction after the item changes persists the new description and
                // the item collection.
                this.WarehouseTransactionDao!.Save(whtrn);

                // The edit publishes the cache key of the source warehouse id the caller passed.
                this.MessageBusManager!.Bus.PublishWhenTransactionCompletes(new ObjectChangedMessage { CacheKey = "WH_" + srcwhid });

                return trn;
            }

            // For a new transaction, the operation DTO is chosen by GetOpType from the transaction
            // type.
            var optypeDto = this.GetOpType(type, optype);
            // The user defaults to the caller and the transfer date to today's local date.
            chuser ??= this.SecurityService!.CurrentUser.Id;
            transferDate ??= DateTime.Today;

            // Outgoing types need stock: each item is looked up in the caller's current warehouse,
            // a failed lookup throws with the product key, and the stocked product's SAP number is
            // copied onto the item so the batch match in CreateTransactionItem uses it.
            if (type != TransactionType.StockIn)
            {
                foreach (var item in items)
                {
                    var wprodkey = new WarehouseProductKeyDto(item.ProductId, item.ProductKey!);
                    var op = this.GetWarehouseProductDetail(wprodkey, null);


                    if (op.IsFailed())
                    {
                        throw new ArgumentException(item.ProductKey);
                    }

                    item.SapNumber = op.Data.Product.SapNumber;
                }
            }
            // The stored target type is recomputed by GetTrnType from the operation and the
            // requested type, and a given state overrides the calendar and role rules inside
            // CreateTransferTransaction.
            whtrn = this.CreateTransferTransaction(srcwhid, dstobjectid!.Value, optypeDto, items, (DateTime)transferDate, desc, (Guid)chuser, this.GetTrnType(optypeDto, type), state);
            var trndto = whtrn.CreateDto();

            trndto.Operation = whtrn.Operation.CreateDto();
            trndto.Items = [];

            // The returned DTO lists every created item with its current stock as MaxAmount.
            foreach (var wti in whtrn.Items)
            {
                var it = this.CreateTransactionItem(wti);
                trndto.Items.Add(it);
            }

            this.MessageBusManager!.Bus.PublishWhenTransactionCompletes(new ObjectChangedMessage { CacheKey = "WH_" + srcwhid });

            return trndto;
        }

        /// <summary>
        /// calculates the transaction type
        /// 
        /// Issue OperationType and Type
        /// the issue operation type determine the transaction type if the type is not given
        /// else the type determines the transaction type
        /// </summary>
        /// <param name="optype">the operation type</param>
        /// <param name="type">the transaction type</param>
        /// <returns>calculated transaction type</returns>
        private TransactionType GetTrnType(OperationTypeDto optype, TransactionType? type = null)
        {
            // Defaults to ToWarehouse. For StockOut, a null or ToPerson type gives ToPerson, while
            // ToInstitution and ToActivity are kept; other operations keep the type only when it
            // fits them (Transfer with ToWarehouse, Inventory, StockIn), so StockOut with a
            // StockIn type falls back to ToWarehouse.
            var res = TransactionType.ToWarehouse;
            if (OperationTypes.StockOut.Equals(optype))
            {
                if (type is null or TransactionType.ToPerson)
                {
                    res = TransactionType.ToPerson;
                }
                else if (OperationTypes.StockOut.Equals(optype) && type == TransactionType.ToInstitution)
                {
                    res = TransactionType.ToInstitution;
                }
                else if (OperationTypes.StockOut.Equals(optype) && type == TransactionType.ToActivity)
                {
                    res = TransactionType.ToActivity;
                }
            }
            else if (OperationTypes.Transfer.Equals(optype) && type == TransactionType.ToWarehouse)
            {
                res = TransactionType.ToWarehouse;
            }
            else if (OperationTypes.Inventory.Equals(optype) && type == TransactionType.Inventory)
            {
                res = TransactionType.Inventory;
            }
            else if (OperationTypes.StockIn.Equals(optype) && type == TransactionType.StockIn)
            {
                res = TransactionType.StockIn;
            }

            return res;
        }


        /// <summary>
        /// Gets the transaction type by the target
        /// 
        /// Operation Type and MainTarget gives the Transaction Type
        /// </summary>
        /// <param name="optype">operation type</param>
        /// <param name="targets">targets</param>
        /// <returns></returns>
        private TransactionType GetTrnTypeByTarget(OperationTypeDto optype, IList<NamedObjectWithExtIdDto> targets)
        {
            // Only the first target counts; with no targets it stays null and the result is the
            // ToPerson default.
            NamedObjectWithExtIdDto? target = null;
            if (targets is { Count: > 0 })
            {
                target = targets[0];
            }

            // ToPerson is also the result for any pair not listed, such as a StockOut to a
            // warehouse target or a Transfer to a person; ToActivity is never produced here.
            var res = TransactionType.ToPerson;
            if (OperationTypes.StockOut.Equals(optype) && target is PersonSimpleDto)
            {
                //default
                res = TransactionType.ToPerson;
            }
            else if (OperationTypes.StockOut.Equals(optype) && target is InstitutionDto)
            {
                res = TransactionType.ToInstitution;
            }
            else if (OperationTypes.StockIn.Equals(optype) && target is WarehouseDto)
            {
                res = TransactionType.StockIn;
            }
            else if (OperationTypes.Transfer.Equals(optype) && target is WarehouseDto)
            {
                res = TransactionType.ToWarehouse;
            }
            else if (OperationTypes.Inventory.Equals(optype) && target is WarehouseDto)
            {
                res = TransactionType.Inventory;
            }
            return res;
        }

        /// <summary>
        /// returns the operation type dto
        /// </summary>
        /// <param name="type">the transaction type</param>
        /// <param name="optype">the operation type</param>
        /// <returns></returns>
        private OperationTypeDto GetOpType(TransactionType type, Guid? optype = null)
        {
            // ToInstitution, ToPerson and ToActivity map to StockOut, Inventory and StockIn map to
            // their own operations, and everything else, including ToWarehouse, maps to Transfer.
            OperationTypeDto res;

            if (type == TransactionType.ToInstitution)
            {
                res = OperationTypes.StockOut;
            }
            else if (type == TransactionType.ToPerson)
            {
                res = OperationTypes.StockOut;
            }
            else if (type == TransactionType.ToActivity)
            {
                res = OperationTypes.StockOut;
            }
            else if (type == TransactionType.Inventory)
            {
                res = OperationTypes.Inventory;
            }
            else if (type == TransactionType.StockIn)
            {
                res = OperationTypes.StockIn;
            }
            else
            {
                res = OperationTypes.Transfer;
            }

            return res;
        }

        /// <summary>
        /// Makes a transfer
        /// </summary>
        /// <param name="trnid">the transaction id</param>
        /// <param name="srcwhid">the source warehouse id</param>
        /// <param name="dstobjectid">the destination id</param>
        /// <param name="optype">the operation type</param>
        /// <param name="type">the transaction type</param>
        /// <param name="items">the items</param>
        /// <param name="transferDate">the date of the transfer</param>
        /// <returns>the transaction entry dto</returns>
        public OperationResultDto<TransactionEntryDto> SubmitTransfer(Guid? trnid, Guid srcwhid, Guid? dstobjectid, Guid? optype,
           TransactionType type, IList<TransactionItemDto> items,
           DateTime? transferDate = null,
           string? desc = null,
           Guid? chuser = null,
           TransactionStatus? state = null)
        {
            // A missing operation id defaults to the StockOut entry of StockOutOperationTypes
            // before validation runs.
            optype ??= StockOutOperationTypes.StockOut.Id;
            // Validation runs first, and only a Fail result stops the submission, which is
            // returned as is with nothing written.
            var res = this.ValidateTransfer(trnid, srcwhid, dstobjectid, optype, type, items, transferDate, desc, chuser);

            if (res.Result == OperationResultDto.OpResult.Fail)
            {
                return res;
            }

            // The written transaction DTO is returned as the data, together with its id.
            var trn = this.ImSubmitTransfer(trnid, srcwhid, dstobjectid, optype.Value, type, items, transferDate, desc, chuser, state);

            return new OperationResultDto<TransactionEntryDto>
            {
                Id = trn!.Id,
                Data = trn,
                Result = OperationResultDto.OpResult.OK
            };
        }
        #endregion

        /// <summary>
        /// Delete the Transfer
        /// </summary>
        /// <param name="dto">the transaction dto</param>
        /// <returns>the operation result</returns>
        public OperationResultDto DeleteTransfer(TransactionEntryDto dto)
        {
            // The DeleteWHTransactionEntry rule set decides whether deletion is allowed, and a
            // non-OK result returns its resolved messages with nothing deleted.
            var valres = this.ValidationService!.Validate(dto, "DeleteWHTransactionEntry", null);

            if (valres.Result != ValidationResult.OK)
            {
                return new OperationResultDto
                {
                    Result = OperationResultDto.OpResult.Fail,
                    ErrorMessages = valres.GetResolvedMessages()
                };
            }

            // The items listed in the DTO are deleted by id before the transaction row itself.
            foreach (var item in dto.Items!)
            {
                this.WarehouseTransactionItemDao!.Delete(item.Id);
            }

            this.WarehouseTransactionDao!.Delete(dto.Id);

            // The cache change names the DTO's SrcWarehousId.
            this.MessageBusManager!.Bus.PublishWhenTransactionCompletes(new ObjectChangedMessage { CacheKey = "WH_" + dto.SrcWarehousId });

            return new OperationResultDto
            {
                Result = OperationResultDto.OpResult.OK,
                Id = dto.Id
            };
        }

        /// <summary>
        /// Validates and modify the transaction entry
        /// </summary>
        /// <param name="trnid">the trnid</param>
        /// <param name="srcwhid">the source warehouseid</param>
        /// <param name="dstobjectid">the destination object id</param>
        /// <param name="optype">the operation type id</param>
        /// <param name="type">the transaction type</param>
        /// <param name="items">the transaction items</param>
        /// <param name="transferDate">the date of the transfer</param>
        /// <param name="desc">the description</param>
        /// <param name="chuser">the User responsible for the transaction</param>
        /// <param name="state">the state of the transaction (internal param)</param>
        /// <returns>the transaction entry with validation results</returns>
        public OperationResultDto<TransactionEntryDto> ValidateTransfer(Guid? trnid, Guid? srcwhid, Guid? dstobjectid, Guid? optype,
           TransactionType? type, IList<TransactionItemDto> items,
           DateTime? transferDate = null,
           string? desc = null,
           Guid? chuser = null,
           TransactionStatus? state = null)
        {
            // A missing type is inferred from the destination: a person id gives ToPerson and an
            // institution id gives ToInstitution; otherwise only a warning is logged, and type
            // stays null until GetValueOrDefault turns it into the enum default.
            if (type is null)
            {
                if (this.PersonDao!.Find(dstobjectid!.Value, false) != null)
                {
                    type = TransactionType.ToPerson;
                }
                else if (this.InstitutionDao!.Find(dstobjectid!.Value, false) != null)
                {
                    type = TransactionType.ToInstitution;
                }
                else
                {
                    Log.Warning("type is not setted, could cause unexpected behavior");
                }
            }

            var trndto = new TransactionEntryDto();

            // For a stored transaction, the DTO is rebuilt from storage without stock amounts, so
            // srcwhid and the passed type do not shape its warehouse, operation or targets.
            if (trnid != null && trnid != Guid.Empty)
            {
                //  Modify transaction                    
                var whtrn = this.WarehouseTransactionDao!.Find((Guid)trnid, false);

                if (whtrn == null)
                {
                    throw new ArgumentNullException();
                }


                trndto = this.PopulateTransactionEntry(whtrn, false);
                trndto.Warehouse = whtrn.SourceWarehouse.CreateDto();
            }
            else
            {
                // A new entry without srcwhid uses the caller's warehouse, and if the caller has
                // none, the assert below throws.
                if (srcwhid == null)
                {
                    // Get current warehouse
                    var wh = this.GetCurrentWarehouse();
                    if (wh != null)
                    {
                        srcwhid = wh.Id;
                        trndto.Warehouse = wh;
                    }
                }
                else if (trndto.Warehouse == null)
                {
                    // A given source warehouse is loaded through the DAO to fill the Warehouse DTO
                    // that EvalRights reads later.
                    var wh = this.WarehouseDao!.Find(srcwhid!.Value, false);
                    trndto.Warehouse = wh.CreateDto();
                }

                AssertUtils.ArgumentNotNull(srcwhid, "source warehouse");
                AssertUtils.ArgumentNotNull(dstobjectid, "destination object");

                trndto.SrcWarehousId = srcwhid!.Value;
                // The operation is chosen from the type alone.
                trndto.Operation = this.GetOpType(type.GetValueOrDefault(), optype);

                // The single target is looked up by type: institution detail for ToInstitution,
                // person contact detail for ToPerson, and a warehouse for every other type
                // including StockIn, Inventory and a null type; the first result of each search is
                // used.
                if (type is TransactionType.ToInstitution)
                {
                    var institutions = this.InstitutionSearch!.GetInstitutionDetail(dstobjectid!.Value, null, false, false, false);
                    trndto.Targets.Add(institutions[0].Institution);
                }
                else if (type is TransactionType.ToPerson)
                {
                    var persons = this.PersonSearch!.GetContactDetail(dstobjectid!.Value, null, false, false, true, false, true, false, false);
                    trndto.Targets.Add(persons[0].Person);
                }
                else
                {
                    var target = WarehouseExt.CreateDto(this.WarehouseDao!.Find(dstobjectid!.Value, false));
                    trndto.Targets.Add(target);
                }
            }

            // The submitted list itself becomes the DTO's items, so the product written in the
            // loop below also lands on the caller's item objects.
            trndto.Items = items;
            trndto.CreateDate = DateTime.Now.ToUtcDate();
            // A missing transfer date defaults to now passed through ToUtcDate, and the status
            // defaults to New unless a state is given.
            trndto.TransferDate = transferDate ?? DateTime.Now.ToUtcDate();
            trndto.Status = state ?? TransactionStatus.New;

            trndto.Description = desc;

            // Every non-StockIn item must resolve against the caller's current warehouse with no
            // target validation, and a failed result throws ArgumentException with the product key
            // instead of returning a validation result.
            foreach (var item in items)
            {
                if (type != TransactionType.StockIn)
                {
                    InventoryItemDto? p = null;
                    var op = this.GetWarehouseProductDetail(item, null, true, null);
                    if (op.IsFailed())
                    {
                        throw new ArgumentException(item.ProductKey);
                    }

                    p = op.Data;
                    item.Product = p.Product;
                }
            }

            // Type and TargetId are set last so the WHTransactionEntry rules see them; for a
            // stored transaction they still take the passed type and destination.
            trndto.Type = type.GetValueOrDefault();
            trndto.TargetId = (Guid)dstobjectid!;

            // A non-OK validation returns Fail together with the built DTO, so the client gets the
            // data alongside the resolved messages.
            var vdto = this.ValidationService!.Validate(trndto, "WHTransactionEntry", null);

            if (vdto.Result != ValidationResult.OK)
            {
                return new OperationResultDto<TransactionEntryDto>
                {
                    Result = OperationResultDto.OpResult.Fail,
                    Data = trndto,
                    ErrorMessages = vdto.GetResolvedMessages()
                };
            }
            // Rights are evaluated only for valid entries, against the source warehouse and its
            // owner.
            this.EvalRights(trndto, trndto.SrcWarehousId, trndto.Warehouse.OwnerId);

            return new OperationResultDto<TransactionEntryDto>
            {
                Result = OperationResultDto.OpResult.OK,
                Data = trndto,
                Id = trndto.Id,
            };
        }

        /// <summary>
        /// Gets the inventory item by product key
        /// </summary>
        /// <param name="key">the warehouse/product key</param>
        /// <param name="warehouseid">the warehouse</param>
        /// <param name="usecache">use cache</param>
        /// <param name="targetid">the target id - when this property is null, no products are validated</param>
        /// <param name="date">the transfer date</param>
        /// <returns></returns>
        [TransactionAttribute(ReadOnly = true)]
        public OperationResultDto<InventoryItemDto> GetWarehouseProductDetail(IWarehouseProductKey key, Guid? warehouseid = null, bool? usecache = true, Guid? targetid = null, DateTime? date = null)
        {
            // A null usecache means true, and a null key throws.
            usecache ??= true;
            AssertUtils.ArgumentNotNull(key, "key");

            // When the key is a transaction item, its amount is added back to the stock before
            // validation: stock 3 and an item of 2 are validated as 5.
            var titem = key as TransactionItemDto;
            Guid wh = Guid.Empty;

            if (warehouseid != null)
            {
                wh = (Guid)warehouseid;
            }
            else
            {
                // Without a warehouse id the caller's own is used; if there is none, a warning is
                // logged and null is returned instead of a result object.
                var warehouse = this.GetCurrentWarehouse();

                if (warehouse == null)
                {
                    Log.Warning("No warehouse!");
                    return null!;
                }

                wh = warehouse.Id;
            }

            // The first inventory row for the key is deep-cloned, so adding the item amount below
            // does not change the row held in the inventory list.
            var invres = this.GetInventory(wh, key, null, usecache);
            InventoryItemDto? ii = null;

            if (invres.Count != 0)
            {
                ii = invres[0].DeepClone();
            }

            if (ii != null)
            {
                // With a target, the clone goes through ValidateItem and its OK, Warning or Fail
                // result is returned; without one, MaxAmount is set to the stock and an OK result
                // carries it.
                if (targetid != null)
                {
                    if (titem != null)
                    {
                        ii.Amount += titem.Amount.GetValueOrDefault();
                    }

                    return this.ValidateItem((Guid)targetid, ii, date, 0.0m, titem);
                }

                ii.MaxAmount = ii.Amount;
                return OperationResultDto.CreateOK<InventoryItemDto>().SetData(ii);
            }
            // No stock row for the key gives an OK result without data.
            return OperationResultDto.CreateOK<InventoryItemDto>();

        }

        /// <summary>
        /// Validates the transfer of the product
        /// </summary>
        /// <param name="idto">the item dto</param>
        /// <param name="targetid">the target id</param>
        /// <param name="transferDate">the date of transfer</param>
        /// <param name="amount">the amount of the transfer</param>
        /// <param name="itemdto"></param>
        /// <returns></returns>
        public OperationResultDto<InventoryItemDto> ValidateItem(Guid targetid, InventoryItemDto idto,
            DateTime? transferDate = null,
            decimal amount = 0.0M,
            TransactionItemDto? itemdto = null)
        {
            // Builds the object checked by the TransactionItem rule set; its type becomes ToPerson
            // or ToInstitution depending on which DAO finds the target, and it stays at its
            // default otherwise.
            var titem = new TransactionItemWithTargetDto();

            if (this.PersonDao!.Find(targetid, false) != null)
            {
                titem.Type = TransactionType.ToPerson;
            }
            else if (this.InstitutionDao!.Find(targetid, false) != null)
            {
                titem.Type = TransactionType.ToInstitution;
            }

            // A new inventory DTO copies only id, amount and product from idto, and this object is
            // what the result returns as data.
            titem.Item = new InventoryItemDto { Id = idto.Id, Amount = idto.Amount, Product = idto.Product };
            titem.TargetId = targetid;
            // The transfer date defaults to today passed through ToUtcDate.
            titem.TransferDate = transferDate ?? DateTime.Today.Date.ToUtcDate();
            // WarningOnly is always passed as true, and TrnItem is added only when a transaction
            // item is given.
            var param = new Dictionary<string, object>
            {
                { "WarningOnly", true }
            };

            if (itemdto != null)
            {
                param.Add("TrnItem", itemdto);
            }

            var valres = this.ValidationService!.Validate(titem, "TransactionItem", param);

            // OK returns the item; otherwise the resolved messages are attached, and a validator
            // Fail maps to Fail while any other non-OK result maps to Warning.
            if (valres.Result == ValidationResult.OK)
            {
                return new OperationResultDto<InventoryItemDto>(titem.Item);
            }

            return new OperationResultDto<InventoryItemDto>(titem.Item)
            {
                ErrorMessages = valres.GetResolvedMessages(),
                Result = valres.Result == ValidationResult.Fail ? OperationResultDto.OpResult.Fail : OperationResultDto.OpResult.Warning
            };
        }

        /// <summary>
        /// Get Next Status by current transaction if it is not valid it will return null
        /// </summary>
        /// <param name="trnid">the transaction id</param>
        /// <param name="accept">accept the transfer or reject it</param>
        /// <returns>transaction entry</returns>
        [TransactionAttribute]
        public OperationResultDto<TransactionEntryDto> NextState(Guid trnid, bool accept = true)
        {
            // Moves a transaction one step: the status from GetNextStatus is put on both the DTO
            // and the entity, checked with NEXT_STATE, and saved only if that check passes.
            var trn = this.WarehouseTransactionDao!.Find(trnid, false);

            if (trn == null)
            {
                throw new TransactionNotFoundException();
            }

            var trndto = this.PopulateTransactionEntry(trn, false);
            var newStatus = GetNextStatus(trndto, accept);

            trndto.Status = newStatus;
            // The entity's status is set here, but Save runs only after the validation below
            // succeeds.
            trn.Status = newStatus;
            // ValidateTransition returns null on success and a failed result carrying the first
            // resolved message otherwise.
            var res = this.ValidateTransition(trndto);

            if (res != null)
            {
                return res;
            }

            this.WarehouseTransactionDao.Save(trn);

            return new OperationResultDto<TransactionEntryDto>
            {
                Result = OperationResultDto.OpResult.OK,
                Data = trndto
            };
        }

        /// <summary>
        /// Validates the move to the next status without storing it
        /// </summary>
        /// <param name="trnid">the transaction id</param>
        /// <param name="accept">accept the transfer or reject it</param>
        /// <returns>transaction entry with the next status</returns>
        [TransactionAttribute(ReadOnly = true)]
        public OperationResultDto<TransactionEntryDto> ValidateNextState(Guid trnid, bool accept = true)
        {
            // Runs the same steps as NextState, but only the DTO gets the new status and nothing
            // is saved.
            var trn = this.WarehouseTransactionDao!.Find(trnid, false);

            if (trn == null)
            {
                throw new TransactionNotFoundException();
            }

            var trndto = this.PopulateTransactionEntry(trn, false);
            trndto.Status = GetNextStatus(trndto, accept);

            var res = this.ValidateTransition(trndto);

            if (res != null)
            {
                return res;
            }

            return new OperationResultDto<TransactionEntryDto>
            {
                Result = OperationResultDto.OpResult.OK,
                Data = trndto
            };
        }

        /// <summary>
        /// Gets the next status untested!
        /// </summary>
        /// <param name="trndto">the transaction</param>
        /// <param name="accept">accept it</param>
        /// <returns>the next status</returns>
        private static TransactionStatus GetNextStatus(TransactionEntryDto trndto, bool accept)
        {
            // New with an immediate-processing operation goes to Finished; WaitingForConfirmation
            // goes to Finished when accepted and to Rejected when not; Finished stays Finished;
            // anything else, such as New without immediate processing or Rejected, goes to
            // WaitingForConfirmation.
            var newStatus = TransactionStatus.WaitingForConfirmation;

            if (trndto.Status == TransactionStatus.New && trndto.Operation.ImmediateProcessing)
            {
                newStatus = TransactionStatus.Finished;
            }
            else if ((trndto.Status == TransactionStatus.WaitingForConfirmation) && accept)
            {
                newStatus = TransactionStatus.Finished;
            }
            else if (trndto.Status == TransactionStatus.Finished)
            {
                newStatus = TransactionStatus.Finished;
            }
            else if ((trndto.Status == TransactionStatus.WaitingForConfirmation) && !accept)
            {
                newStatus = TransactionStatus.Rejected;
            }

            return newStatus;
        }

        /// <summary>
        /// Validates the transition and returns the operation result
        /// </summary>
        /// <param name="trndto">the transaction</param>
        /// <returns>the operation result</returns>
        private OperationResultDto<TransactionEntryDto>? ValidateTransition(TransactionEntryDto trndto)
        {
            // The WHTransactionEntry rule set runs with NEXT_STATE set to true.
            var valres = this.ValidationService!.Validate(trndto, "WHTransactionEntry", new Dictionary<string, object>() { { "NEXT_STATE", true } });

            if (valres.Result == ValidationResult.OK)
            {
                return null;
            }

            // Errors are resolved under the "error" key with the Spring context, keeping only
            // string messages; the first one becomes the result message, and "error" is used when
            // none resolve.
            var messages = valres.Errors.GetResolvedErrors("error", ContextRegistry.GetContext()).OfType<string>().ToList();
            var error = "error";

            if (messages != null && messages.Count > 0)
            {
                error = messages[0].ToString();
            }

            return new OperationResultDto<TransactionEntryDto>(error);
        }

        /// <summary>
        /// Gets the next available states
        /// </summary>
        /// <param name="trnid">the transaction id</param>
        /// <param name="wh">the warehouse</param>
        /// <returns></returns>
        [TransactionAttribute(ReadOnly = true)]
        public IList<TransactionStatus> GetAvailableStates(Guid trnid, Guid? wh)
        {
            // Without wh, the caller's warehouse is used and the caller is passed as owner, so the
            // owner tests in EvalRights pass; with wh, that warehouse's user is passed as owner
            // instead.
            var currentUserId = this.SecurityService!.CurrentUser.Id;

            if (wh == null)
            {
                // A caller without a warehouse throws ArgumentNullException.
                wh = (this.GetCurrentWarehouse() ?? throw new ArgumentNullException("wh")).Id;
            }
            else
            {
                Warehouse.Dao.Contract.Domain.Warehouse warehouse = this.WarehouseDao!.Find(wh.Value, false);
                if (warehouse == null)
                {
                    throw new ArgumentNullException();
                }

                currentUserId = warehouse.User.Id;
            }

            var trn = this.WarehouseTransactionDao!.Find(trnid, false);

            if (trn == null)
            {
                throw new TransactionNotFoundException();
            }

            var trndto = this.PopulateTransactionEntry(trn, false);
            trndto.Warehouse = trn.SourceWarehouse.CreateDto();
            this.EvalRights(trndto, (Guid)wh, currentUserId);

            // New yields New, with Finished listed first when the operation processes immediately;
            // WaitingForConfirmation yields Finished and Rejected for an accepting user and only
            // Rejected otherwise; Finished and Rejected yield no states.
            List<TransactionStatus> res = [];

            if (trndto.Status == TransactionStatus.New && trndto.Operation.ImmediateProcessing)
            {
                res.Add(TransactionStatus.Finished);
            }

            if (trndto.Status == TransactionStatus.New)
            {
                res.Add(TransactionStatus.New);
            }

            if (trndto.Status == TransactionStatus.WaitingForConfirmation && trndto.Accepting)
            {
                res.Add(TransactionStatus.Finished);
                res.Add(TransactionStatus.Rejected);
            }

            if (trndto.Status == TransactionStatus.WaitingForConfirmation && !trndto.Accepting)
            {
                res.Add(TransactionStatus.Rejected);
            }

            return res;
        }

        /// <summary>
        /// Gets the attachment of the transaction
        /// </summary>
        /// <param name="trnid">the transaction id</param>
        /// <returns>the attachment</returns>
        [Obsolete("Replaced by GetAttachmentById, which is needed for supporting more than one attachment.")]
        public FileDto GetAttachment(Guid trnid)
        {
            // Without the ViewAttachments right, null is returned; otherwise the id is tried first
            // as an attachment id, then as a transaction id whose first stored attachment is
            // loaded.
            FileDto file = null!;
            if (this.SecurityService!.IsAuthorized("MobileWeb.Warehouse.ViewAttachments", this.SecurityService.CurrentUser.Id))
            {
                var file2 = this.GetAttachmentById(trnid);
                if (file2 != null)
                {
                    return file2;
                }

                // Backward compatibility thorugh migration. Will be removed when migration done
                var att = this.WarehouseTransactionAttachmentDao!.Search(trnid);
                // A transaction with no attachment rows gives null.
                if (att.Count < 1)
                {
                    return null!;
                }

                var firstAtt = att.FirstOrDefault();
                if (firstAtt != null)
                {
                    // The file is fetched by its binary data id, with the stored name and without
                    // a thumbnail.
                    file = FileManagerService!.Get(firstAtt.BinaryDataId!, new FileInfoDto { Filename = firstAtt.Name, Thumbnail = false, RelatedId = firstAtt.Id });
                }
            }
            return file;
        }


        /// <summary>
        /// Gets a specific attachment for the transaction by id.
        /// </summary>
        /// <param name="attachmentId">the attachment id</param>
        /// <returns>the attachment</returns>
        public FileDto GetAttachmentById(Guid attachmentId)
        {
            // Returns null both when the caller lacks the ViewAttachments right and when no
            // attachment has the id.
            if (!this.SecurityService!.IsAuthorized("MobileWeb.Warehouse.ViewAttachments", this.SecurityService.CurrentUser.Id))
            {
                return null!;
            }
            
            var att = this.WarehouseTransactionAttachmentDao!.FindById(attachmentId);
            if (att != null)
            {
                return FileManagerService!.Get(att.BinaryDataId!, new FileInfoDto { Filename = att.Name, Thumbnail = false, RelatedId = att.Id });         
            }

            return null!;
        }

        /// <summary>
        /// Exports the document
        /// </summary>
        /// <param name="trnid">the transaction id</param>
        /// <param name="data">signed data</param>
        /// <returns></returns>
        public AttachmentDto ExportDocument(Guid trnid, byte[] data)
        {
            // The transaction is loaded before the setting check; when signing is disabled, null
            // is returned and nothing is rendered or stored.
            var trn = this.GetTransaction(trnid);
            if (!this.SettingsProvider!.Settings.CanSign)
            {
                return null!;
            }

            AssertUtils.ArgumentNotNull(trn, "");

            // The caller's signed data goes into the processing info as SeedImage, and the
            // rendered output is a PDF.
            DalnetixProcessingInfo pi = new DalnetixProcessingInfo
            {
                IsPdf = true,
                CreateUserLogin = this.SecurityService!.CurrentUser.Name,
                IncludeSeed = false,
                SeedImage = data,
                UseDocX = false
            };

            WHExportContext ctx = WHExportContext.Create(trn);

            // The template path comes from the Attachments setting: first the operation key plus
            // "_person" or "_institution" depending on the first target's DTO type, then the bare
            // key. For key K and a person target, "K_person" is tried, then "K", and the path
            // stays empty if neither exists.
            string? templatePath = "";
            var targetType = trn!.Targets.FirstOrDefault();

            if (targetType is PersonSimpleDto && this.SettingsProvider.Settings.Attachments.ContainsKey(trn.Operation.Key + "_person"))
            {
                templatePath = this.SettingsProvider.Settings.Attachments[trn.Operation.Key + "_person"];
            }
            else if (targetType is InstitutionSimpleDto && this.SettingsProvider.Settings.Attachments.ContainsKey(trn.Operation.Key + "_institution"))
            {
                templatePath = this.SettingsProvider.Settings.Attachments[trn.Operation.Key + "_institution"];
            }

            if (string.IsNullOrEmpty(templatePath) &&
                this.SettingsProvider.Settings.Attachments.ContainsKey(trn.Operation.Key))
            {
                templatePath = this.SettingsProvider.Settings.Attachments[trn.Operation.Key];
            }

            IDocument res = this.DalnetixTemplateProcessor!.RenderDocument(templatePath!, ctx, pi);

            var fileInfoDto = new FileInfoDto
            {
                Filename = $"export_{trnid}.pdf",
                RelatedId = trnid,
                Mimetype = "application/octet-stream",
            };

            // The rendered bytes are stored through the file manager as export_<id>.pdf, related
            // to the transaction id.
            FileManagerService!.Store(null, fileInfoDto.Filename, (byte[])res.Data, fileInfoDto);

            // Create status change
            if(this.SwitchState(trnid, TransactionStatus.Finished).Result != OperationResultDto.OpResult.OK)
            {
                // A refused status change is only logged; the stored document and the returned
                // attachment are kept.
                Log.Warning($"Cannot change status of transfer with id: {trnid} to finished after signature.");
            }

            return new AttachmentDto { Name = $"export_{trnid}.pdf", Data = (byte[])res.Data };
        }

        /// <summary>
        /// Generate dummy sales data
        /// </summary>
        /// <param name="transactionIds"></param>
        /// <param name="distributorId"></param>
        public void GenerateDummySalesData(List<Guid> transactionIds, Guid distributorId) =>
            this.WarehouseTransactionDao!.GenerateDummySalesData(transactionIds, distributorId);

        #region Security Evaluation
                
        /// <summary>
        /// Evaluates the security restrictions of the transaction
        /// </summary>
        /// <param name="dto">the transaction entry</param>
        /// <param name="wh">the warehouse id</param>
        /// <param name="whowner">the owner of the warehouse</param>
        private void EvalRights(TransactionEntryDto dto, Guid wh, Guid whowner)
        {
            // Accepting needs WaitingForConfirmation and a target equal to wh. For Transfers, the
            // owner must also be the caller, or the confirm-role setting must be off, or the
            // caller must hold the confirm role; for other operations, the owner or the
            // AllowTransactionOnInstitutionStatusChange setting is enough.
            var currentuid = this.SecurityService!.CurrentUser.Id;

            var accept = dto.Status == TransactionStatus.WaitingForConfirmation && dto.Targets != null && dto.Targets.Any(x => x.Id == wh);
            if (OperationTypes.Transfer.Equals(dto.Operation))
            {
                accept &= whowner == currentuid || (!this.SettingsProvider!.Settings.TransferUseConfirmRole || this.SecurityService.IsUserInRole("MobileWeb.Warehouse.Confirm"));
            }
            else
            {
                accept &= whowner == currentuid || this.SettingsProvider!.Settings.AllowTransactionOnInstitutionStatusChange;
            }

            // An entry is editable only when it is New, comes from wh, and the caller owns its
            // warehouse DTO; Inventory drops the owner test and can never be accepted.
            dto.IsReadOnly = !(dto.Status == TransactionStatus.New && dto.SrcWarehousId.Equals(wh) && this.SecurityService.CurrentUser.Id == dto.Warehouse!.OwnerId);

            if (OperationTypes.Inventory.Equals(dto.Operation))
            {
                dto.IsReadOnly = !(dto.Status == TransactionStatus.New && dto.SrcWarehousId.Equals(wh));
                accept = false;
            }

            dto.Accepting = accept;
        }

        #endregion

        #region Create Transaction

        /// <summary>
        /// Creates the transfer transaction
        /// </summary>
        /// <param name="srcwhid">the source warehouse id</param>
        /// <param name="dstobjectid">the destination id</param>
        /// <param name="optype">the operation type</param>
        /// <param name="items">the items</param>
        /// <param name="transferDate">the date of transfer</param>
        /// <param name="user">the user</param>
        /// <param name="type">the transaction type</param>
        /// <param name="requestedStatus">the requested status of the transaction</param>
        /// <returns></returns>
        private WarehouseTransaction CreateTransferTransaction(Guid srcwhid, Guid dstobjectid, OperationTypeDto? optype,
            IList<TransactionItemDto> items, DateTime transferDate, string? desc, Guid user, TransactionType type, TransactionStatus? requestedStatus = null)
        {
            // The source warehouse's user is the owner whose calendar decides immediate finishing.
            var source = this.WarehouseDao!.Find(srcwhid, false);

            var operation = new WarehouseOperation(optype!.Id);
            var status = TransactionStatus.New;

            // Since && binds before ||, the status is Finished when the operation processes
            // immediately and the date is before the first open day or on a closed day, or
            // whenever the caller holds the FinishStockOutImmed role. An immediate operation dated
            // on a closed day is Finished, while one on an open day stays New unless the role
            // applies.
            var td = this.CalendarService!.GetDaySummary(transferDate, source.User.Id, false, false);

            if ((transferDate < this.CalendarService.GetFirstOpenDay().Day || (td != null && td.IsClosed))
                                    && optype.ImmediateProcessing
                                    || this.SecurityService!.IsUserInRole("WinClient.Warehouse.FinishStockOutImmed"))
            {
                status = TransactionStatus.Finished;
            }

            // An explicit status overrides both rules; the stock-in import passes Finished here.
            if (requestedStatus != null)
            {
                status = (TransactionStatus)requestedStatus;
            }

            // The transaction is saved before its items and target, which reference it.
            var whtrn = this.CreateTransactionEntry(source, operation, user, transferDate, desc, status);
            this.WarehouseTransactionDao!.Save(whtrn);

            // Each item is created and saved against the saved transaction, and one item without a
            // matching active batch throws and stops the rest.
            var ti = items.Select(x => this.CreateTransactionItem(whtrn, x)).ToList();
            whtrn.Items = ti;
            this.CreatetransactionTarget(whtrn, dstobjectid!, type);
            return whtrn;
        }

        /// <summary>
        /// Gets the transfer transaction
        /// </summary>
        /// <param name="trnid">the transaction id</param>
        /// <returns>the transaction</returns>
        private WarehouseTransaction GetTransferTransaction(Guid? trnid)
        {
            // Loads by id through the paged search (first page of ten, newest CreateDate first)
            // and takes the first row; an unknown id makes First throw InvalidOperationException.
            return this.WarehouseTransactionDao!.SearchById(trnid, 0, 10, "CreateDate", SortDirection.Descending).CurrentData.First();
        }

        /// <summary>
        /// Creates the transaction entry
        /// </summary>
        /// <param name="source">the source</param>
        /// <param name="operation">the operation</param>
        /// <param name="user">the user</param>
        /// <param name="transferDate">the date of transfer</param>
        /// <param name="status">the status of the transaction</param>
        /// <returns></returns>
        private WarehouseTransaction CreateTransactionEntry(Warehouse.Dao.Contract.Domain.Warehouse source, WarehouseOperation operation, Guid user,
            DateTime? transferDate, string? desc, TransactionStatus status)
        {
            var whtrn = new WarehouseTransaction();

            // CreateDate and StatusDate share one timestamp, the number comes from the numbering
            // component for the user, and both receipt flags start false.
            var theDateTime = DateTime.Now.ToUtcDate();
            whtrn.Status = status;
            whtrn.SourceWarehouse = source;
            whtrn.Operation = operation;
            whtrn.CreateDate = theDateTime;
            whtrn.TransferDate = transferDate;
            whtrn.TrnNo = this.Numbering!.GetTransactionNumber(user);
            whtrn.StatusDate = theDateTime;
            whtrn.ReceiptConfirmed1 = false;
            whtrn.ReceiptConfirmed2 = false;
            whtrn.Description = desc;
            return whtrn;
        }

        /// <summary>
        /// Creates the transaction targets
        /// </summary>
        /// <param name="trn">the transaction</param>
        /// <param name="dst">the destination</param>
        /// <param name="type">the type</param>
        /// <returns></returns>
        private WarehouseTransactionTarget CreatetransactionTarget(WarehouseTransaction trn, Guid dst, TransactionType type)
        {
            Institution? inst = null;
            Person? pers = null;
            Warehouse.Dao.Contract.Domain.Warehouse? wh = null;
            AssertUtils.ArgumentNotNull(trn, "WarehouseTransaction");
            var target = new WarehouseTransactionTarget
            {
                WarehouseTransaction = trn
            };


            // The type chooses the DAO that resolves the destination: institution, person, or
            // warehouse for ToWarehouse, Inventory and StockIn; ToActivity or an unresolved id
            // leaves all three null and throws ArgumentNullException.
            if (type == TransactionType.ToInstitution)
            {
                inst = this.InstitutionDao!.Find(dst, false);
            }
            else if (type == TransactionType.ToPerson)
            {
                pers = this.PersonDao!.Find(dst, false);
            }
            else if (type == TransactionType.ToWarehouse)
            {
                wh = this.WarehouseDao!.Find(dst, false);
            }
            else if (type == TransactionType.Inventory)
            {
                wh = this.WarehouseDao!.Find(dst, false);
            }
            else if (type == TransactionType.StockIn)
            {
                wh = this.WarehouseDao!.Find(dst, false);
            }

            if (wh == null && inst == null && pers == null)
            {
                throw new ArgumentNullException("Target not found.");
            }

            // Only one of the three references is set and the others stay null, which is what
            // CreateTarget and the search Type filter read back.
            target.Institution = inst;
            target.Person = pers;
            target.Warehouse = wh;

            this.WarehouseTransactionTargetDao!.Save(target);

            return target;
        }
        /// <summary>
        /// Creates a transaction item
        /// </summary>
        /// <param name="trn">the transaction</param>
        /// <param name="item">the item</param>
        /// <returns></returns>
        private WarehouseTransactionItem CreateTransactionItem(WarehouseTransaction trn, TransactionItemDto item)
        {
            // The product is loaded by id and the item copied; an empty batch becomes null and the
            // expiry is normalised with ToUtcKind so it compares equal with stored batches.
            Product p = this.ProductDao!.Find(item.ProductId, false);
            var wti = new WarehouseTransactionItem
            {
                Amount = item.Amount,
                Batch = !string.IsNullOrEmpty(item.Batch) ? item.Batch : null,
                ExpirationDate = item.ExpirationDate?.ToUtcKind(),
                Price = item.Price,
                Product = p,
                WarehouseTransaction = trn,
                SapNumber = item.SapNumber
            };

            // The item must bind to an active batch with equal expiry, batch and SAP number, so
            // batch "B1" without expiry matches only a "B1" row without expiry and the same SAP
            // number; no match throws NoNullAllowedException before anything is saved.
            ProductBatch? batch = p.Batches.FirstOrDefault(x => x.ExpirationDate == wti.ExpirationDate && x.Batch == wti.Batch && x.Sapnumber == wti.SapNumber && x.Flag == ObjectState.Active);
            if (batch != null)
            {
                wti.Productbatch = batch;
            }
            else
            {
                throw new NoNullAllowedException();
            }

            this.WarehouseTransactionItemDao!.Save(wti);
            return wti;
        }

        #endregion

        /// <summary>
        /// Gets the attachment state by the current context 
        /// </summary>
        /// <param name="transactionId">The id of transaction</param>
        /// <returns>the tupple (CanSign, HasAttachment)</returns>
        private Tuple<bool, bool> GetAttState(Guid? transactionId)
        {
            // HasAttachment   
            var file = this.WarehouseTransactionAttachmentDao!.Search(transactionId).Any();
            // CanSign needs the CanSign setting, the ViewAttachments role and no attachment yet,
            // while HasAttachment needs the role and at least one attachment, so users without the
            // role get false for both.
            var role = this.SecurityService!.IsUserInRole("MobileWeb.Warehouse.ViewAttachments");

            return new Tuple<bool, bool>(this.SettingsProvider!.Settings.CanSign && role && !file, role && file);
        }

        /// <summary>
        /// Get the module settings
        /// </summary>
        /// <returns></returns>
        public WHModuleSettingDto GetModuleSetting()
        {
            return this.SettingsProvider!.Settings;
        }

        #region Product import

        /// <summary>
        /// Column layout of the stock-in import worksheet
        /// </summary>
        private const int ImportColProductName = 1;
        /// <summary>
        /// Column numbers are 1-based like ClosedXML cells and shared by the template builder and
        /// the reader, so changing one constant moves both.
        /// </summary>
        private const int ImportColBrand = 2;
        private const int ImportColProductType = 3;
        private const int ImportColBatch = 4;
        private const int ImportColPrice = 5;
        private const int ImportColExpiry = 6;
        private const int ImportColQuantity = 7;

        /// <summary>
        /// Product type used when the worksheet does not select one
        /// </summary>
        private const string DefaultProductTypeKey = "BASIC_PRODUCT";

        /// <inheritdoc />
        [TransactionAttribute(ReadOnly = true)]
        public FileDto? GetProductImportTemplate()
        {
            // Builds the template in memory: a Products sheet with a bold header in row 1 and data
            // expected from row 2 on.
            using var wb = new XLWorkbook();
            var ws = wb.Worksheets.Add("Products");

            // header row
            ws.Cell(1, ImportColProductName).Value = "Product Name";
            ws.Cell(1, ImportColBrand).Value = "Brand";
            ws.Cell(1, ImportColProductType).Value = "Product Type";
            ws.Cell(1, ImportColBatch).Value = "Batch";
            ws.Cell(1, ImportColPrice).Value = "Price";
            ws.Cell(1, ImportColExpiry).Value = "Expiry";
            ws.Cell(1, ImportColQuantity).Value = "Quantity";

            ws.Row(1).Style.Font.Bold = true;

            // date cells are formatted as dd.MM.yyyy
            ws.Column(ImportColExpiry).Style.DateFormat.Format = "dd.MM.yyyy";
            // The date format is also set on rows 2 to 1000 of the expiry column as a range.
            ws.Range(2, ImportColExpiry, 1000, ImportColExpiry).Style.DateFormat.Format = "dd.MM.yyyy";

            // Column widths are fitted to the header texts, since no data rows exist yet.
            ws.Columns(ImportColProductName, ImportColQuantity).AdjustToContents();

            // The product type dropdown may add a hidden second sheet, which the import ignores
            // because it reads only the first worksheet.
            AddProductTypeDropdown(wb, ws);

            using var stream = new MemoryStream();
            // The workbook is saved into the stream before its bytes are copied out, and both are
            // disposed when the method ends.
            wb.SaveAs(stream);
            return new FileDto
            {
                Filename = "ProductImportTemplate.xlsx",
                Mimetype = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                Extension = "xlsx",
                Data = stream.ToArray()
            };
        }

        /// <summary>
        /// Adds a drop down list with the available product types to the product type column of the template
        /// </summary>
        private static void AddProductTypeDropdown(XLWorkbook wb, IXLWorksheet ws)
        {
            // Only non-blank, distinct, sorted product type names are offered, and with no names
            // no validation is added at all.
            var typeNames = ProductTypes.ET.Select(t => t.Name)
                                        .Where(n => !string.IsNullOrWhiteSpace(n))
                                        .Distinct()
                                        .OrderBy(n => n)
                                        .ToList();

            if (typeNames.Count == 0)
            {
                return;
            }

            // The validation covers rows 2 to 1000 of the product type column, the same rows as
            // the expiry date format.
            var validation = ws.Range(2, ImportColProductType, 1000, ImportColProductType).CreateDataValidation();

            // An inline list is a quoted, comma-joined string (names A and B give "A,B"); it is
            // used only up to 255 characters and when no name holds a comma, since a comma would
            // split that name into two entries.
            var inlineFormula = "\"" + string.Join(",", typeNames) + "\"";
            if (inlineFormula.Length <= 255 && !typeNames.Any(n => n.Contains(',')))
            {
                validation.List(inlineFormula, true);
            }
            else
            {
                // long or comma containing list - stored on a hidden helper sheet instead
                var helper = wb.Worksheets.Add("Lists");
                // Otherwise the names go one per row into column A of a hidden Lists sheet, and
                // the validation refers to that absolute range, so 40 names give
                // =Lists!$A$1:$A$40.
                for (int i = 0; i < typeNames.Count; i++)
                {
                    helper.Cell(i + 1, 1).Value = typeNames[i];
                }

                helper.Hide();
                validation.List($"=Lists!$A$1:$A${typeNames.Count}", true);
            }

            // Blank cells pass validation, so the product type may stay empty and then falls back
            // to the default type during resolution.
            validation.IgnoreBlanks = true;
        }

        /// <inheritdoc />
        [TransactionAttribute(ReadOnly = true)]
        public ProductImportPreviewDto ImportProductsFromFile(byte[] data, string? filename)
        {
            // Produces a preview only: rows are parsed from the first worksheet and then resolved
            // and flagged by MarkPreviewRows without writing anything.
            AssertUtils.ArgumentNotNull(data, nameof(data));

            var result = new ProductImportPreviewDto();

            using var stream = new MemoryStream(data);
            using var wb = new XLWorkbook(stream);
            var ws = wb.Worksheets.First();
            // A sheet with no used row yields an empty preview.
            var lastRow = ws.LastRowUsed();

            if (lastRow == null)
            {
                return result;
            }

            // the first row is the header, all the following rows are candidate stock-ins
            for (int rowNumber = 2; rowNumber <= lastRow.RowNumber(); rowNumber++)
            {
                var row = ws.Row(rowNumber);
                // Empty rows are skipped, but later rows keep their sheet numbers, so with a gap
                // at row 3 the next row is reported as row 4.
                if (row.IsEmpty())
                {
                    continue;
                }

                // Text columns are read as strings and trimmed, so an empty cell gives an empty
                // string rather than null.
                var productName = row.Cell(ImportColProductName).GetString().Trim();
                var brand = row.Cell(ImportColBrand).GetString().Trim();
                var productType = row.Cell(ImportColProductType).GetString().Trim();
                var batch = row.Cell(ImportColBatch).GetString().Trim();

                decimal? price = null;
                var priceCell = row.Cell(ImportColPrice);
                // Price and quantity are parsed from the cell's string with decimal.TryParse in
                // the current culture; unparsable text leaves the value null, which later fails
                // the quantity check but only skips the price.
                if (!priceCell.IsEmpty() && decimal.TryParse(priceCell.GetString(), out var parsedPrice))
                {
                    price = parsedPrice;
                }

                DateTime? expiry = null;
                var expiryCell = row.Cell(ImportColExpiry);
                if (!expiryCell.IsEmpty())
                {
                    // Expiry accepts a date cell, a numeric cell converted with
                    // DateTime.FromOADate, or text that DateTime.TryParse understands; anything
                    // else leaves no expiry.
                    if (expiryCell.DataType == XLDataType.DateTime)
                    {
                        expiry = expiryCell.GetDateTime();
                    }
                    else if (expiryCell.DataType == XLDataType.Number)
                    {
                        // numeric cells hold OLE automation dates
                        expiry = DateTime.FromOADate(expiryCell.GetDouble());
                    }
                    else if (DateTime.TryParse(expiryCell.GetString(), out var parsedExpiry))
                    {
                        expiry = parsedExpiry;
                    }
                }

                decimal? quantity = null;
                var quantityCell = row.Cell(ImportColQuantity);
                if (!quantityCell.IsEmpty() && decimal.TryParse(quantityCell.GetString(), out var parsedQuantity))
                {
                    quantity = parsedQuantity;
                }

                // RowNumber keeps the sheet row so that messages can point back to it.
                result.Rows.Add(new ProductImportRowDto
                {
                    RowNumber = rowNumber,
                    ProductName = productName,
                    Brand = brand,
                    ProductType = productType,
                    Batch = batch,
                    Price = price,
                    ExpirationDate = expiry,
                    Amount = quantity
                });
            }

            // Marking resolves the rows against the catalog and fills their flags without creating
            // anything.
            this.MarkPreviewRows(result.Rows);

            return result;
        }

        /// <inheritdoc />
        public OperationResultDto<ProductImportPreviewDto> ImportStockItems(Guid warehouseId, IList<ProductImportRowDto> items, bool overrideErrors)
        {
            // An empty selection fails at once with the no-valid-rows message.
            AssertUtils.ArgumentNotNull(items, nameof(items));

            var result = new ProductImportPreviewDto();

            if (items.Count == 0)
            {
                return new OperationResultDto<ProductImportPreviewDto>
                {
                    Result = OperationResultDto.OpResult.Fail,
                    Data = result,
                    ErrorMessages = [WHSR.imp_error_no_valid_rows]
                };
            }

            // rows are resolved again on the server, the preview result from the client can be stale
            var resolutions = new List<StockInRowResolution>();
            // Products and brands named by the rows are each loaded with one query and matched by
            // exact, case-sensitive name.
            var productsByName = this.LoadProductsByName(items);
            var brandsByName = this.LoadBrandsByName(items);

            foreach (var row in items)
            {
                // Every row, valid or not, is echoed back in the result, and each is reset and
                // resolved again.
                result.Rows.Add(row);
                resolutions.Add(this.ResolveStockInRow(row, productsByName, brandsByName));
            }

            var invalid = resolutions.Where(r => !r.IsValid).ToList();
            // Any invalid row rejects the whole import unless overrideErrors is set, in which case
            // invalid rows are marked Skipped and the rest continue: 10 rows with 2 invalid fail
            // without override, and with override 8 are booked and Warning is returned.
            if (invalid.Count > 0 && !overrideErrors)
            {
                Log.Information("Stock-in import into warehouse {WarehouseId} rejected, {InvalidCount} of {TotalCount} selected rows are invalid", warehouseId, invalid.Count, resolutions.Count);
                return new OperationResultDto<ProductImportPreviewDto>
                {
                    Result = OperationResultDto.OpResult.Fail,
                    Data = result,
                    ErrorMessages = [WHSR.imp_error_rows_invalid]
                };
            }

            foreach (var res in invalid)
            {
                res.Row.Skipped = true;
            }

            var valid = resolutions.Where(r => r.IsValid).ToList();
            // If no row is valid even with override, nothing is written.
            if (valid.Count == 0)
            {
                return new OperationResultDto<ProductImportPreviewDto>
                {
                    Result = OperationResultDto.OpResult.Fail,
                    Data = result,
                    ErrorMessages = [WHSR.imp_error_no_valid_rows]
                };
            }

            // Products and brands created in this request are remembered by name ignoring case, so
            // rows naming a new product "Foo" and "foo" create only one product.
            var createdProducts = new Dictionary<string, Product>(StringComparer.OrdinalIgnoreCase);
            var createdBrands = new Dictionary<string, Brand>(StringComparer.OrdinalIgnoreCase);
            // New prices use the code of the first currency returned by FindActualCurrency, or
            // null when there is none.
            var currency = this.CurrencyDao!.FindActualCurrency().FirstOrDefault()?.Code;
            var transferItems = new List<TransactionItemDto>();

            foreach (var res in valid)
            {
                // For each row the product is reused or created, then its batch and production
                // price are ensured, and the transfer item is built from the batch, expiry and SAP
                // number settled by EnsureProductBatch.
                var product = res.Product ?? this.CreateImportedProduct(res, createdProducts, createdBrands);
                this.EnsureProductBatch(product, res);
                this.EnsureProductPrice(product, res, currency);

                // The row quantity is negated on the transfer item, so a quantity of 12 becomes
                // -12, and a missing price becomes 0.
                transferItems.Add(new TransactionItemDto
                {
                    ProductId = product.Id,
                    Amount = res.Row.Amount is null ? null : -res.Row.Amount,
                    Batch = res.Batch,
                    ExpirationDate = res.ExpirationDate,
                    Price = res.Row.Price ?? 0,
                    SapNumber = res.SapNumber
                });

                // Rows are flagged successful before the transfer is submitted; if the transfer
                // fails, an exception is thrown and these flags are not returned.
                res.Row.Success = true;
            }

            // The stock-in goes from the warehouse to itself with the StockIn operation and type,
            // dated today and requested as Finished; it passes through the same validation and
            // batch binding as any transfer, without the stock lookup done for outgoing types.
            var transfer = this.SubmitTransfer(trnid: null,
                                               srcwhid: warehouseId,
                                               dstobjectid: warehouseId,
                                               optype: OperationTypes.StockIn.Id,
                                               type: TransactionType.StockIn,
                                               items: transferItems,
                                               transferDate: DateTime.Today.ToUtcDate(),
                                               state: TransactionStatus.Finished);

            // A failed transfer becomes a WarehouseException with its messages joined by spaces.
            if (transfer.Result == OperationResultDto.OpResult.Fail)
            {
                Log.Warning("Stock-in import into warehouse {WarehouseId} failed: {Errors}", warehouseId, transfer.ErrorMessages);
                throw new WarehouseException(string.Join(" ", transfer.ErrorMessages ?? []));
            }

            Log.Information("Stock-in import into warehouse {WarehouseId} created transaction {TransactionId} with {ItemCount} items ({SkippedCount} skipped)", warehouseId, transfer.Id, transferItems.Count, invalid.Count);

            // Warning tells the caller that some rows were skipped, and Id carries the new
            // transaction.
            return new OperationResultDto<ProductImportPreviewDto>
            {
                Result = invalid.Count > 0 ? OperationResultDto.OpResult.Warning : OperationResultDto.OpResult.OK,
                Data = result,
                Id = transfer.Id
            };
        }

        /// <summary>
        /// Resolves a single worksheet row against the product, brand and product type catalogs
        /// </summary>
        /// <param name="row">the preview row, the resolution is written back to it</param>
        /// <param name="productsByName">the products of the catalog the names are searched in</param>
        /// <param name="brandsByName">the brands of the catalog the names are searched in</param>
        /// <returns>the resolved target or a message why the row is not importable</returns>
        private StockInRowResolution ResolveStockInRow(ProductImportRowDto row, IDictionary<string, Product> productsByName, IDictionary<string, Brand> brandsByName)
        {
            // All flags and the error message are cleared first, because the same row objects are
            // resolved once for the preview and again at import.
            row.ErrorMessage = null;
            row.Success = false;
            row.Skipped = false;
            row.ProductCreated = false;
            row.BrandCreated = false;
            row.BatchCreated = false;

            // A blank batch or SAP number becomes null and the expiry is normalised with
            // ToUtcKind, matching how CreateTransactionItem compares stored batches.
            var res = new StockInRowResolution
            {
                Row = row,
                Batch = string.IsNullOrWhiteSpace(row.Batch) ? null : row.Batch.Trim(),
                SapNumber = string.IsNullOrWhiteSpace(row.SapNumber) ? null : row.SapNumber.Trim(),
                ExpirationDate = row.ExpirationDate?.ToUtcKind()
            };

            // The quantity must be present and positive, so 0 or -3 give the invalid-quantity
            // error, and any row with an error message counts as invalid.
            if (row.Amount == null || row.Amount <= 0)
            {
                row.ErrorMessage = WHSR.imp_error_invalid_quantity;
                return res;
            }

            var productName = row.ProductName?.Trim();

            // A product id already on the row must still exist; otherwise the trimmed name is
            // required and looked up in the loaded catalog, and a name not found leaves Product
            // null, which means the product will be created.
            if (row.ProductId is not null && row.ProductId != Guid.Empty)
            {
                res.Product = this.ProductDao!.Find(row.ProductId.Value, false);
                if (res.Product == null)
                {
                    row.ErrorMessage = WHSR.imp_error_product_not_found;
                    return res;
                }
            }
            else if (string.IsNullOrEmpty(productName))
            {
                row.ErrorMessage = WHSR.imp_error_missing_product_name;
                return res;
            }
            else
            {
                productsByName.TryGetValue(productName, out var product);
                res.Product = product;
            }

            // A known brand name is used and an unknown one is marked for creation; a missing
            // brand is an error only when the product has to be created.
            var brandName = row.Brand?.Trim();
            if (!string.IsNullOrEmpty(brandName))
            {
                brandsByName.TryGetValue(brandName, out var brand);
                res.Brand = brand;
                res.CreateBrand = brand == null;
            }
            else if (res.Product == null)
            {
                row.ErrorMessage = WHSR.imp_error_missing_brand;
                return res;
            }

            // A product type name must equal a ProductTypes.ET name exactly, else the row fails
            // with that name in the message; an empty type falls back to the default key, whose
            // lookup may give null. The type is resolved for every row, but only new products use
            // it.
            var productTypeName = row.ProductType?.Trim();
            if (!string.IsNullOrEmpty(productTypeName))
            {
                var type = ProductTypes.ET.FirstOrDefault(t => t.Name == productTypeName);
                if (type == null)
                {
                    row.ErrorMessage = string.Format(WHSR.imp_error_producttype_not_found, productTypeName);
                    return res;
                }

                res.ProductTypeId = type.Id;
            }
            else
            {
                res.ProductTypeId = ProductTypes.ET[DefaultProductTypeKey]?.Id;
            }

            return res;
        }

        /// <summary>
        /// Creates a ProductionPrice for an imported product, or refreshes the one already in force
        /// </summary>
        /// <remarks>
        /// ProductionPrice entries still in force get closed and replaced with the uploaded one.
        /// Other price types are never touched.
        /// </remarks>
        /// <param name="product">the product the price belongs to</param>
        /// <param name="res">the resolved row</param>
        /// <param name="currencyCode">the currency code used for a newly created price</param>
        private void EnsureProductPrice(Product product, StockInRowResolution res, string? currencyCode)
        {
            // A missing or non-positive price leaves all prices untouched.
            if (res.Row.Price is null || res.Row.Price <= 0)
            {
                return;
            }

            var priceType = ProductPriceTypes.ProductionPrice;
            // Without the ProductionPrice type, nothing can be written, so only a warning is
            // logged.
            if (priceType == null)
            {
                Log.Warning("Stock-in import cannot write a price for product {ProductId}, the ProductionPrice type is missing", product.Id);
                return;
            }

            var today = DateTime.Today.ToUtcDate();
            var price = res.Row.Price.Value;

            // Candidates are the product's non-geo ProductionPrice rows that have not ended before
            // today, including rows that start later.
            var prices = this.ProductPriceDao!.GetActive(false) //no Geo price
                                                              .Where(p => p.Product.Id == product.Id
                                                                         && p.PriceType.Id == priceType.Id
                                                                         && p.GeoUnit == null
                                                                         && (p.ValidTo == null || p.ValidTo >= today))
                                                              .ToList();

            // If any candidate already carries the uploaded price, nothing changes, even when
            // other candidates differ.
            if (prices.Any(p => p.Price == price))
            {
                //the same price is already in force, nothing to change
                return;
            }

            // Otherwise every candidate is ended today and a new price starting today is saved, so
            // with 10 in force and 12 uploaded, 10 ends today and 12 starts today.
            foreach (var current in prices)
            {
                current.ValidTo = today;
                this.ProductPriceDao.Save(current);
            }

            // The price type entity is loaded by id through DramerexTypeDao, and the currency is
            // the code passed in, which may be null.
            this.ProductPriceDao.Save(new ProductPrice
            {
                Product = product,
                PriceType = this.DramerexTypeDao!.Find(priceType.Id, false),
                GeoUnit = null,
                Price = price,
                Currency = currencyCode,
                ValidFrom = today
            });

            res.Row.PriceCreated = true;

            Log.Information("Stock-in import wrote price {Price} {Currency} for product {ProductId}", price, currencyCode, product.Id);
        }

        /// <summary>
        /// Finds the batch the stock-in item points at, falls back to matching it by batch number, expiry date and sap number
        /// </summary>
        /// <param name="product">the product the batches belong to</param>
        /// <param name="res">the resolved row</param>
        /// <returns>the matching delivery batch, null when there is no match</returns>
        private ProductBatch? FindProductBatch(Product product, StockInRowResolution res)
        {
            // A batch id on the row wins when it names an active batch of this product; otherwise
            // the first active batch with equal expiry, batch and SAP number is used, where null
            // matches only null.
            var batch = res.Row.ProductBatchId is null
                            ? null
                            : product.Batches?.FirstOrDefault(b => b.Id == res.Row.ProductBatchId.Value && b.Flag == ObjectState.Active);

            return batch ?? product.Batches?.FirstOrDefault(b => b.ExpirationDate == res.ExpirationDate
                                                                 && b.Batch == res.Batch
                                                                 && b.Sapnumber == res.SapNumber
                                                                 && b.Flag == ObjectState.Active);
        }

        /// <summary>
        /// Ensures the batch of the stock-in item exists on the product
        /// </summary>
        /// <param name="product">the product the batch belongs to</param>
        /// <param name="res">the resolved row</param>
        private void EnsureProductBatch(Product product, StockInRowResolution res)
        {
            // For an existing batch, its id and its own batch, expiry and SAP values are copied
            // back, so the transfer item built later matches it exactly in CreateTransactionItem.
            var existing = FindProductBatch(product, res);
            if (existing != null)
            {
                res.Row.ProductBatchId = existing.Id;
                res.Batch = existing.Batch;
                res.ExpirationDate = existing.ExpirationDate;
                res.SapNumber = existing.Sapnumber;
                return;
            }

            // A new batch is saved and also added to product.Batches, the collection
            // CreateTransactionItem searches for the item's batch.
            var batch = this.ProductBatchDao!.Save(new ProductBatch
            {
                Product = product,
                Batch = res.Batch,
                Sapnumber = res.SapNumber,
                ExpirationDate = res.ExpirationDate
            });

            product.Batches ??= [];
            product.Batches.Add(batch);
            res.Row.ProductBatchId = batch.Id;
            res.Row.BatchCreated = true;

            Log.Information("Stock-in import created batch {Batch} for product {ProductId}", res.Batch, product.Id);
        }

        /// <summary>
        /// Creates the product itself for rows whose product name is not in the catalog yet
        /// </summary>
        /// <param name="res">the resolved row</param>
        /// <param name="createdProducts">products created by this request, keyed by name</param>
        /// <param name="createdBrands">brands created by this request, keyed by name</param>
        /// <returns>the created or already imported product</returns>
        private Product CreateImportedProduct(StockInRowResolution res, IDictionary<string, Product> createdProducts, IDictionary<string, Brand> createdBrands)
        {
            // A product of the same name created earlier in this request is reused, so repeated
            // rows share one product.
            var productName = res.Row.ProductName?.Trim()!;
            if (createdProducts.TryGetValue(productName, out var imported))
            {
                res.Product = imported;
                res.Row.ProductId = imported.Id;
                return imported;
            }

            var brand = res.Brand;
            // A brand marked for creation is created once per name per request; otherwise the
            // catalog brand from the resolution is used.
            if (res.CreateBrand)
            {
                var brandName = res.Row.Brand?.Trim()!;
                if (!createdBrands.TryGetValue(brandName, out brand))
                {
                    brand = this.BrandDao!.Save(new Brand { Name = brandName });
                    createdBrands[brandName] = brand;
                    res.Row.BrandCreated = true;

                    Log.Information("Stock-in import created brand {BrandName} ({BrandId})", brand.Name, brand.Id);
                }
            }

            // The new product uses its name as No and the DAO's next sales id as Product5000, and
            // its type is loaded only when one was resolved.
            var salesId = this.ProductDao!.GetNextSalesId();
            var product = this.ProductDao.Save(new Product
            {
                Name = productName,
                No = productName,
                Brand = brand!,
                ProductType = res.ProductTypeId is null ? null : this.DramerexTypeDao!.Find((Guid)res.ProductTypeId, false),
                Product5000 = salesId
            });

            createdProducts[productName] = product;
            res.Product = product;
            res.Row.ProductCreated = true;
            res.Row.ProductId = product.Id;

            // Products.ET is invalidated after each new product, since GetInventory reads product
            // names and brands from it.
            Products.ET.Invalidate();

            Log.Information("Stock-in import created product {ProductName} ({ProductId})", product.Name, product.Id);

            return product;
        }

        /// <summary>
        /// Marks preview rows that already point at a catalog entry with the same data as they carry, the client can flag them visually
        /// </summary>
        private void MarkPreviewRows(IList<ProductImportRowDto> rows)
        {
            // Resolves the preview rows with the same rules as the import, then fills the flags of
            // the valid rows only.
            var productsByName = this.LoadProductsByName(rows);
            var brandsByName = this.LoadBrandsByName(rows);
            var resolutions = rows.Select(row => this.ResolveStockInRow(row, productsByName, brandsByName)).ToList();

            foreach (var res in resolutions.Where(r => r.IsValid))
            {
                // The flags predict what the import would do: ProductCreated when no product is
                // found, BrandCreated when the brand is unknown, and BatchCreated when the product
                // is new or no batch matches.
                res.Row.Success = true;
                res.Row.ProductId = res.Product?.Id;
                res.Row.ProductCreated = res.Product == null;
                res.Row.BrandCreated = res.CreateBrand;
                res.Row.BatchCreated = res.Product == null || this.FindProductBatch(res.Product, res) == null;
            }

            this.MarkPreviewPrices(resolutions);
        }

        /// <summary>
        /// Flags rows whose price would be written even though the product already carries the same one in force today
        /// </summary>
        private void MarkPreviewPrices(IList<StockInRowResolution> resolutions)
        {
            var priceType = ProductPriceTypes.ProductionPrice;
            if (priceType == null)
            {
                return;
            }

            // one query for the products involved, not one per row
            var productIds = resolutions
                .Where(r => r.IsValid && r.Product != null && r.Row.Price > 0)
                .Select(r => r.Product!.Id)
                .Distinct()
                .ToList();

            // The current price of each involved product comes from LoadPricesInForce in a single
            // query.
            var currentPrices = this.LoadPricesInForce(productIds, priceType.Id);

            // PriceCreated is predicted true when the product is new, has no price in force, or
            // its price in force differs, so 9.50 in force with 9.50 uploaded gives false.
            foreach (var res in resolutions.Where(r => r.IsValid && r.Row.Price is not null and > 0))
            {
                res.Row.PriceCreated = res.Product == null
                                       || !currentPrices.TryGetValue(res.Product.Id, out var current)
                                       || current != res.Row.Price!.Value;
            }
        }

        /// <summary>
        /// Active catalog products named by the rows, by name (one query for all rows)
        /// </summary>
        private IDictionary<string, Product> LoadProductsByName(IList<ProductImportRowDto> rows)
        {
            // Distinct trimmed names feed one Contains query; when several active products share a
            // name the first one returned is used, and keys compare case-sensitively.
            var names = rows.Select(r => r.ProductName?.Trim()).Where(n => !string.IsNullOrEmpty(n)).Distinct().ToList();
            return this.ProductDao!.GetActive(false).Where(p => names.Contains(p.Name)).ToList()
                .GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());
        }

        /// <summary>
        /// Active brands named by the rows, by name (one query for all rows)
        /// </summary>
        private IDictionary<string, Brand> LoadBrandsByName(IList<ProductImportRowDto> rows)
        {
            // Same lookup for brands: one query over the distinct trimmed names, the first brand
            // per name, with case-sensitive keys.
            var names = rows.Select(r => r.Brand?.Trim()).Where(n => !string.IsNullOrEmpty(n)).Distinct().ToList();
            return this.BrandDao!.GetActive(false).Where(b => names.Contains(b.Name)).ToList()
                .GroupBy(b => b.Name).ToDictionary(g => g.Key, g => g.First());
        }

        /// <summary>
        /// The price of the given type in force today for each product (no Geo price), the latest valid one when several are
        /// </summary>
        private IDictionary<Guid, decimal> LoadPricesInForce(IList<Guid> productIds, Guid priceTypeId)
        {
            // Keeps non-geo prices of the given type valid today at both ends, with open ends
            // counting as valid, and per product picks the one with the latest ValidFrom, so of
            // two open prices from day 1 and day 20 the day 20 price wins.
            var today = DateTime.Today.ToUtcDate();
            return this.ProductPriceDao!.GetActive(false)
                .Where(p => productIds.Contains(p.Product.Id)
                            && p.PriceType.Id == priceTypeId
                            && p.GeoUnit == null
                            && (p.ValidFrom == null || p.ValidFrom <= today)
                            && (p.ValidTo == null || p.ValidTo >= today))
                .ToList()
                .GroupBy(p => p.Product.Id)
                .ToDictionary(g => g.Key, g => g.OrderByDescending(p => p.ValidFrom).First().Price);
        }

        /// <summary>
        /// Resolution of a single worksheet row
        /// </summary>
        private class StockInRowResolution
        {
            /// <summary>
            /// The preview row the resolution belongs to
            /// </summary>
            public ProductImportRowDto Row { get; set; } = null!;

            /// <summary>
            /// The existing product the stock in attaches to, null means the product is created by this import
            /// </summary>
            public Product? Product { get; set; }

            /// <summary>
            /// The existing brand of the new product, null means the brand is created by this import
            /// </summary>
            public Brand? Brand { get; set; }

            /// <summary>
            /// The brand of the row does not exist
            /// </summary>
            public bool CreateBrand { get; set; }

            /// <summary>
            /// The product type of the new product
            /// </summary>
            public Guid? ProductTypeId { get; set; }

            /// <summary>
            /// The batch of the stock in item
            /// </summary>
            public string? Batch { get; set; }

            /// <summary>
            /// The expiration date of the stock in item as UTC
            /// </summary>
            public DateTime? ExpirationDate { get; set; }

            /// <summary>
            /// The sap number of the stock in item
            /// </summary>
            public string? SapNumber { get; set; }

            /// <summary>
            /// The row can be imported
            /// </summary>
            public bool IsValid => string.IsNullOrEmpty(this.Row.ErrorMessage);
        }

        #endregion
    }
}
