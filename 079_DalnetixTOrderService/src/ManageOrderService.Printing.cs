/*
 * Turns transfer orders into data for other callers: one query lists an institution's recently
 * changed orders with per-product quantity totals, and printing fills an Excel template with an
 * order's data. Print chooses a template, reloads full institution records, builds a placeholder
 * dictionary for the order header and one per item, and logs both at debug level. It then replaces
 * the header placeholders, expands the item rows from a grid marker and exports the workbook as
 * bytes. The order-level builder reads the security service, module settings and dynamic values,
 * while the static item builder reads only the cached price table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.Product.Service;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Templates;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TransferOrder.Common;
using Dalnetix.Common.Business;
using Dalnetix.Tools.Service.Contract;
using Spring.Transaction.Interceptor;
using Dalnetix.Audit.Contract;
using Serilog;
using Dalnetix.Core;
using Newtonsoft.Json;

namespace Dalnetix.TOrder.Service
{
   public partial class ManageOrderService : IManageOrderService
   {
      [Transaction]
      public List<OrderBasicInfoDto> GetLatestOrders(Guid institutionId, DateTime modifiedFrom)
      {
         modifiedFrom = modifiedFrom.ToUtcDate();
         // Only active orders are read, and only the three fields the result needs.
         var res = Dao.GetActive<ToInstance>().Where(i => i.Institution.Id == institutionId && i.Changedate >= modifiedFrom).Select(i => new { i.Id, i.OrderNumber, i.Changedate }).ToList();
         if (!res.Any())
         {
            // An institution with no matching orders gets null rather than an empty list, so
            // callers must check for null.
            return null; 
         }
         var orderIds = res.Select(o => o.Id).ToList();
         // Values for all matched orders are fetched in a single query and split per order in
         // memory below.
         var prods = Dao.GetActive<ToValue>().Where(v => orderIds.Contains(v.ToInstance.Id)).Select(v => new { InstanceId = v.ToInstance.Id, ProductId = v.Product.Id, v.Value }).ToList();

         var ret = new List<OrderBasicInfoDto>();
         foreach (var order in res)
         {
            // An order whose Changedate is null is reported with DateTime.MinValue.
            var orderDto = new OrderBasicInfoDto { OrderNumber = order.OrderNumber, ChangeDate = order.Changedate ?? DateTime.MinValue };
            // Quantities are summed per product within one order: two rows for product P with
            // values 3 and 5 give P → 8. An order with no values gets an empty dictionary.
            orderDto.ProductCounts = prods
               .Where(p => p.InstanceId == order.Id)
               .GroupBy(p => p.ProductId)
               .ToDictionary(g => g.Key, g => g.Sum(p => p.Value));
            ret.Add(orderDto);
         }
         return ret;
      }

      /// <summary>
      /// Each key is a bracketed token found in the template. Add throws ArgumentException on a
      /// repeated key, including a repeated dynamic-field id in the loop below.
      /// </summary>
      private Dictionary<string, object> BuildDictionaryForReplacements(TransferOrderDto order)
      {
         Dictionary<string, object> dict = new Dictionary<string, object>();
         dict.Add("[DELEGADO]", order.OwnerName);
         dict.Add("[FECHA]", order.Date.Date);
         dict.Add("[CREATE_DATE]", order.Date.Date);
         // When no shipping date is set, the order date is used.
         dict.Add("[SHIPPING_DATE]", order.ShippingDate?.Date ?? order.Date.Date);
         dict.Add("[CLIENTE]", order.Institution.Name);
         dict.Add("[DIRECCION]", order.Institution.Address.Line1);
         dict.Add("[TELEFONO]", order.Institution.Address.PhoneWork1);
         dict.Add("[EMAIL]", order.Institution.Address.EmailWork);
         dict.Add("[DATOS_BANCARIOS]", order.Institution.IBAN);
         dict.Add("[POBLACION]", order.Institution.Address.City);
         dict.Add("[PROVINCIA]", order.Institution.Address.Parish);
         dict.Add("[CPOSTAL]", order.Institution.Address.Zip);
         dict.Add("[CIFNIF]", order.Institution.Ico);
         dict.Add("[INST_IDNO1]", order.Institution.Idno1);
         dict.Add("[INST_IDNO2]", order.Institution.Idno2);
         dict.Add("[INST_IDNO3]", order.Institution.Idno3);
         dict.Add("[DISTRIBUTOR]", order.DistributorName);
         dict.Add("[MAYORISTA]", order.DistributorName);
         dict.Add("[OBSERVACIONES]", order.TemplateName);
         dict.Add("[DISTRIBUTOR_INST_CODE]", order.DistribInstCode);
         dict.Add("[NOTE]", order.Note);
         // [DATE] is already a dd/MM/yyyy string, while [FECHA] and [CREATE_DATE] pass a DateTime
         // and leave formatting to the template.
         dict.Add("[DATE]", order.Date.Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
         dict.Add("[TONumber]", order.OrderNumber);

         // With no bill-to institution, none of the B_ keys, [GU], [PI] or [CF] exist in the
         // dictionary.
         if (order.BillToInstitution != null)
         {
            dict.Add("[B_IDNO1]", order.BillToInstitution.Idno1);
            dict.Add("[B_IDNO2]", order.BillToInstitution.Idno2);
            dict.Add("[B_IDNO3]", order.BillToInstitution.Idno3);
            dict.Add("[B_CITY]", order.BillToInstitution.Address.City);
            dict.Add("[B_ZIP]", order.BillToInstitution.Address.Zip);
            // The geo unit is looked up in the cached tree, and [GU] shows its parent's name, or
            // an empty string if either is missing.
            var gu = AbstractEnumerationTable<GeoUnitsTree, GeoUnitTreeDto>.ET[order.BillToInstitution.Address.GeoUnit.Id];
            dict.Add("[GU]", gu == null || gu.Parent == null ? string.Empty : gu.Parent.Name);
            dict.Add("[PI]", order.BillToInstitution.Dic);
            dict.Add("[B_NAME]", order.BillToInstitution.Name);
            dict.Add("[B_STREET]", order.BillToInstitution.Address.Line1);
            dict.Add("[CF]", order.BillToInstitution.Ico);
            dict.Add("[B_EMAIL]", order.BillToInstitution.Address.EmailWork);
            dict.Add("[B_TELEFONO]", order.BillToInstitution.Address.PhoneWork1);
         }

         // When ship-to equals bill-to, the S_ values are null and [S_GU] is empty, so the
         // shipping block prints blank instead of repeating the billing data.
         var isSame = order.Institution.Equals(order.BillToInstitution);
         dict.Add("[S_IDNO1]", isSame ? null: order.Institution.Idno1);
         dict.Add("[S_IDNO2]", isSame ? null : order.Institution.Idno2);
         dict.Add("[S_IDNO3]", isSame ? null : order.Institution.Idno3);
         dict.Add("[S_NAME]", isSame ? null : order.Institution.Name);
         dict.Add("[S_STREET]", isSame ? null : order.Institution.Address.Line1);
         dict.Add("[S_CITY]", isSame ? null : order.Institution.Address.City);
         dict.Add("[S_ZIP]", isSame ? null : order.Institution.Address.Zip);
         var shippingGu = AbstractEnumerationTable<GeoUnitsTree, GeoUnitTreeDto>.ET[order.Institution.Address.GeoUnit.Id];
         dict.Add("[S_GU]", isSame || shippingGu== null || shippingGu.Parent==null ? string.Empty: shippingGu.Parent.Name);
         // Unlike [SHIPPING_DATE], this uses the full date value and formats it as a string.
         dict.Add("[S_DATE]", (order.ShippingDate ?? order.Date).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));

         dict.Add("[OWNER]", order.OwnerName);
         // The owner's user record is loaded only to supply the phone and email below.
         var owner = SecurityService.GetUser(order.Owner);
         dict.Add("[OWNER_PHONE]", owner.Phone);
         dict.Add("[OWNER_EMAIL]", owner.Email);
         // No culture is passed, so the day and month names follow the current thread culture.
         dict.Add("[PRINT_DATE]", DateTime.Today.ToString("dddd, dd MMMM yyyy"));

         dict.Add("[PAYMENT_TYPE]", order.PaymentDueDate);
         dict.Add("[PHARMACIST]", order.PharmacistName);
         dict.Add("[PHARMACIST_EMAIL]", order.PharmacistEmail);
         dict.Add("[ORDER_STATUS]", order.State.Name);
         dict.Add("[COOPERATIVE]", order.DistribInstCode);

         var setting = GetModuleSetting();
         // The order's own FSM type wins, and the template's FSM type is the fallback.
         var fsmTypeId = order.FSMType != null ? order.FSMType.Id : order.Template?.FSMType?.Id;
         // This is null when no configured FSM type matches, and then no DF_ keys are added.
         var allowedDFitemIds = setting.FSMtypes.FirstOrDefault(x => x.Id == fsmTypeId)?.UiSettings.ProfileIdToShowOnTODetail;
         if (allowedDFitemIds != null)
         {
            foreach (var itemId in allowedDFitemIds)
            {
               // Only the first value stored for the institution is used. Item id 42 with a value
               // produces the key "[DF_42]".
               var value = MaintainDynamicValuesService.GetValue(itemId, order.InstitutionId).FirstOrDefault();
               if (value != null)
               {
                  dict.Add("[DF_" + value.ItemId.ToString() + "]", value.Value);
               }
            }
         }

         return dict;
      }



      /// <summary>
      /// Builds the placeholder map for one order line and is applied once per item by Print.
      /// </summary>
      private static Dictionary<string, object> BuildDictionaryForReplacements(TransferOrderItemDto item)
      {
         Dictionary<string, object> dict = new Dictionary<string, object>()
         {
            { "[ITEM_IDNO1]", item.Product.Idno1 },
            { "[ITEM_IDNO2]", item.Product.Idno2 },
            { "[ITEM_IDNO3]", item.Product.Idno3 },
            { "[ITEM_NAME]", item.Product.Name },
            { "[ITEM_EAN]", item.Product.Ean },
            { "[ITEM_SUKL]", item.Product.Sukl },
            { "[ITEM_LINK]", item.Product.Link },
            { "[ITEM_DESC]", item.Product.Description }
         };
         dict.Add("[ITEM_BRAND_NAME]", item.Product.Brand?.Name);
         dict.Add("[ITEM_AMOUNT]", item.Amount);
         dict.Add("[ITEM_UNITPRICE]", item.UnitPrice);
         // Free pieces are not counted: unit price 2.50 × amount 4 gives 10.00.
         dict.Add("[ITEM_TOTALPRICE]", item.UnitPrice * item.Amount);
         dict.Add("[ITEM_FREEPIECES]", item.FreePieces);
         // Discounts are held as percentages and emitted as fractions, so 15 becomes 0.15.
         dict.Add("[ITEM_DISCOUNT]", item.Discount / 100.0M);
         dict.Add("[ITEM_DISCOUNT2]", item.DiscountNoleg / 100.0M);
         dict.Add("[ITEM_SAP]", item.Product.Sap);
         dict.Add("[ITEM_UNITS]", item.Product.Units);
         // Both discounts are subtracted from 100 together: unit price 10 with discounts 15 and 5
         // gives 10 × 80 / 100 = 8.
         dict.Add("[ITEM_DISCOUNT_PRICE]", (item.UnitPrice * (100M - item.Discount - item.DiscountNoleg)) / 100.0M);

         ProductPricesKey key = new ProductPricesKey(ProductPriceTypes.RecommendedRetailPrice.Id, false);
         // A product with no recommended retail price entry gets 0.
         var retailPrice = ProductPrices.ET[key].FirstOrDefault(p => p.ProductId == item.ProductId)?.Price ?? 0;
         dict.Add("[RETAIL_PRICE]", retailPrice);
         return dict;
      }

      [Transaction(ReadOnly = true)]
      public byte[] Print(TransferOrderDto order, Guid? templateId = null)
      {
         // The template comes from the order's TemplateId or the explicit templateId. When none is
         // found, no workbook is opened and null is returned.
         var template = GetPrintTemplate(order.TemplateId, templateId);
         if (template == null)
         {
            return null;
         }
         var xls = Tools.Service.Contract.ExcelHelper.Open();
         xls.Load(template);
         // The institution is reloaded by id so the address and identifier fields read by the
         // dictionary builder are filled. The first returned detail is used.
         order.Institution =

               InstitutionSearchService.GetInstitutionDetail(order.InstitutionId, null, false, false, false)[0]
            .Institution;
         if (order.BillToInstitution != null)
         {
            // The bill-to institution is reloaded only when one is set, which keeps the null check
            // in the builder meaningful.
            order.BillToInstitution =
               InstitutionSearchService.GetInstitutionDetail(
                   order.BillToInstitution.Id,
                   null,
                   false,
                   false,
                   false)[0].Institution;
         }

         var list = BuildDictionaryForReplacements(order);
         Log.Information("Replacing order placeholders");
         if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
         {
            // Braces are doubled because Serilog reads single braces in a message template as
            // property placeholders.
            Log.Debug(JsonConvert.SerializeObject(list).Replace("{", "{{").Replace("}", "}}"));
         }

         // Header placeholders are replaced before the item rows are expanded.
         xls.ReplacePlaceholders(list);

         // The method group resolves to the static item overload because the elements are
         // TransferOrderItemDto.
         var list2 = order.Items.Select(BuildDictionaryForReplacements).ToList();
         Log.Information("Replacing item placeholders");
         if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
         {
            Log.Debug(JsonConvert.SerializeObject(list2).Replace("{", "{{").Replace("}", "}}"));   
         }

         // Item rows are generated at the [GRID_START] marker, one dictionary per row.
         xls.ReplaceItemPlaceholders(list2, "[GRID_START]");
         Log.Information("Saving workbook to byte[]");
         // The template variable is reused to hold the exported workbook bytes.
         template = xls.Export();
         return template;
      }
   }
}
