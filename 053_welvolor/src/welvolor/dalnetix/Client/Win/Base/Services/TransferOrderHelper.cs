/*
 * Converts a TOtemplateInstanceBO into a TransferOrderDto for the order services. CreateDto copies
 * the order's scalar fields and maps optional references to ids, using either GetId or Guid.Empty.
 * It then fetches the full template and institution objects through services resolved from
 * Locator. Finally it converts each product row into an item DTO. Type-valued fields go through
 * the TypeVO CreateDto overload.
 */
using System;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using TelsaVio.Core.Values;
using System.Text.Json;
using System.Collections.Generic;
using TelsaVio.Client.Win.Base.Services;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    public static class TransferOrderHelper
    {
        /// <summary>
        /// Values.Owner and Values.State are dereferenced without a check, so they must be set
        /// before calling. New orders and new items get Guid.Empty as their id, so the service can
        /// tell them apart from existing ones.
        /// </summary>
        public static TransferOrderDto CreateDto(this TOtemplateInstanceBO bo)
        {
            // Two null conventions exist here. InstitutionId uses Guid.Empty while
            // BillToInstitutionId is a nullable Guid, and the checks further down follow each
            // convention. A null AppliedDiscount becomes 0, with IsAppliedDiscountNull set so it
            // stays distinguishable from a real 0. A DateOfShipping of DateTime.MinValue becomes a
            // null ShippingDate.
            var vo = new TransferOrderDto()
            {
                Id = bo.Values.IsNew ? Guid.Empty : bo.Values.Id,
                Items = new List<TransferOrderItemDto>(),
                
                AppliedDiscount = bo.Values.AppliedDiscount ?? 0,
                IsAppliedDiscountNull = bo.Values.AppliedDiscount == null,
                InstitutionId = bo.Values.Institution == null ? Guid.Empty : bo.Values.Institution.Id,
                BillToInstitutionId = GetId(bo.Values.BillToInstitution),
                Type = bo.Values.TOtemplate == null ? null : bo.Values.TOtemplate.Type.CreateDto(),
                FSMType = bo.Values.TOtemplate == null ? null : bo.Values.TOtemplate.TOtemplateFSMType.CreateDto(),
                
                Date = bo.Values.Date,
                ShippingDate = bo.Values.DateOfShipping == DateTime.MinValue ? null : (DateTime?)bo.Values.DateOfShipping,
                DistributorEmail = bo.Values.DistributorsEmail,
                DistributorId = GetId(bo.Values.Distributor),
                DistributorName = bo.Values.Distributor == null ? null : bo.Values.Distributor.Name,
                OrderNumber = bo.Values.TONumber,
                ParentOrderId = GetId(bo.Values.ParentInstance),
                Owner = bo.Values.Owner.Id,
                OwnerName = bo.Values.Owner.UserName,
                MaximalDiscount = bo.Values.MaximalDiscount ?? 0,
                PharmacistName = bo.Values.Pharmacist,
                Note = bo.Values.Note,
                Note2 = bo.Values.Note2,
                MotivationTypeId = GetId(bo.Values.MotivationType),
                MotivationTypeName = bo.Values.MotivationType == null ? null : bo.Values.MotivationType.TypeName,
                MotivationTypeKey = bo.Values.MotivationType == null ? null : bo.Values.MotivationType.TypeKey,
                DistribInstCode = bo.Values.DistributorCode,
                SecondDistribInstCode = bo.Values.InstitutionSecondDistributorCode,
                SecondDistributorId = GetId(bo.Values.SecondDistributor),
                
            };

            vo.DistributorOrderNumber = bo.Values.DistributorTONumber;
            vo.PaymentDueDate = bo.Values.PaymentDueDate;
            // Guid.Empty here means no template, and that value makes the template fetch below
            // skip.
            vo.TemplateId = bo.Values.TOtemplate == null ? Guid.Empty : bo.Values.TOtemplate.Id;

            vo.State = bo.Values.State.CreateDto();
            vo.Profitability = bo.Values.Profitability;
            vo.Promoted = bo.Values.Promoted;
            vo.Priority = bo.Values.Priority;
            vo.ExternalId = bo.Values.ExternalID;

            vo.Imported_DistributorCode = bo.Values.Imported_DistributorCode;
            vo.Imported_PharmacySoftware = bo.Values.Imported_PharmacySoftware;
            vo.Deffered = bo.Values.Deffered;
            vo.Channel = bo.Values.Channel != null ? new DramerexTypeDto(bo.Values.Channel.Id) : null;
            // Both services are looked up by name on every call.
            var manageOrderService = Locator.Get<IManageOrderService>("ManageOrderService");
            var institutionSearchService = Locator.Get<IInstitutionSearchService>("InstitutionSearchService");

            // The template and institutions are fetched only when their ids are set. For example,
            // an order without a bill-to institution has a null BillToInstitutionId, so that
            // search is skipped.
            if (vo.TemplateId != Guid.Empty)
            {
                vo.Template = manageOrderService.GetTemplate(vo.TemplateId, true, true, true, true, true, null);
            }
            if (vo.InstitutionId != Guid.Empty)
            {
                vo.Institution = institutionSearchService.Search(vo.InstitutionId);
            }
            if (vo.BillToInstitutionId != null)
            {
                vo.BillToInstitution = institutionSearchService.Search((Guid)vo.BillToInstitutionId);
            }


            // A null product list leaves Items as the empty list created above.
            if (bo.TOvaluesProducts != null)
            {
                foreach (TOValueVO sub in bo.TOvaluesProducts)
                {
                    // The product is resolved through Products.ET by id, so sub.Product must be
                    // non-null. A null Price or Discount becomes 0, and the other fields are
                    // copied as they are.
                    var Dto = new TransferOrderItemDto()
                    {
                        Id = sub.IsNew ? Guid.Empty : sub.Id,
                        Product = Products.ET[sub.Product.Id],
                        UnitPrice = sub.Price ?? 0,
                        CostPrice = sub.CostPrice,
                        FreePieces = sub.FreePieces,
                        Amount = sub.Value,
                        StoredDiscount = sub.StoredDiscount,
                        Discount = sub.Discount ?? 0,
                        CashDiscount = sub.CashDiscount,
                        DiscountNoleg = sub.DiscountNonLeg,
                    };

                    vo.Items.Add(Dto);
                }
            }

            return vo;
        }
        /// <summary>
        /// Copies only the id, key and name into the DTO.
        /// </summary>
        public static DramerexTypeDto CreateDto(this TypeVO vo)
        {
            var dto = new DramerexTypeDto()
            {
                Id = vo.Id,
                Key = vo.TypeKey,
                Name = vo.TypeName,
            };

            return dto;
        }

        /// <summary>
        /// Returns null for a null reference and the reference's Id otherwise. For example, a
        /// missing Distributor yields a null DistributorId.
        /// </summary>
        private static Guid? GetId(IValueObject vo)
        {
            if (vo != null)
            {
                return vo.Id;
            }

            return null;
        }
    }
}
