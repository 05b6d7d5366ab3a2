/*
 * Extension methods that map transfer-order domain entities to service DTOs: order instances,
 * order lines, catalogue items, templates, ratios, module settings, deliveries and change logs.
 * Most methods build a new DTO from one entity and turn references into ids, and nested entities
 * go through further CreateDto overloads. Missing optional values get defaults: absent navigation
 * ids stay null, nullable amounts become 0, a missing maximum discount becomes 99.99, and missing
 * enabled or visible flags become true. PopulateDto and PopulateToItemGroup do not create a DTO.
 * They write catalogue-item settings into an existing line DTO.
 */
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using System.Collections.Generic;
using System.Linq;
using Ratio = Dalnetix.TOrder.Service.Contract.Dto.Ratio;

namespace Dalnetix.TOrder.Service.Dto.Helper
{
    public static class TransferOrderExt
    {
        /// <summary>
        /// Flattens an order instance into its DTO. Institution, Owner and State are read without
        /// null checks, so the entity must have them loaded. Other references map to null when they
        /// are absent.
        /// </summary>
        public static TransferOrderDto CreateDto(this ToInstance obj)
        {
            // TemplateId and MotivationTypeId use Guid.Empty instead of null when the reference is
            // missing. FSMType needs both a template and its FSM type. A null AppliedDiscount
            // gives AppliedDiscount 0 with IsAppliedDiscountNull true, so a stored 0 can be told
            // apart from no value. AppliedDiscount2 also falls back to 0 but has no such flag.
            return new TransferOrderDto()
            {
                Id = obj.Id,
                Date = obj.Date,
                DistributorId = obj.Distributor?.Id,
                SecondDistributorId = obj.SecondDistributor?.Id,
                DistributorEmail = obj.Email,
                InstitutionId = obj.Institution.Id,
                BillToInstitutionId = obj.BillToInstitution?.Id,
                Note = obj.Note,
                Note2 = obj.Note2,
                Owner = obj.Owner.Id,
                OwnerName = obj.Owner.Name,
                OwnerLastName = obj.Owner.Person?.LastName,
                State = obj.State.CreateDto(),
                FSMType = obj.ToTemplate != null && obj.ToTemplate.FsmType != null ? obj.ToTemplate.FsmType.CreateDto() : null,
                TemplateId = obj.ToTemplate != null ? obj.ToTemplate.Id : System.Guid.Empty,
                PharmacistName = obj.PharmacistName,
                PharmacistEmail = obj.PharmacistEmail,
                DistribInstCode = obj.InstDistribCode,
                SecondDistribInstCode = obj.SecondInstDistribCode,
                ShippingDate = obj.ShippingDate,
                OrderNumber = obj.OrderNumber,
                MaximalDiscount = obj.MaximalDiscount,
                AppliedDiscount = obj.AppliedDiscount ?? 0m,
                AppliedDiscount2 = obj.AppliedDiscount2 ?? 0,
                IsAppliedDiscountNull = obj.AppliedDiscount == null,
                TotalPrice = obj.TotalValue,
                ParentOrderId = obj.ParentOrder != null ? obj.ParentOrder.Id : null,
                PaymentDueDate = obj.PaymentDueDate,
                IsCollected = obj.IsCollected,
                MotivationTypeKey = obj.MotivationType == null ? null : obj.MotivationType.Key,
                MotivationTypeId = obj.MotivationType == null ? System.Guid.Empty : obj.MotivationType.Id,
                MotivationTypeName = obj.MotivationType == null ? null : obj.MotivationType.Name,
                AddDate = obj.Adddate,
                DistributorOrderNumber = obj.DistributorOrderNumber,
                Profitability = obj.Profitability,
                Promoted = obj.Promoted,
                PromoPackageId = obj.PromoPackageId,
                Priority = obj.Priority,
                Imported_DistributorCode = obj.Imported_DistributorCode,
                Imported_PharmacySoftware = obj.Imported_PharmacySoftware,
                ExternalId = obj.ExternalId,
                Deffered = obj.Deffered,
                DeliveryStatus = obj.DeliveryStatus == null ? null : obj.DeliveryStatus.CreateDto(),
                PaymentType = obj.PaymentType == null ? null : obj.PaymentType.CreateDto(),
                Channel = obj.Channel == null ? null : obj.Channel.CreateDto(),
                Platform = obj.Platform == null ? null : obj.Platform.CreateDto(),
                NegativePlatform = obj.NegativePlatform
            };
        }

        /// <summary>
        /// Maps one order line. Price is the line total, unit price times amount, while UnitPrice
        /// keeps the per-piece price. For example, a unit price of 2.50 and an amount of 4 give a
        /// Price of 10.00. Nullable discounts, returns, free pieces, cash discount and profit
        /// become 0 through GetValueOrDefault. Missing distributor action codes become empty
        /// strings rather than null.
        /// </summary>
        public static TransferOrderItemDto CreateDto(this ToValue obj)
        {
            // PrefferedRatio is built only when a sales discount is linked, and it copies that
            // discount's paid and free piece counts. Without a sales discount it stays null.
            return new TransferOrderItemDto()
            {
                Id = obj.Id,
                Amount = obj.Value,
                Price = obj.Price * obj.Value,
                UnitPrice = obj.Price,
                Currency = obj.Currency,
                Discount = obj.Discount.GetValueOrDefault(),
                DiscountNoleg = obj.DiscountNonleg.GetValueOrDefault(),
                Discount3 = obj.Discount3.GetValueOrDefault(),
                DiscountNolegEdited = obj.DiscountNolegEdited,
                ReturnPieces = obj.ReturnPieces.GetValueOrDefault(),
                ReturnPrice = obj.ReturnPrice.GetValueOrDefault(),
                FreePieces = obj.FreePieces.GetValueOrDefault(),
                CashDiscount = obj.CashDiscount.GetValueOrDefault(),
                ItemId = obj.ToItem?.Id,
                DistributorActionCode = obj.DistributorActionCode ?? "",
                SalesDiscountId = obj.SalesDiscount?.Id,
                DistributorActionCode2 = obj.DistributorActionCode2 ?? "",
                SalesDiscountId2 = obj.SalesDiscount2?.Id,
                DeliveryStatusId = obj.DeliveryStatus?.Id,
                PrefferedRatio = obj.SalesDiscount is null ? null : new Ratio
                {
                    Paid = obj.SalesDiscount?.PaidPieces,
                    Free = obj.SalesDiscount?.FreePieces
                },
                Profit = obj.Profit.GetValueOrDefault(),
                StoredDiscount = obj.StoredDiscount,
                Pieces2 = obj.Pieces2,
                Pieces3 = obj.Pieces3,
                Pieces4 = obj.Pieces4,
                Voucher = obj.Voucher,
                VoucherDate = obj.VoucherDate,
                VoucherReportedByPharmacy = obj.VoucherReportedByPharmacy
            };
        }

        /// <summary>
        /// Copies catalogue-item settings onto an existing line DTO. This overwrites MaxDiscount,
        /// DefaultDiscount, Currency, the enabled, visible and stock flags and SortOrder, whatever
        /// values the DTO held before.
        /// </summary>
        public static void PopulateDto(this ToItem item, TransferOrderItemDto dto)
        {
            // MaxDiscount and MaxDiscountBySalesDiscount both start from the item's MaxDiscount.
            // An item with none gets 99.99 in both.
            dto.MaxDiscount = item.MaxDiscount ?? 99.99m;
            dto.DefaultDiscount = item.DefaultDiscount;
            dto.MaxDiscountBySalesDiscount = item.MaxDiscount ?? 99.99m;
            // UseInFinancialBonus is false when the item has no Settings.
            dto.UseInFinancialBonus = item.Settings != null && item.Settings.UseInFinancialBonus;
            // Ratios are set only when SettingsConfiguration is non-empty and Settings holds at
            // least one ratio. Otherwise AvailableRatios and HasRatios keep whatever the DTO
            // already had.
            if (!string.IsNullOrEmpty(item.SettingsConfiguration) && item.Settings != null && item.Settings.Ratios != null && item.Settings.Ratios.Count > 0)
            {
                // Each domain ratio is converted through the Ratio overload further down.
                dto.AvailableRatios = item.Settings.Ratios.Select(x => x.CreateDto()).ToList();
                dto.HasRatios = true;
                dto.HasRatios = true;
            }
            
            dto.Currency = item.Currency;
            // Missing Enabled or Visible means the item counts as enabled and visible; missing
            // StockOut means not stocked out.
            dto.IsEnabled = item.Enabled.GetValueOrDefault(true);
            dto.Visible = item.Visible.GetValueOrDefault(true);
            dto.StockOut = item.StockOut.GetValueOrDefault(false);
            dto.SortOrder = item.Sorder;
        }

        /// <summary>
        /// Assigns the group DTO only when the item has a group. Without one, the DTO's Group keeps
        /// its previous value and is not cleared.
        /// </summary>
        public static void PopulateToItemGroup(this ToItem item, TransferOrderItemDto dto)
        {
            if (item.Group != null)
                dto.Group = item.Group.CreateDto();
        }

        /// <summary>
        /// Maps a template. TemplateType must be loaded, because it is converted and its Id is read
        /// twice without a check. IsLocked and IsDynamic compare that Id with the Locked and
        /// Dynamic entries of the transfer-order type table. A missing ValidTo becomes
        /// DateTime.MaxValue, so a template without an end date compares as valid for any date.
        /// </summary>
        public static TransferOrderTemplateDto CreateDto(this ToTemplate obj)
        {
            return new TransferOrderTemplateDto()
            {
                Id = obj.Id,
                Type = obj.TemplateType.CreateDto(),
                Name = obj.Name,
                IsLocked = obj.TemplateType.Id == Contract.ET.TransferOrderTypes.Locked.Id,
                IsDynamic = obj.TemplateType.Id == Contract.ET.TransferOrderTypes.Dynamic.Id,
                FSMTypeKey = obj.FsmType == null ? null : obj.FsmType.Key,
                ValidTo = obj.ValidTo ?? System.DateTime.MaxValue,
            };
        }

        /// <summary>
        /// Builds a line DTO directly from a catalogue item. Amount starts at the item's
        /// DefaultValue, and Price is the item price or 0, not multiplied by any amount. Id and
        /// ItemId both hold the item's id here. A DTO built from an order line instead has the
        /// line's id as Id and the item's id as ItemId. Unlike PopulateDto, this sets neither
        /// ratios nor a group.
        /// </summary>
        public static TransferOrderItemDto CreateDto(this ToItem obj)
        {
            return new TransferOrderItemDto()
            {
                Id = obj.Id,
                Amount = obj.DefaultValue,
                Price = obj.Price ?? 0m,
                Currency = obj.Currency,
                MaxDiscount = obj.MaxDiscount ?? 99.99m,
                DefaultDiscount = obj.DefaultDiscount,
                MaxDiscountBySalesDiscount = obj.MaxDiscount ?? 99.99m,
                UseInFinancialBonus = obj.Settings != null && obj.Settings.UseInFinancialBonus,
                ItemId = obj.Id,
                IsEnabled = obj.Enabled.GetValueOrDefault(true),
                Visible = obj.Visible.GetValueOrDefault(true),
                StockOut= obj.StockOut.GetValueOrDefault(false),
                SortOrder = obj.Sorder,
                DecimalsToValue = obj.DecimalsToValue
            };
        }

        /// <summary>
        /// Copies the paid and free piece counts from a domain ratio. The alias at the top of the
        /// file makes the contract Ratio the return type.
        /// </summary>
        public static Ratio CreateDto(this Dalnetix.TOrder.Dao.Contract.Domain.Ratio obj)
        {
            return new Ratio() { Paid = obj.Paid, Free = obj.Free };
        }

        public static TransferOrderStateLogDto CreateDto(this ToInstanceState obj)
        {
            return null;
        }

        /// <summary>
        /// Copies module settings one flag at a time into the settings DTO. Several names differ
        /// between the two sides: AllowDistributor becomes Distributor, AllowDistributorCode
        /// becomes DistribNumber, AllowDistributorEmail becomes Email, and AllowPharmacist becomes
        /// Pharmacist. A new setting must be added both to the entity and to this list, or the DTO
        /// keeps its default value.
        /// </summary>
        public static TOModuleSettingDto CreateDto(this ToModuleSetting obj)
        {
            return new TOModuleSettingDto
            {
                Distributor = obj.AllowDistributor,
                SecondDistributor = obj.AllowSecondDistributor,
                DistribNumber = obj.AllowDistributorCode,
                Email = obj.AllowDistributorEmail,
                Pharmacist = obj.AllowPharmacist,
                AllowPharmacistEmail = obj.AllowPharmacistEmail,
                AllowPriceEdit = obj.AllowPriceEdit,
                AllowAmount = obj.AllowAmount,
                AllowProductEan = obj.AllowProductEan,

                AllowCashDiscount = obj.AllowCashDiscount,
                ShowSummaryCashDiscount = obj.ShowSummaryCashDiscount,
                ShowItemCashDiscount = obj.ShowItemCashDiscount,

                AllowDiscount = obj.AllowDiscount,
                DiscountDecimalPlaces = obj.DiscountDecimalPlaces,
                AllowDiscountEdit = obj.AllowDiscountEdit,
                ShowDiscountCalculator = obj.ShowDiscountCalculator,
                AllowTotalPriceDiscount = obj.AllowTotalPriceDiscount,
                AllowOrderDeliverySplit = obj.AllowOrderDeliverySplit,
                ShowTotalPriceSlider = obj.ShowTotalPriceSlider,
                ShowProductPrice = obj.ShowProductPrice,
                TodayAsDefault = obj.TodayAsDefault,
                AllowFreePcsSlider = obj.AllowFreePcsSlider,
                ShowRatios = obj.ShowRatios,
                ShowBruttoValue = obj.ShowBruttoValue,
                ShowTotalPieces = obj.ShowTotalPieces,
                ShowNetValue = obj.ShowNetValue,
                ShowAvgDiscount = obj.ShowAvgDiscount,
                ShowProfit = obj.ShowProfit,
                ShowDiscountValue = obj.ShowDiscountValue,
                ShowSecondNote = obj.ShowSecondNote,

                ShowItemBruttoPrice = obj.ShowItemBruttoPrice,
                ShowItemNetPrice = obj.ShowItemNetPrice,
                ShowItemDiscountPrice = obj.ShowItemDiscountPrice,
                ShowItemDiscountValue = obj.ShowItemDiscountValue,
                ShowItemTotalDiscount2 = obj.ShowItemTotalDiscount2,
                ShowItemTotalAmount = obj.ShowItemTotalAmount,
                ShowItemFreeAmount = obj.ShowItemFreeAmount,
                ShowItemAmount = obj.ShowItemAmount,
                ShowIco = obj.ShowIco,
                ShowItemSpecialOffer = obj.ShowItemSpecialOffer,
                ShowItemBrand = obj.ShowItemBrand,
                ShowItemBrandInSummary = obj.ShowItemBrandInSummary,
                ShowItemDiscountNoLeg= obj.ShowItemDiscountNoLeg,

                ShowMotivations = obj.ShowMotivations,

                ShowDueDateUserType = obj.ShowDueDateUserType,
                ShowShippingDate = obj.ShowShippingDate,

                ShowBillToAddress = obj.ShowBillToAddress,

                DistributorChainDfitem = obj.DistributorChainDfitem,

                EditBestRatios = obj.EditBestRatios,
                AllowDiscountNoLeg=obj.AllowDiscountNoLeg,
                TrackDiscountNoLegChanges = obj.TrackDiscountNoLegChanges,

                AutoFillDistribCode = obj.AutoFillDistribCode,

                DefaultPaymentDueDate = obj.DefaultPaymentDueDate,
                PreloadPaymentDueDateFromProfile = obj.PreloadPaymentDueDateFromProfile,
                PreloadPaymentTypeFromProfile = obj.PreloadPaymentTypeFromProfile,
                DisableFreePiecesForProductType = obj.DisableFreePiecesForProductType,
                DisableFidelityDiscountForProductType = obj.DisableFidelityDiscountForProductType,
                EditDisabledFidDiscountForProductTypeProfileId = obj.EditDisabledFidDiscountForProductTypeProfileId,
                EditDisabledFidDiscountForProductTypeProfileValue = obj.EditDisabledFidDiscountForProductTypeProfileValue,
                ShowItemType = obj.ShowItemType,
                ShowItemTotalNetProfit = obj.ShowItemTotalNetProfit,
                AllowPromotedProducts = obj.AllowPromotedProducts,
                AllowOffline = obj.AllowOffline,
                AllowStockInfo = obj.AllowStockInfo,
                ShowAvailableProductsSwitch = obj.ShowAvailableProductsSwitch,
                HistoryDaysForTemplateFilter = obj.HistoryDaysForTemplateFilter,
                HistoryDaysForInstitutionDetail = obj.HistoryDaysForInstitutionDetail,
                ShowCalculatorMessage = obj.ShowCalculatorMessage,
                ShowOrderNumber = obj.ShowOrderNumber,
                ShowCustomerHeader = obj.ShowCustomerHeader,
                ShowCustomerPhone = obj.ShowCustomerPhone,
                ShowCustomerEmail = obj.ShowCustomerEmail,
                ShowActualTotalDiscount = obj.ShowActualTotalDiscount,
                ShowActualTotalValue = obj.ShowActualTotalValue,
                IgnoreMaximalDiscountRestriction = obj.IgnoreMaximalDiscountRestriction,
                ShowSummaryAppliedDiscount = obj.ShowSummaryAppliedDiscount,
                ShowSummaryAppliedDiscount2 = obj.ShowSummaryAppliedDiscount2,
                ShowSummaryTotalDiscount2 = obj.ShowSummaryTotalDiscount2,
                AllowItemProductInfo = obj.AllowItemProductInfo,
                AllowItemInfo = obj.AllowItemInfo,
                ShowItemTotals = obj.ShowItemTotals,
                ShowInfoSpecialOffer = obj.ShowInfoSpecialOffer,
                ShowWarningSpecialOffer = obj.ShowWarningSpecialOffer,
                ShowProductsInGroups = obj.ShowProductsInGroups,
                DefaultProductGroupName = obj.DefaultProductGroupName,
                ShowDaySummary = obj.ShowDaySummary,
                AllowProductIdno2 = obj.AllowProductIdno2,
                AllowSearchByScan = obj.AllowSearchByScan,
                UseCalculatorOnProductList = obj.UseCalculatorOnProductList,
                AllowStockInfoWithoutDistributorCode = obj.AllowStockInfoWithoutDistributorCode,
                MandatoryCompletedActivityTypesInDay = obj.MandatoryCompletedActivityTypesInDay,
                RemoveB2BInactiveProducts = obj.RemoveB2BInactiveProducts,
                HistoryTranslations = obj.HistoryTranslations,
                PopulateFromLastOrder = obj.PopulateFromLastOrder
            };
        }

        /// <summary>
        /// Maps one delivery of an order line. ToValue must be loaded because its Id is read
        /// without a check. A missing DeliveryType maps to null.
        /// </summary>
        public static TransferOrderDeliveryDto CreateDto(this ToValueDelivery obj)
        {
            return new TransferOrderDeliveryDto
            {
                Id = obj.Id,
                ToValueId = obj.ToValue.Id,
                Date = obj.Date,
                Amount = obj.Amount,
                ReturnedAmount = obj.ReturnedAmount,
                Note = obj.Note,
                IdNo1 = obj.IdNo1,
                DeliveryType = obj.DeliveryType == null ? null : obj.DeliveryType.CreateDto(),
                ReturnNumber = obj.ReturnNumber,
                OriginName = obj.OriginName,
                Reason = obj.Reason,
                Alborigen = obj.Alborigen,
                BoxNumber = obj.BoxNumber,
                Batch = obj.Batch,
                ExpiryDate = obj.ExpiryDate,
            };
        }

        /// <summary>
        /// Copies a change-log entry field by field. The old and new values are passed through as
        /// stored, with no formatting.
        /// </summary>
        public static TransferOrderChangeLogDto CreateDto(this ToChangeLog obj)
        {
            return new TransferOrderChangeLogDto
            {
                Id = obj.Id,
                Changed = obj.Changed,
                ChangeType = obj.ChangeType,
                ColumnName = obj.ColumnName,
                NewValue = obj.NewValue,
                OldValue = obj.OldValue,
                UserName = obj.UserName,
                ProductName = obj.ProductName
            };
        }
    }
}
