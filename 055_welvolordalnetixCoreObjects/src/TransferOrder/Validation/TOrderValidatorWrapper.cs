/*
 * Validates a transfer-order business object by translating its values and product lines into a
 * TransferOrderDto and handing that DTO to an inner validator. When the wrapper's condition holds,
 * the context is type-checked and mapped, then the inner result decides the wrapper's result and
 * drives ProcessActions.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;
using Dalnetix.Product.Service.Contract.Dto;

namespace welvolor.dalnetix.Core.Objects.TransferOrder.Validation
{
    public class TOrderValidatorWrapper : BaseValidator
    {
        /// <summary>
        /// Must be set before Validate runs with a true condition; it receives the DTO, never the
        /// business object.
        /// </summary>
        protected BaseValidator Validator { get; set; }

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            // Stays true when EvaluateWhen is false, so a skipped validation counts as passing.
            var isValid = true;
            if (EvaluateWhen(validationContext, contextParams))
            {
                if (!(validationContext is TOtemplateInstanceBO bO))
                {
                    // A context of any other type fails without adding errors or running actions.
                    return false;
                }

                TOtemplateInstanceVO values = bO.Values;
                // For new orders the Id is Guid.Empty; SpecifyKind relabels the date without
                // shifting it, so 10:00 Local stays 10:00 tagged Utc.
                var transferOrder = new TransferOrderDto
                {
                    Id = values.IsNew ? Guid.Empty : values.Id,
                    Date = DateTime.SpecifyKind(values.Date, DateTimeKind.Utc),
                    Institution = new InstitutionDto
                    {
                        Id = values.Institution.Id,
                        Name = values.Institution.CompanyName
                    },
                    State = new DramerexTypeDto()
                    {
                        Id = (values.State).Id,
                        Key = values.State.TypeKey
                    },
                    Template = new TransferOrderTemplateDto()
                    {
                        Id = values.TOtemplate.Id,
                        Name = values.TOtemplate.Name,
                        FSMTypeKey = values.TOtemplate.TOtemplateFSMType.TypeKey
                    },
                    Owner = values.Owner.Id,
                    OwnerName = values.Owner.UserName,
                    OrderNumber = values.TONumber,
                    DistributorId = values.Distributor?.Id,
                    DistribInstCode = values.InstitutionDistributorCode,
                    InstitutionId = values.Institution.Id
                };
                // Each product value becomes one item; a null Price or Discount maps to 0, so
                // Price null becomes Price 0.
                transferOrder.Items = new List<TransferOrderItemDto>();
                foreach (var product in bO.TOvaluesProducts)
                {
                    transferOrder.Items.Add(new TransferOrderItemDto()
                    {
                        Product = new ProductDto()
                        {
                            Id = product.Product.Id
                        },
                        Amount = product.Value,
                        Price = product.Price ?? 0,
                        Discount = product.Discount ?? 0,
                        DiscountNoleg = product.DiscountNonLeg,
                        FreePieces = product.FreePieces,
                        SalesDiscountId = product.TODiscount?.Id
                    });


                }


                // The inner validator writes into the same errors collection, and its verdict
                // becomes the wrapper's.
                isValid = Validator.Validate(transferOrder, contextParams, errors);
                // Actions run only after mapping succeeds and see the inner result.
                ProcessActions(isValid, validationContext, contextParams, errors);
            }
            return isValid;
        }

    }
}
