/*
 * Turns incoming pharmacy orders (uploaded product files, Fedicom orders and Pedido requests) into
 * transfer orders, then validates, saves, emails and moves them to a workflow state. Header data
 * is filled first by CreateOrder, or by CreatePedidoInit followed by CreatePedido. These resolve
 * institution, owner, order number, template, distributor and pharmacy software, and items are
 * then added through FindProduct and the loaded template. Save calls Validate, which checks for
 * duplicates against a static in-memory list shared by every instance and against recently stored
 * orders. It then persists the order, starts emails on background tasks, and either runs
 * PerformActionForStandardOrder inline or publishes a message. The order of calls matters:
 * SetInstitution must run before SetOwner and SetDistributor, which read InstitutionId, and
 * SetTemplate must run before SetDistributor and item creation, which read TemplateId and
 * Template.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PRIVONOR.Core.Messaging;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Welvolor.Fedicom;
using Welvolor.Fedicom.v3;
using Welvolor.Notification;
using Welvolor.Notification.Dto;
using AttachmentDto = Welvolor.Notification.Dto.AttachmentDto;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Export.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Notification;
using TelsaVio.Core.Values;
using MailKit.Net.Smtp;
using MimeKit;
using NHibernate.Linq;
using Serilog;
using Spring.Data.NHibernate.Support;
using Spring.Validation;
using ILogger = Serilog.ILogger;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES;

public partial class ZalrolinEsHelper
{
    public const string NifClaimKey = "name";
    public const string ExtraDataPwdKey = "FEDICOM_PWD";
    /// <summary>
    /// Used by CreatePedidoInit and TryGetDateTime with exact, invariant-culture parsing: day
    /// first, then month, four-digit year and a 24-hour time with seconds, separated exactly as
    /// shown.
    /// </summary>
    protected const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss";
    private static readonly ILogger Log = Serilog.Log.ForContext<ZalrolinEsHelper>();

    /// <summary>
    /// Fallback institution for a NIF with no match. Orders assigned to it get UnknownOwnerId and
    /// "unknown" in their order number, and SetDistributor rejects them.
    /// </summary>
    private static readonly Guid UnknownInstitutionId = new Guid("2B3EB73E-64A1-498A-9D83-581BEB3AC28D");
    private static readonly Guid UnknownOwnerId = new Guid("35650871-5178-4EE4-862B-A8C6B1972E95");
    /// <summary>
    /// Target states chosen by PerformActionForStandardOrder: Bloqueado when validation fails or
    /// blocking is forced, Enviado otherwise.
    /// </summary>
    private static readonly Guid BloqueadoStateId = new Guid("CAB2C34B-37EB-48CA-9C57-97EE18753642");
    private static readonly Guid EnviadoStateId = new Guid("23D7B774-2ADF-44C0-9E5D-A31803BEFD8D");
    public static readonly Guid ValeRechazadoStateId = new Guid("DAEA5E31-403A-4CF3-BC19-5E2E1BCB4E1A");
    public static readonly Guid EsperaDeProductoStateId = new Guid("BFE41629-7768-4C97-B0FA-BEA8E9484DCB");
    /// <summary>
    /// Products of this brand are split into a separate blocked order by
    /// PerformActionForStandardOrder for Fedicom transfer templates.
    /// </summary>
    public static readonly Guid FentaniloBrandId = new Guid("7FA1E421-6E0A-42E5-9D7D-E0F658ABB4C0");

    /// <summary>
    /// Negative on purpose, so that DateTime.Now.AddMinutes gives the start of a window covering
    /// the last five minutes.
    /// </summary>
    private const int DuplicityCheckPeriodInMinutes = -5;
    /// <summary>
    /// Static, so every helper instance in the process shares it. CheckDuplicity reads and appends
    /// to it only inside a lock on the list itself, and within this class entries are only ever
    /// added.
    /// </summary>
    private static readonly List<OrderBasicInfoDto> ProcessedOrders = new List<OrderBasicInfoDto>();

    private readonly IInstitutionSearchService _institutionService;
    private readonly IManageOrderService _orderService;
    private readonly IMaintainDistributorService _distributorService;
    private readonly IResolver _validationResolver;
    private readonly INotification _notification;
    private readonly WinTemplateOrderParser _templateParser;
    private readonly IMaintainDynamicValuesService _dynamicValuesService;
    private readonly GenericOrderHandler _handler;
    private readonly ISecurityService _securityService;
    private readonly NHibernate.ISessionFactory _sessionFactory;
    private readonly IHibernateDaoSupportImpl _dao;
    /// <summary>
    /// Fetched once on first use. It holds null if the detail service returns no entry for
    /// UnknownInstitutionId.
    /// </summary>
    private readonly Lazy<InstitutionDto> _unknownInstitution;
    private readonly IUserScopeFactory _userScopeFactory;
    private readonly IManageOrgStructureService _orgStructureService;

    private static readonly Guid SuccessPrintTemplateId = new Guid("E8BD31C8-7D58-45AA-A42E-A191E344C921");
    public static readonly Guid ProductBlockedPrintTemplateId = new Guid("C02D7C2D-2491-4067-8705-FAE628754FFC");
    private static readonly Guid EmailToPharmacyProfileId = new Guid("1FE7EAA1-91D1-4C74-B0D8-A44E4075F8C2");
    public static readonly Guid RutasProfileId = new Guid("8C9CDDF8-1B6C-4502-A8B6-A886DE504A21");

    /// <summary>
    /// Template ids treated as transfer templates. For these, IsEnabled looks only at the template
    /// item's StockOut flag rather than at stock levels, and PerformActionForStandardOrder may
    /// split out items of the Fentanilo brand.
    /// </summary>
    public List<Guid> TransferTemplates { get; set; }

    /// <summary>
    /// The deep clone is taken before any row is added, so disabledItemsOrder ends up with the
    /// original items plus only the rows that produced both an item and an error. If the pharmacy
    /// software has no product identifier mapping, the method does nothing at all.
    /// </summary>
    public void ProcessAdvanaFileContent(TransferOrderDto order, string file, ZalrolinEsConstants constants, List<StockInfoDto> stocks)
    {
        var productIdentifier = GetProductIdentifier(order);
        if (productIdentifier.HasValue)
        {
            var disabledItemsOrder = order.DeepClone();
            var errors = new StringBuilder();
            // Each row from ReadFile comes as a string array, which CreateAdvanaItem expects to
            // hold exactly a code and an amount.
            foreach (var line in file.ReadFile('"', null, ','))
            {
                TransferOrderItemDto item;
                string error;
                try
                {
                    item = CreateAdvanaItem(order.Template, line, productIdentifier.Value, stocks, out error);
                }
                catch (Exception x)
                {
                    Log.Error(x, "Unexpected error during parsing product line");
                    continue;
                }

                if (string.IsNullOrEmpty(error))
                {
                    order.Items.Add(item);
                }
                else
                {
                    // A null item means the row was malformed or named an unknown product. A
                    // non-null item with an error means the product was found but disabled, and
                    // only those rows are listed in the blocked-products email.
                    if (item != null)
                    {
                        disabledItemsOrder.Items.Add(item);
                    }

                    errors.AppendLine(error);
                }
            }

            if (errors.Length > 0)
            {
                // Replaces any existing note instead of appending to it. Each error sits on its
                // own line.
                order.Note = errors.ToString();
                // The returned task is not awaited. If the constants request synchronous sending,
                // SendEmailInternal blocks here until the email has been sent.
                SendEmail(disabledItemsOrder, constants, ProductBlockedPrintTemplateId); // fire&forget
            }
        }
    }

    /// <summary>
    /// Returns null with a message for a wrong field count, a blank code, a non-integer amount or
    /// an unknown product. A disabled product returns an item together with a message. The amount
    /// field is stripped of double quotes and semicolons before parsing, so "\"12;\"" yields 12
    /// while "12.5" fails.
    /// </summary>
    public TransferOrderItemDto CreateAdvanaItem(TransferOrderTemplateDto template, string[] line, ProductIdentifierType codeType, List<StockInfoDto> stocks, out string errorMessage)
    {
        if (line.Length != 2)
        {
            errorMessage = $"There is a line with incorrect number of parameters: {line.Length}";
            return null;
        }

        var code = line[0];
        if (string.IsNullOrWhiteSpace(code))
        {
            errorMessage = "Product code is missing";
            return null;
        }

        if (!int.TryParse(line[1].Replace("\"", "").Replace(";", ""), out var amount))
        {
            errorMessage = "Invalid amount " + line[1];
            return null;
        }

        var product = FindProduct(code, codeType);
        if (product == null)
        {
            errorMessage = $"Product {code} not found, {amount} pieces";
            return null;
        }

        if (!IsEnabled(template, product, out var toItem, amount, stocks))
        {
            Log.Information("Product {Code} {Name} on template {TempateId} is disabled, skipping {Amount} pieces", code, product.Name, template.Id, amount);
            errorMessage = $"{code} {product.Name} comprimidos recubiertos con película EFG";
        }
        else
        {
            errorMessage = null;
        }

        // IsEnabled always sets toItem, either to the template's entry or to a fresh item.
        // DeepClone keeps later amount changes away from the template's own item, and the fallback
        // is used only if the clone comes back null.
        var item = toItem.DeepClone() ?? new TransferOrderItemDto { Product = product };
        item.Amount = amount;

        return item;
    }

    /// <summary>
    /// Picks the text by item.IsEnabled: an enabled item gets the coated-tablet wording, a disabled
    /// one the "en falta" wording. item.Product must not be null.
    /// </summary>
    public static string ProductDisabledMessage(TransferOrderItemDto item, string code)
    {
        return string.Format(item.IsEnabled ? "{0} {1} comprimidos recubiertos con película EFG" : "Producto {0} {1} en falta",
                             code,
                             item.Product.Name);
    }

    public ZalrolinEsHelper(IInstitutionSearchService institutionService, IManageOrderService orderService, IMaintainDistributorService distributorService, IResolver validationResolver, INotification notification, WinTemplateOrderParser templateParser, IMaintainDynamicValuesService dynamicValuesService, ISecurityService securityService, IManageOrgStructureService orgStructureService, GenericOrderHandler handler, NHibernate.ISessionFactory sessionFactory, IUserScopeFactory userScopeFactory, List<Guid> transferTemplates, IHibernateDaoSupportImpl dao)
    {
        _institutionService = institutionService;
        _orderService = orderService;
        _distributorService = distributorService;
        _validationResolver = validationResolver;
        _notification = notification;
        _templateParser = templateParser;
        _dynamicValuesService = dynamicValuesService;
        _handler = handler;
        _sessionFactory = sessionFactory;
        _userScopeFactory = userScopeFactory;
        _unknownInstitution = new Lazy<InstitutionDto>(() => _institutionService.GetInstitutionDetail(UnknownInstitutionId, null).FirstOrDefault()?.Institution);
        _securityService = securityService;
        TransferTemplates = transferTemplates;
        _orgStructureService = orgStructureService;
        _dao = dao;
    }

    public ProductIdentifierType? GetProductIdentifier(TransferOrderDto order)
    {
        // Matches the order's pharmacy software name, ignoring case, against the import mapping
        // names. A missing software name or a missing mapping yields null.
        var result = _orderService.GetImportSettings().PharmacySoftwareMapping.FirstOrDefault(m => m.Name.Equals(order.Imported_PharmacySoftware, StringComparison.InvariantCultureIgnoreCase))?.ProductIdentifiers;
        if (!result.HasValue)
        {
            Log.Warning("Invalid software '{Software}' product code mapping", order.Imported_PharmacySoftware);
        }

        return result;
    }

    /// <summary>
    /// Returns false for both no match and several matches, but inst is always assigned. With no
    /// match it falls back to the unknown institution. With several matches and a distributor code,
    /// it keeps the first institution that has customer codes for that code on the given date. For
    /// example, two institutions share a NIF and only the second maps the code, so the second is
    /// used, yet the method still returns false with the "multiple" message.
    /// </summary>
    public bool GetInstitution(string nif, out InstitutionDto inst, out string errorMessage, DateTime? date = null, string distributorCode = null)
    {
        var success = true;
        errorMessage = null;

        var institutions = _institutionService.GetInstitutions(nif);

        if (institutions.Count == 0)
        {
            errorMessage = $"Ninguna institution tiene NIF: {nif}";
            Log.Warning(errorMessage);
            inst = _unknownInstitution.Value;
            success = false;
        }
        else
        {
            if (institutions.Count > 1)
            {
                if (distributorCode != null)
                {
                    var instById = institutions.FirstOrDefault(i => _distributorService.GetCustomerCodes(null, i.Id, null, date, distributorCode).Any());
                    if (instById == null)
                    {
                        Log.Warning("No institution has mapping for {DistributorCode}", distributorCode);
                    }
                    else
                    {
                        Log.Information("Multiple institutions with {Nif} found, using {Id} due to existing distributor {Code} mapping", nif, instById.Id, distributorCode);
                        institutions = [instById];
                    }
                }

                // The warning and the false result apply even when the distributor code narrowed
                // the list to one institution.
                errorMessage = $"Encontradas multiples instituciones con NIF: {nif} se usa la primera";

                Log.Warning(errorMessage);
                success = false;
            }

            // The list cannot be empty in this branch, so First() does not throw.
            inst = institutions.First();
        }

        return success;
    }

    public bool SetInstitution(TransferOrderDto order, string nif)
    {
        // Passes the order date and the imported distributor code so that duplicate NIFs can be
        // resolved through distributor mappings.
        var success = GetInstitution(nif, out var inst, out var errorMessage, order.Date, order.Imported_DistributorCode);

        if (!success)
        {
            GenericOrderHandler.AppendNote(order, errorMessage, false);
        }

        // Assigned even on failure, so later steps always see an institution, possibly the unknown
        // one.
        order.Institution = inst;
        order.InstitutionId = order.Institution.Id;

        return success;
    }

    public static void SetOrderNumber(TransferOrderDto order, string orderNumber)
    {
        // Builds "yyMMdd-number_ico" from today's date rather than the order date. For example,
        // order number 123 for an institution with Ico 456 becomes "<today as yyMMdd>-123_456".
        // Institution must be set unless InstitutionId is the unknown one.
        order.OrderNumber = string.Format("{2:yyMMdd}-{1}_{0}",
                                          order.InstitutionId == UnknownInstitutionId ? "unknown" : order.Institution.Ico,
                                          orderNumber,
                                          DateTime.Today);
    }

    public bool SetTemplate(TransferOrderDto order)
    {
        var success = true;

        // Maps the imported distributor code to a template id through the import settings. An
        // unmatched code falls back to the first mapping entry and records a note.
        var templateId = _orderService.GetImportSettings().Idno1ToTemplateMapping.FirstOrDefault(m => m.Idno1 == order.Imported_DistributorCode)?.ToTemplateId;
        if (!templateId.HasValue) // assign default template in that case
        {
            templateId = _orderService.GetImportSettings().Idno1ToTemplateMapping.First().ToTemplateId;
            GenericOrderHandler.AppendNote(order, "No se encuentra el tipo de pedido: " + order.Imported_DistributorCode, false);
            success = false;
        }

        order.TemplateId = templateId.Value;
        // Loads the template with its items and state machine. IsEnabled, CreateItems and
        // CreatePedidoItems read Template.Items, and SetDistributor reads TemplateId.
        order.Template = _orderService.GetTemplate(order.TemplateId, loaditems: true, loadfsm: true);

        return success;
    }

    /// <summary>
    /// Owner is the representative found for the institution's district. The unknown institution,
    /// or a district without a representative, gets UnknownOwnerId and a false result, and only the
    /// second case adds a note naming the geo unit.
    /// </summary>
    public bool SetOwner(TransferOrderDto order)
    {
        if (order.InstitutionId == UnknownInstitutionId)
        {
            order.Owner = UnknownOwnerId;
            return false;
        }

        var ownerId = _institutionService.FindRepUserIdByDistrict(order.Institution);

        if (!ownerId.HasValue)
        {
            order.Owner = UnknownOwnerId;
            GenericOrderHandler.AppendNote(order, "No se encuentra el delegado asignado al jefe regional: " + GeoUnits.ET[order.Institution.Address.GeoUnit.Id].Name, false);
            return false;
        }

        order.Owner = ownerId.Value;

        return true;
    }

    /// <summary>
    /// returns true if success, false if order is to be rejected
    /// </summary>
    public bool SetDistributor(TransferOrderDto order)
    {
        // Matches "M" followed by 37 to 49 anywhere in the code, because the pattern is not
        // anchored. Such codes, like templates listed as having no distributor, need no
        // distributor mapping and leave DistributorId unset.
        if (DistributorDirectoCodeRegex().IsMatch(order.Imported_DistributorCode))
        {
            return true;
        }

        if (_orderService.GetImportSettings().ToTemplatesWithoutDistributor.Contains(order.TemplateId))
        {
            return true;
        }

        if (order.InstitutionId == UnknownInstitutionId)
        {
            GenericOrderHandler.AppendNote(order, "No se puede asignar el código al distribuidor: " + order.Imported_DistributorCode, false);

            return false;
        }

        // Builds a map from distributor to its distinct customer codes. For example,
        // (D1,"A"),(D1,"A"),(D2,"B") gives two distributors and is rejected, while
        // (D1,"A"),(D1,"B") gives one distributor with two codes and is rejected further down.
        var codeToDistr = _distributorService.GetCustomerCodes(null, order.InstitutionId, null, order.Date, order.Imported_DistributorCode)
                                             .GroupBy(c => c.DistributorId)
                                             .ToDictionary(g => g.Key, g => g.Select(c => c.Code).Distinct().ToList());

        if (!codeToDistr.Any())
        {
            GenericOrderHandler.AppendNote(order, "Mapeo del código de mayorista '" + order.Imported_DistributorCode + "' no encontrado", false);
            Log.Warning("Distributor mapping for institution {Id} and code {DistributorCode} not found", order.InstitutionId, order.Imported_DistributorCode);
            return false;
        }

        if (codeToDistr.Count > 1)
        {
            GenericOrderHandler.AppendNote(order, "Mapeo de código '" + order.Imported_DistributorCode + "' a múltiple mayoristas", false);
            Log.Warning("Mapping to multiple distributors found for institution {Id} and code {Code}", order.InstitutionId, order.Imported_DistributorCode);
            return false;
        }

        var distr = codeToDistr.First();
        // Set before the multiple-code check, so DistributorId stays assigned even when the method
        // returns false there.
        order.DistributorId = distr.Key;
        if (distr.Value.Count > 1)
        {
            var msg = $"Se han encontrado varios códigos de mayoristas para la institución '{order.InstitutionId}' y el código '{order.Imported_DistributorCode}'";
            GenericOrderHandler.AppendNote(order, msg, false);
            Log.Warning(msg);
            return false;
        }

        order.DistribInstCode = distr.Value[0];

        return true;
    }

    /// <summary>
    /// Returns true when the order is a duplicate, with the reason in errorMessage. It first checks
    /// the in-memory list of orders processed in this process. The check and the add happen under
    /// one lock, so two simultaneous imports of the same order cannot both pass. Only then does it
    /// query stored orders. An order added to the memory list stays there even if the stored-order
    /// check then flags it.
    /// </summary>
    private bool CheckDuplicity(TransferOrderDto order, out string errorMessage)
    {
        errorMessage = null;

        // Orders from this one pharmacy software name are never treated as duplicates and are not
        // added to the memory list.
        if (order.Imported_PharmacySoftware == "Gestifarma")
        {
            Log.Information("Pharmacy is using Gestifarma, skipping duplicity check");
            return false;
        }

        var newOrder = new OrderBasicInfoDto
        {
            OrderNumber = order.OrderNumber,
            ProductCounts = order.Items.GroupBy(i => i.ProductId).ToDictionary(g => g.Key, g => g.Sum(i => i.Amount))
        };

        lock (ProcessedOrders)
        {
            errorMessage = CheckDuplicity(newOrder, ProcessedOrders);
            if (errorMessage == null)
            {
                ProcessedOrders.Add(newOrder);
            }
        }

        if (errorMessage != null)
        {
            return true;
        }

        // Falls back to an empty list so that the order found by number can be appended below.
        var latestOrders = _orderService.GetLatestOrders(order.InstitutionId, DateTime.Now.AddMinutes(DuplicityCheckPeriodInMinutes)) ?? [];

        // The stored order with the same number is checked whatever its age, unlike the
        // five-minute window.
        var existingOrder = _orderService.GetOrderBasicInfo(order.InstitutionId, order.OrderNumber);
        if (existingOrder != null)
        {
            latestOrders.Add(existingOrder);
        }

        errorMessage = CheckDuplicity(newOrder, latestOrders);

        if (errorMessage != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks in two steps. First, the same order number always counts as a duplicate, with a
    /// stronger message when the products differ. Second, any order changed within the last five
    /// minutes with identical product totals counts as a duplicate. For example, a new order
    /// {P1:10} against an order N changed three minutes ago with {P1:10} returns the message naming
    /// N.
    /// </summary>
    private static string CheckDuplicity(OrderBasicInfoDto order, List<OrderBasicInfoDto> list)
    {
        var existingOrder = list.FirstOrDefault(o => o.OrderNumber == order.OrderNumber);
        if (existingOrder != null)
        {
            if (!AreSameProducts(order.ProductCounts, existingOrder.ProductCounts))
            {
                return "El pedido duplicado, crea un nuevo por favor";
            }

            return "El pedido duplicado";
        }

        existingOrder = list.FirstOrDefault(o => o.ChangeDate >= DateTime.Now.AddMinutes(DuplicityCheckPeriodInMinutes) && AreSameProducts(order.ProductCounts, o.ProductCounts));
        if (existingOrder != null)
        {
            return "El pedido duplicado con no: " + existingOrder.OrderNumber;
        }

        return null;
    }

    /// <summary>
    /// Compares the product totals of two orders as sets, so entry order does not matter. {A:2,B:1}
    /// equals {B:1,A:2}, but {A:2} does not equal {A:3} or {A:2,B:1}.
    /// </summary>
    private static bool AreSameProducts(Dictionary<Guid, decimal> first, Dictionary<Guid, decimal> second)
    {
        if (first.Count != second.Count)
        {
            return false;
        }

        foreach (var productId in first.Keys)
        {
            if (!second.ContainsKey(productId) || second[productId] != first[productId])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Acts only on orders still in CorrectStateId and returns the state the order should now have.
    /// Any exception is logged and the current state is returned unchanged, so callers never see
    /// the exception. The order is reloaded as a business object, keeping only product rows with a
    /// non-zero value, before validation picks Bloqueado or Enviado.
    /// </summary>
    internal Guid PerformActionForStandardOrder(ZalrolinEsConstants constants, TransferOrderDto order, bool forceBloqueado = false)
    {
        try
        {
            if (order.State.Id != constants.CorrectStateId)
            {
                return order.State.Id;
            }

            // A default profile id turns this gate off. Otherwise the institution's profile value
            // must be exactly "Si" for the order to be processed.
            if (constants.ActiveProfileId!= default && GetProfileValue(constants.ActiveProfileId, order.Institution.Id) != "Si")
            {
                Log.Information("Order {Id} is not active for profile {ProfileId}", order.Id, constants.ActiveProfileId);
                return order.State.Id;
            }

            var orderInstance = new TOtemplateInstanceBO(new TOtemplateInstanceVO(order.Id));
            orderInstance.EnsureLoaded(true, true, true);

            orderInstance.TOvaluesProducts = [.. TOValueBO.GetProductItemsWithValuesForTOinstance(orderInstance.Values, orderInstance.Values.Date, false, 0, orderInstance.Values.Institution)
                                                          .Where(x => x.Value != 0)];

            var moduleSettings = ModuleSettingBO.Load<TransferOrdersModuleSetting>();
            // The module setting maps a state-machine type key to a profile id stored as text. If
            // the institution has a value for that profile, it becomes the payment due date, and
            // otherwise the module default is used.
            if (moduleSettings.PreloadPayDayForFSMtypeFromProfileId.TryGetValue(orderInstance.Values.TOtemplate.TOtemplateFSMType.TypeKey, out var preloadProfileId))
            {
                var payDay = GetProfileValue(new Guid(preloadProfileId), order.Institution.Id);
                if (!string.IsNullOrEmpty(payDay))
                {
                    orderInstance.Values.PaymentDueDate = payDay;
                }
            }

            if (string.IsNullOrEmpty(orderInstance.Values.PaymentDueDate))
            {
                orderInstance.Values.PaymentDueDate = moduleSettings.DefaultPaymentDueDate;
            }

            var validator = _validationResolver.Resolve<IValidator>(typeof(TOtemplateInstanceBO).FullName);

            // Set before both Validate and ChangeState below.
            orderInstance.StateShiftParameter = constants.ChannelName;

            var validationErrors = new ValidationErrors();
            // Validate runs before forceBloqueado is checked, so validation messages are collected
            // even when blocking is forced.
            var newStateId = !validator.Validate(orderInstance, validationErrors) || forceBloqueado
                                 ? BloqueadoStateId
                                 : EnviadoStateId;

            if (newStateId == BloqueadoStateId)
            {
                var messages = GetMessages(validationErrors, "validationSummary");
                for (var i = 0; i < messages.Count; i++)
                {
                    // Replaces known validator texts with short labels and turns an empty message
                    // into the blocked-customer label. Any other text is kept as it is.
                    messages[i] = messages[i] switch
                    {
                        "Los pedidos directos deben ser mayor o igual a 180€"            => "Fedicom VRN < 180€",
                        "Los pedidos directos deben ser mayor o igual a 200€"            => "Fedicom VRN < 200€",
                        "Pedidos superiores a 2000€ deben enviarse a bloqueado"          => "Fedicom VRN > 2000€",
                        ""                                                               => "Fedicom cliente bloqueado",
                        "El pedido deberá superar los 100€ VRN"                          => "Fedicom VRN < 100€",
                        "Los pedidos directos deben ser mayor o igual a 100€"            => "Fedicom VRN < 100€",
                        "Este pedido debe ir a bloqueado, control Neotigasón"            => "Este pedido contiene Neotigasón",
                        _                                                                => messages[i]
                    };
                }

                var note = string.Join(Environment.NewLine, messages);
                if (!string.IsNullOrWhiteSpace(note))
                {
                    // Prepended, so the blocking reasons come before any earlier note.
                    orderInstance.Values.Note = note + Environment.NewLine + orderInstance.Values.Note;
                }
            }

            var fentanilProducts = orderInstance.TOvaluesProducts.Where(i => i.Product.Brand.Id == FentaniloBrandId).ToList();
            if (constants == ZalrolinEsConstants.Fedicom || constants == ZalrolinEsConstants.FedicomV3) // fedicom
            {
                // The split happens only when some, but not all, products belong to the brand, so
                // an order made entirely of that brand stays whole. For example, with five rows of
                // which two are of the brand, a new blocked order gets those two rows and the
                // original keeps three.
                if (TransferTemplates.Contains(orderInstance.Values.TOtemplate.Id) && fentanilProducts.Any() && fentanilProducts.Count < orderInstance.TOvaluesProducts.Count) // separate transfer template fentanil items
                {
                    var fentanilOrder = new TOtemplateInstanceBO();
                    fentanilOrder.Values.CloneFrom = orderInstance.Values;
                    fentanilOrder.Values.Clone();
                    fentanilOrder.Values.State = new TOtemplateInstanceStateTypeVO {Id = BloqueadoStateId};
                    fentanilOrder.Values.TONumber = orderInstance.Values.TONumber;
                    fentanilOrder.Values.Owner = orderInstance.Values.Owner;
                    fentanilOrder.Values.Profitability = orderInstance.Values.Profitability;
                    fentanilOrder.TOvaluesProducts = fentanilProducts;
                    fentanilOrder.Values.Note = "Este pedido contiene Fentanilo.";

                    foreach (var item in fentanilProducts)
                    {
                        orderInstance.TOvaluesProducts.Remove(item);
                        // A fresh Id marked dirty makes the moved rows save as new rows under the
                        // cloned order rather than update the original's rows.
                        item.Id = Guid.NewGuid();
                        item.SetDirty();
                    }

                    var errors = new ValidationErrors();
                    // The brand order is saved before the original, whose note then records that
                    // items were moved out.
                    fentanilOrder.SaveWithItems(false, null, new TelsaVio.Core.Values.UserVO { LoginName = _securityService.CurrentUser.Login }, out var errorsOut);

                    orderInstance.Values.Note = "Este pedido contenía Fentanilo. " + Environment.NewLine + orderInstance.Values.Note;
                    orderInstance.SaveWithItems(false, null, new TelsaVio.Core.Values.UserVO { LoginName = _securityService.CurrentUser.Login }, out errorsOut);
                }
            }


            // The original order moves to the state chosen above even after a split. The split-off
            // order was created directly in Bloqueado.
            orderInstance.ChangeState(new MachineStateVO(newStateId), new TelsaVio.Core.Values.UserVO { LoginName = _securityService.CurrentUser.Login });

            return newStateId;
        }
        catch (Exception e)
        {
            Log.Error(e, "Unable to validate an active {Channel} order {Id}", constants.ChannelName, order.Id);
            return order.State.Id;
        }
    }

    private static decimal GetNetto(TransferOrderDto order)
    {
        // Subtracts both line discounts additively, then applies the order discount. For example,
        // unit price 10, amount 3, discounts 10% and 5% give 30 × 0.85 = 25.5, and a 20% order
        // discount gives 20.4.
        return order.Items.Where(i => i.Amount != 0).Sum(i => i.UnitPrice * i.Amount * (1 - i.Discount / 100m - i.DiscountNoleg / 100m)) * (1 - order.AppliedDiscount / 100m);
    }


    /// <summary>
    /// The duplicate check runs even when previousSuccess is false, so the order is still recorded
    /// in memory. The state becomes ErrorStateId after an earlier failure, DuplicityStateId for a
    /// duplicate and CorrectStateId otherwise. An order with no items returns false, adding the
    /// low-value letter only when it has no distributor. Validation errors give false, while
    /// warnings are only appended to the message. True can still come with a duplicate message in
    /// errorMessage.
    /// </summary>
    public bool Validate(ZalrolinEsConstants constants, TransferOrderDto order, bool previousSuccess, out string errorMessage)
    {
        var duplicity = CheckDuplicity(order, out errorMessage);

        order.State = new DramerexTypeDto(previousSuccess
                                         ? duplicity
                                               ? constants.DuplicityStateId
                                               : constants.CorrectStateId
                                         : constants.ErrorStateId);

        if (!order.Items.Any())
        {
            if (!order.DistributorId.HasValue)
            {
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage += Environment.NewLine;
                }

                errorMessage += @"Estimado cliente,

Le pedimos disculpas.
El Pedido Directo que nos acaba de enviar
tiene un valor neto inferior a 200 Euros y 
no podemos tramitarlo.

Los pedidos de menor importe nos los puede enviar a través
de un Pedido Transfer.

Por favor, si tiene alguna duda puede ponerse en contacto
con su delegado o con nuestro departamento de atención al 
cliente en el teléfono 91 555 00 00.

Reciba un amable saludo,
Laboratorio Dramelix.";
            }

            return false;
        }

        // Calculation runs before the validator, which therefore checks the calculated order.
        _orderService.Calculate(order, "TOImportCalculator");

        var validator = _validationResolver.Resolve<IValidator>("FedicomOrderValidation");

        var errors = new ValidationErrors();
        if (!validator.Validate(order, errors))
        {
            // The per-line dumps are built only when debug logging is on.
            if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
            {
                foreach (var p in order.Items)
                {
                    Log.Debug(
                        $"Product id '{p.Product.Id}', Price: '{p.Price}', Amount: '{p.Amount}', Discount: '{p.Discount}', DiscountNoleg: '{p.DiscountNoleg}'");
                }

                Log.Debug(
                    $"Order applied discount: '{order.AppliedDiscount}', netto: '{GetNetto(order)}");
            }

            var success = true;
            var error = GetMessages(errors, "error");

            if (error.Any())
            {
                success = false;
            }

            var warnings = GetMessages(errors, "warning");
            if (warnings.Any())
            {
                error.AddRange(warnings);
                // A duplicate keeps its duplicate state. Otherwise, when the constants say so,
                // warnings move the order to the error state even though the method still returns
                // true.
                if (!duplicity && constants.WarningsToErrorState)
                {
                    order.State.Id = constants.ErrorStateId;
                }
            }

            if (error.Any())
            {
                if (errorMessage != null)
                {
                    errorMessage += Environment.NewLine;
                }

                errorMessage += string.Join(Environment.NewLine, error);
            }

            return success;
        }

        return true;
    }

    private static List<string> GetMessages(IValidationErrors errors, string provider)
    {
        // Message ids serve as the text, with literal "\n" sequences turned into real line breaks.
        return errors.GetErrors(provider).Select(m => m.Id.Replace("\\n", Environment.NewLine)).ToList();
    }

    /// <summary>
    /// Uses the template's entry for the product, or a fresh item if there is none. A hidden or
    /// disabled entry, or a disabled product, returns false before any stock check. Transfer
    /// templates then pass unless the entry is flagged StockOut. Other templates need a stock row,
    /// and stock minus minimum stock (null counts as 0) must cover the amount. For example, stock
    /// 50 with minimum 10 allows 40 but not 41. A null list or a missing row gives false.
    /// </summary>
    public bool IsEnabled(TransferOrderTemplateDto template, ProductDto product, out TransferOrderItemDto toItem, int amount,
                          List<StockInfoDto> stocks)
    {
        var item = template.Items.FirstOrDefault(i => i.ProductId == product.Id) ?? new TransferOrderItemDto { Product = product };
        toItem = item;
        if (!toItem.Visible || !toItem.IsEnabled || !product.Enabled)
        {
            return false;
        }

        // When the first checks pass, this writes the amount onto the template's own item object,
        // not onto a copy.
        toItem.Amount = amount;
        var isTransferTemplate = TransferTemplates.Contains(template.Id);

        StockInfoDto s = null;
        if (!isTransferTemplate)
        {
            s = stocks?.FirstOrDefault(s => s.ProductId == product.Id);
        }

        if (isTransferTemplate)
        {
            return !toItem.StockOut;
        }

        if (s == null)
        {
            return false;
        }

        return s.Stock - s.MinStock.GetValueOrDefault() >= amount;
    }

    /// <summary>
    /// Tries an exact match on EAN or national code according to codeType, and any other type
    /// throws. If that fails, fallbacks apply. A match counts only when exactly one product is
    /// found, so Take(2) returning two means no product.
    /// </summary>
    public static ProductDto FindProduct(string code, ProductIdentifierType codeType)
    {
        Func<ProductDto, string> mapFunc;
        switch (codeType)
        {
            case ProductIdentifierType.Ean:
                mapFunc = dto => dto.Ean;
                break;
            case ProductIdentifierType.Code:
                mapFunc = dto => dto.Sukl;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(codeType), codeType, "Invalid code type");
        }

        var product = Products.ET.FirstOrDefault(p => code == mapFunc(p));
        if (product == null)
        {
            if (code.Length > 10)
            {
                // For codes longer than 10 characters, takes the six characters that come before
                // the last one. For example, "8470001234567" gives "123456", which is compared
                // with the same slice of each product's EAN.
                var nationalCodeFromEan = code.Substring(code.Length - 7, 6);

                var list = Products.ET.Where(p => p.Ean?.Length > 10 && p.Ean.Substring(p.Ean.Length - 7, 6) == nationalCodeFromEan).Take(2).ToList();
                if (list.Count != 1)
                {
                    // Used when the slice is missing or ambiguous. It matches a code that equals a
                    // product EAN without its final character, such as a 12-character code against
                    // a 13-character EAN.
                    list = Products.ET.Where(p => p.Ean?.Length > 10 && p.Ean.Substring(0, p.Ean.Length - 1) == code).Take(2).ToList();
                }

                if (list.Count == 1)
                {
                    product = list[0];
                }
            }

            if (product == null && code.Length < 7)
            {
                var list = Products.ET.Where(p => p.Sukl == code).Take(2).ToList();
                if (list.Count == 1)
                {
                    product = list[0];
                }
            }

            // A seven-character national code is retried without its last character, and only for
            // the Code identifier type.
            if (product == null && codeType == ProductIdentifierType.Code && code.Length == 7)
            {
                var shortCode = code.Substring(0, 6);
                var list = Products.ET.Where(p => p.Sukl == shortCode).Take(2).ToList();
                if (list.Count == 1)
                {
                    product = list[0];
                }
            }
        }

        if (product == null)
        {
            Log.Information("Product {Code} not found", code);
        }

        return product;
    }

    public string GetProfileValue(Guid profileId, Guid ownerId)
    {
        // Returns the first stored value for the profile and owner, or null when there is none.
        return _dynamicValuesService.GetValue(profileId, ownerId)?.FirstOrDefault()?.Value;
    }

    /// <summary>
    /// Returns null and saves nothing when Validate fails. appendMessageToNote appends the
    /// duplicate or warning text to the note with no separator. After saving, it starts the
    /// confirmation email and, for orders without a distributor whose net value is below 200, the
    /// low-value email. With no bus it runs the state action inline. With a bus it publishes a
    /// message only after the transaction commits, so the consumer finds the order saved.
    /// </summary>
    public TransferOrderDto Save(ZalrolinEsConstants constants, TransferOrderDto order, bool previousSuccess, bool appendMessageToNote, out string errorMessage, IMessageBus bus = null, bool forceBloqueado = false)
    {
        if (!Validate(constants, order, previousSuccess, out errorMessage))
        {
            return null;
        }

        if (appendMessageToNote && errorMessage != null)
        {
            order.Note += errorMessage;
        }

        order.Channel = constants.GetChannel();

        var newOrder = _handler.SaveOrder(order, true);

        SendEmail(order, constants, SuccessPrintTemplateId); // fire&forget

        if (!newOrder.DistributorId.HasValue)
        {
            // Computed on the saved order returned by the handler, while both emails are built
            // from the order passed in.
            if (GetNetto(newOrder) < 200)
            {
                SendLowNettoEmail(order, constants);
            }
        }

        if (bus == null) // webservice - old, v2
        {
            var newStateId = PerformActionForStandardOrder(constants, newOrder, forceBloqueado);
            newOrder.State.Id = newStateId;
        }
        else
        {
            bus.PublishWhenTransactionCompletes(new ZalrolinSavedOrderMessage(newOrder.Id, constants));
        }

        return newOrder;
    }

    public void SaveOrder(TransferOrderDto order)
    {
        _handler.SaveOrder(order, true);
    }

    public string GetPharmacySoftwareName(TransferOrderDto order, string pharmacySoftware)
    {
        // Accepts the id as given or left-padded to two characters, so "7" also matches "07".
        // Longer ids are unchanged.
        var padded = pharmacySoftware.PadLeft(2, '0');
        var newSoftware = _orderService.GetImportSettings().PharmacySoftwareMapping.FirstOrDefault(m => m.Id == pharmacySoftware || m.Id == padded)?.Name;

        if (string.IsNullOrEmpty(newSoftware))
        {
            GenericOrderHandler.AppendNote(order, "El código de Sistema de gestión desconocido: " + pharmacySoftware, false);
            return null;
        }

        return newSoftware;
    }

    /// <summary>
    /// Price tiers: up to 91.63 the price is multiplied by 1.501042, up to 200 it gains 45.91, up
    /// to 500 it gains 50.91, and above that 55.91. VAT adds 4%. For example, 100 gives 145.91, or
    /// 151.7464 with VAT, and 50 gives 75.0521.
    /// </summary>
    public static decimal GetPvp(decimal price, bool withVat = false)
    {
        var pvp = price switch
                  {
                      <= 200 and <= 91.63m => price * 1.501042m,
                      <= 200 => price + 45.91m,
                      <= 500 => price + 50.91m,
                      _ => price + 55.91m
                  };

        return withVat ? pvp * 1.04m : pvp;
    }

    [GeneratedRegex(@"M(3[7-9]|4\d)")]
    private static partial Regex DistributorDirectoCodeRegex();

    /// <summary>
    ///     fire&amp;forget, success doesn't matter
    /// </summary>
    public Task SendEmail(TransferOrderDto order, ZalrolinEsConstants constants, Guid printTemplateId)
    {
        // The subject reads dto.Channel and dto.Institution, so both must be set first, as Save
        // does by setting Channel before this call. The PDF is rendered with the given print
        // template.
        return SendEmailInternal(order, constants.TemplateName, dto => dto, (nevent, dto) =>
        {
            nevent.Subject = $"Su pedido {dto.Channel.Name} ha sido recibido por el Laboratorio Dramelix + {dto.Institution.Name}";

            // When this setting is on, a fixed internal recipient list replaces the pharmacy.
            if (constants.SendEmailsToOperatorsInstead)
            {
                nevent.To.Add(EmailAddress.Create("operator1@orders.example"));
                nevent.To.Add(EmailAddress.Create("operator2@orders.example"));
                nevent.To.Add(EmailAddress.Create("operator3@orders.example"));
                nevent.To.Add(EmailAddress.Create("operator4@orders.example"));
            }
            else
            {
                AppendPharmacyRecepient(nevent, dto);
            }

            var attachment = PrintOrder(dto, printTemplateId);
            if (attachment != null)
            {
                nevent.Attachments = new List<AttachmentDto> { attachment };
            }
        }, constants.SendEmailsSync);
    }

    /// <summary>
    /// Runs on a thread-pool task and returns the task. The current user is read on the calling
    /// thread, because the task opens its own async-local scope, user scope and NHibernate session
    /// scope. Exceptions are logged and never reach the caller, and the scopes are disposed in
    /// every case. With sendSync the caller blocks until the task ends.
    /// </summary>
    private Task SendEmailInternal<T>(TransferOrderDto order, string eventName, Func<TransferOrderDto, T> prepareModel, Action<EmailNotificationEvent, T> prepareEmail, bool sendSync)
    {
        Log.Information("Sending email template: '{Name}' for order: {Number}", eventName, order.OrderNumber);

        var user = _securityService.CurrentUser;
        GeoUnitsTree.ET.Data.ToList(); // initialize before new thread

        var task = Task.Run(() =>
        {
            Welvolor.Spring.AsyncLocalStorage.BeginScope();

            IList<IDisposable> sessions = null;

            try
            {
                sessions = PrepareSessions(user);

                var nevent = (EmailNotificationEvent)_notification.GetEvent(eventName);
#pragma warning disable CS0618 // Type or member is obsolete
                // Starts with an empty recipient list, so prepareEmail adds every recipient it
                // needs.
                nevent.To = new List<EmailAddress>();
#pragma warning restore CS0618 // Type or member is obsolete

                // The model is built inside the task, so its lookups (such as the
                // organisation-structure calls) run under the scopes opened above.
                var model = prepareModel(order);
                prepareEmail(nevent, model);
                _notification.Notify(nevent, model);
            }
            catch (Exception e)
            {
                Log.Error(e, "Can't send email");
            }
            finally
            {
                if (sessions != null)
                {
                    foreach (var s in sessions)
                    {
                        s.Dispose();
                    }
                }
            }
        });

        if (sendSync)
        {
            task.ConfigureAwait(false);
            task.Wait();
        }

        return task;
    }

    public IList<IDisposable> PrepareSessions(UserDto currentUser)
    {
        // Assigns a static factory that is shared process-wide before creating the user scope. The
        // caller owns both returned scopes and must dispose them.
        BaseUserScopeFactory.Factory = _userScopeFactory;
        var userScope = BaseUserScopeFactory.Factory.CreateScope(currentUser);
        var sessionScope = new SessionScope(_sessionFactory, null, false, SessionScopeSettings.FLUSHMODE_DEFAULT, true);

        return [userScope, sessionScope];
    }

    private void AppendPharmacyRecepient(EmailNotificationEvent nevent, TransferOrderDto order)
    {
        var pharmacyEmail = order.Institution.Address.EmailWork;
        // The pharmacy is emailed only when it has a work email and its profile value is exactly
        // "Enviar mail".
        if (!string.IsNullOrWhiteSpace(pharmacyEmail) && GetProfileValue(EmailToPharmacyProfileId, order.Institution.Id) == "Enviar mail")
        {
            nevent.To.Add(EmailAddress.Create(pharmacyEmail));
        }
    }

    private Task SendLowNettoEmail(TransferOrderDto order, ZalrolinEsConstants constants)
    {
        // The model names the order owner's representative and the first manager found for them.
        // Recipients are the pharmacy (when allowed), the representative and the manager, each
        // added only when an email is present.
        return SendEmailInternal(order, "AUTO_LOW_NETTO_EMAIL", dto =>
        {
            var rep = _orgStructureService.GetEmployee(order.Owner);
            var manId = _orgStructureService.FindManagers(rep.Id).FirstOrDefault();
            // FindManagers yields Guids, so FirstOrDefault returns Guid.Empty when there is no
            // manager, and that case leaves the manager fields null.
            EmployeeDto areaMan = manId != Guid.Empty ? _orgStructureService.GetEmployee(userid: manId) : null;

            return new EmailNotificationModel
            {
                AreaManName = areaMan?.PrintName,
                ChannelName = constants.ChannelName,
                OrderNumber = order.OrderNumber,
                InstitutionName = order.Institution.Name,
                RepName = rep.PrintName,
                RepPhone = rep.Phone,
                RepEmail = rep.Email,
                AreaManEmail = areaMan?.Email
            };
        }, (email, model) =>
        {
            AppendPharmacyRecepient(email, order);

            if (!string.IsNullOrWhiteSpace(model.RepEmail))
            {
                email.To.Add(model.RepEmail.ToEmail());
            }

            if (!string.IsNullOrWhiteSpace(model.AreaManEmail))
            {
                email.To.Add(model.AreaManEmail.ToEmail());
            }
        }, constants.SendEmailsSync);
    }

    private AttachmentDto PrintOrder(TransferOrderDto order, Guid printTemplateId)
    {
        // The template parser renders the order to bytes, which are attached as a PDF named after
        // the order number.
        var data = _templateParser.PrintOrder(order, printTemplateId);

        return new AttachmentDto
        {
            ContentType = "application/pdf",
            Data = data,
            Name = order.OrderNumber + ".pdf"
        };
    }

    /// <summary>
    /// Fills the header of a Fedicom order. The distributor code is first translated through the
    /// equivalence list, matched on code plus NIF ignoring case, and otherwise kept as is. Every
    /// step runs even after an earlier failure, so all their notes build up on the order.
    /// errorMessage holds the customer letter only when the distributor step fails, and an unknown
    /// pharmacy software also makes the result false.
    /// </summary>
    public bool CreateOrder(FedOrder order, string nif, string orderNumber, TransferOrderDto orderDto, out string errorMessage)
    {
        var distrCode = order.DistributorCode;
        var success = true;

        orderDto.Imported_DistributorCode
            = _orderService.GetImportSettings().FedicomEquivalenceList.FirstOrDefault(x => x.Fve == distrCode && x.Nif.Equals(order.Nif, StringComparison.InvariantCultureIgnoreCase))?.Fedicom
              ?? distrCode;

        orderDto.Date = order.Date.ToUtcDate();
        // &= does not short-circuit, so SetOwner runs even when the institution was not found.
        success &= SetInstitution(orderDto, nif);
        success &= SetOwner(orderDto);

        SetOrderNumber(orderDto, orderNumber);
        var distrSuccess = SetTemplate(orderDto);
        var codeSuccess = SetDistributor(orderDto);
        // The template and distributor results were already computed above, so && here only
        // combines them.
        success = success && distrSuccess && codeSuccess;

        errorMessage = codeSuccess ? null : @"Estimado cliente,

Le pedimos disculpas.
El Pedido que nos acaba de enviar
no está correctamente configurado 
y no podemos tramitarlo.

Los pedidos de menor importe nos los puede enviar a través
de un Pedido Transfer.

Por favor, si tiene alguna duda puede ponerse en contacto
con su delegado o con nuestro departamento de atención al 
cliente en el teléfono 91 555 00 00.

Reciba un amable saludo,
Laboratorio Dramelix.";
        orderDto.Imported_PharmacySoftware = GetPharmacySoftwareName(orderDto, order.PharmacySoftware);
        success = success && orderDto.Imported_PharmacySoftware != null;

        return success;
    }

    /// <summary>
    /// Needs Template and Imported_PharmacySoftware set beforehand. Products that cannot be found
    /// are skipped without a note. Each item starts from the template's entry for the product,
    /// which carries its template settings, or from a fresh item. The method returns false only
    /// when the software has no identifier mapping.
    /// </summary>
    public bool CreateItems(FedOrder order, TransferOrderDto orderDto)
    {
        var finalSuccess = true;

        var productIdentifier = GetProductIdentifier(orderDto);
        if (!productIdentifier.HasValue)
        {
            return false;
        }

        orderDto.Items ??= [];

        foreach (var item in order.Items)
        {
            var product = FindProduct(item.ProductCode, productIdentifier.Value);

            if (product == null)
            {
                continue;
            }

            //fedicom orders sends only disabled items from templates
            var toItem = orderDto.Template.Items.FirstOrDefault(i => i.ProductId == product.Id) ?? new TransferOrderItemDto { Product = product };
            // newItem is the same object as the template's entry, so its Amount is written into
            // the template as well, and only the clone goes into the order.
            var newItem = toItem;
            newItem.Amount = item.Amount;

            orderDto.Items.Add(newItem.DeepClone()); // new GUID needed
        }

        return finalSuccess;
    }

    /// <summary>
    /// First stage for Pedido requests. It looks up the institution directly by Ico, falling back
    /// to the unknown one, and sets the channel, the software from the warehouse code, and the
    /// date, using today when parsing fails. The generated order number is written back into
    /// pedido.NumeroPedido. The number is built from this institution's Ico, even if CreatePedido
    /// later resolves a different institution.
    /// </summary>
    public TransferOrderDto CreatePedidoInit(Pedido pedido, string nif)
    {
        var order = new TransferOrderDto { Items = [] };

        order.Institution = GetInstitution(nif) ?? _unknownInstitution.Value;
        order.Channel = ZalrolinEsConstants.FedicomV3.GetChannel();
        order.Imported_PharmacySoftware = GetPharmacySoftwareName(order, pedido.CodigoAlmacenServicio);

        order.InstitutionId = order.Institution.Id;
        order.Date = DateTime.TryParseExact(pedido.FechaServicio, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : DateTime.Today;
        order.Date = order.Date.ToUtcDate();

        SetOrderNumber(order, pedido.NumeroPedidoOrigen);

        pedido.NumeroPedido = order.OrderNumber;

        return order;
    }

    /// <summary>
    /// Resolves the institution again by client code, which may replace the one set in
    /// CreatePedidoInit. An unknown client adds an error tuple. That failure does not lower the
    /// result on its own, but the unknown institution then makes SetOwner fail. The equivalence
    /// lookup here compares NIF case-sensitively, unlike CreateOrder.
    /// </summary>
    public bool CreatePedido(Pedido pedido, TransferOrderDto order, out List<Tuple<string, string>> errors)
    {
        errors = [];
        if (!SetInstitution(order, pedido.CodigoCliente))
        {
            errors.Add(new Tuple<string, string>("PED-ERR-002", "El parámetro “codigoCliente” desconocido"));
        }

        var success = SetOwner(order);
        order.Imported_DistributorCode = _orderService.GetImportSettings().FedicomEquivalenceList.FirstOrDefault(x => x.Fve == pedido.TipoPedido && x.Nif == pedido.CodigoCliente)?.Fedicom ?? pedido.TipoPedido;
        success &= SetTemplate(order);

        var success2 = SetDistributor(order);
        success = success && success2;

        return success;
    }

    /// <summary>
    /// Clears any existing items, then builds them like CreateItems. A line whose quantity has no
    /// value throws, because Cantidad.Value is read directly.
    /// </summary>
    public bool CreatePedidoItems(Pedido order, TransferOrderDto orderDto)
    {
        orderDto.Items = [];
        var finalSuccess = true;

        var productIdentifier = GetProductIdentifier(orderDto);
        if (!productIdentifier.HasValue)
        {
            return false;
        }

        foreach (var item in order.Lineas)
        {
            var product = FindProduct(item.CodigoArticulo, productIdentifier.Value);

            if (product == null)
            {
                continue;
            }

            //fedicom orders sends only disabled items from templates
            var toItem = orderDto.Template.Items.FirstOrDefault(i => i.ProductId == product.Id) ?? new TransferOrderItemDto { Product = product };
            var newItem = toItem;
            newItem.Amount = item.Cantidad.Value;

            orderDto.Items.Add(newItem.DeepClone()); // new GUID needed
        }

        return finalSuccess;
    }


    /// <summary>
    /// Queries active institutions with the address fetched in the same query and returns the first
    /// whose Ico equals the NIF. The result is null for a null NIF or when nothing matches, and the
    /// returned DTO includes its address.
    /// </summary>
    public InstitutionDto GetInstitution(string nif)
    {
        if (nif == null)
        {
            return null;
        }

        var institution = _dao.GetActive<Institution>().Fetch(i => i.Address).FirstOrDefault(i => i.Ico == nif);
        if (institution == null)
        {
            return null;
        }

        var dto = institution.CreateDto();
        dto.Address = institution.Address.CreateDto();

        return dto;
    }

    protected bool TryGetDateTime(string s, out DateTime dateTime)
    {
        // True only for text in exactly the day-first DateTimeFormat. Anything else returns false
        // with DateTime's default value.
        return DateTime.TryParseExact(s, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime);
    }
}
