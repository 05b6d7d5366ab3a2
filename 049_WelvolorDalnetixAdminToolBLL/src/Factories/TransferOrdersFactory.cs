/*
 * Converts transfer-order value objects from the Core layer into the admin tool's own VO types:
 * templates, template items, order instances, order values, print templates and the links between
 * templates, distributors and sales discounts. Each public method returns null for a null input
 * and otherwise copies fields one by one, keeping only the Id of most referenced objects. The
 * larger template overload first builds the base template, then fills its privilege, product,
 * present, discount, sales-discount and distributor lists by calling the item and relation
 * converters. Distributor and sales-discount objects are converted by SalesDataFactory, and no
 * method keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class TransferOrdersFactory
    {
        /// <summary>
        /// Copies only the template's own fields; the item, privilege and relation lists are filled
        /// by the larger overload.
        /// </summary>
        public static VO.TransferOrders.TOTemplateVO CreateTOTemplateVO(welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO toTemplate)
        {
            if (toTemplate == null)
            {
                return null;
            }

            VO.TransferOrders.TOTemplateVO templateVO = new VO.TransferOrders.TOTemplateVO(toTemplate.Id);
            templateVO.Name = toTemplate.Name;
            templateVO.TypeId = toTemplate.Type.Id;
            templateVO.Sorder = toTemplate.Sorder;
            // The FSM type is optional, so FsmTypeId is set only when one is attached; otherwise
            // it keeps the value the VO constructor gives it.
            if (toTemplate.TOtemplateFSMType != null)
            {
                templateVO.FsmTypeId = toTemplate.TOtemplateFSMType.Id;
            }
            // DateTime.MinValue and DateTime.MaxValue both count as "no date", so DateValidFrom is
            // left unset for them. For example, a template whose ValidFrom is MinValue keeps the
            // VO's default start date.
            if (toTemplate.ValidFrom != DateTime.MinValue && toTemplate.ValidFrom != DateTime.MaxValue)
            {
                templateVO.DateValidFrom = toTemplate.ValidFrom;
            }
            // Applies the same rule as ValidFrom: either extreme DateTime value leaves DateValidTo
            // unset.
            if (toTemplate.ValidTo != DateTime.MinValue && toTemplate.ValidTo != DateTime.MaxValue)
            {
                templateVO.DateValidTo = toTemplate.ValidTo;
            }

            return templateVO;
        }

        /// <summary>
        /// Builds a full template from separately loaded lists. toItemTypes maps an item type Id to
        /// its type code, which decides the list each item goes into. Apart from the template,
        /// every list and the dictionary are enumerated or looked up directly, so none of them may
        /// be null.
        /// </summary>
        public static VO.TransferOrders.TOTemplateVO CreateTOTemplateVO(welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO toTemplate, List<welvolor.dalnetix.Core.Values.TransferOrder.TOitemVO> toItems, Dictionary<Guid, string> toItemTypes, List<welvolor.dalnetix.Core.Values.TransferOrder.TOTemplatePrivilegeVO> toTemplatePrivileges, List<welvolor.dalnetix.Core.Values.TransferOrder.SalesDiscountTORelVO> toSaleDiscountTORelations, List<welvolor.dalnetix.Core.Values.TransferOrder.DistributorTORelVO> toDistributorTOTemplate)
        {
            if (toTemplate == null)
            {
                return null;
            }

            // Copies the scalar fields through the simple overload. The null check above
            // guarantees a non-null result here.
            VO.TransferOrders.TOTemplateVO templateVO = CreateTOTemplateVO(toTemplate);

            // Each privilege becomes a new admin-side VO with its Id, TemplateId and GroupId. The
            // results are appended to whatever the Privileges list already holds.
            templateVO.Privileges.AddRange(toTemplatePrivileges.Select(delegate(welvolor.dalnetix.Core.Values.TransferOrder.TOTemplatePrivilegeVO priv)
            {
                return new VO.TransferOrders.TOTemplatePrivilegeVO(priv.Id) { TemplateId = priv.TemplateId, GroupId = priv.GroupId };
            }));

            foreach (welvolor.dalnetix.Core.Values.TransferOrder.TOitemVO proxyItem in toItems)
            {
                string itemType;
                // Skips any item whose type Id is not in toItemTypes.
                if (toItemTypes.TryGetValue(proxyItem.Type.Id, out itemType))
                {
                    // The switch compares strings exactly and is case-sensitive, so only the codes
                    // "PRODUCT", "PRESENT" and "DISCOUNT" place an item in a list. A code such as
                    // "Product", or any other value, leaves the item out of the result.
                    switch (itemType)
                    {
                        case "PRODUCT":
                            templateVO.Products.Add(CreateTOTemplateItemVO(proxyItem));
                            break;
                        case "PRESENT":
                            templateVO.Presents.Add(CreateTOTemplateItemVO(proxyItem));
                            break;
                        case "DISCOUNT":
                            templateVO.Discounts.Add(CreateTOTemplateItemVO(proxyItem));
                            break;
                    }
                }
            }

            // Converts each relation with CreateSalesDiscountTORelVO. A null entry in the source
            // list becomes a null entry in SalesDiscountsRelations.
            templateVO.SalesDiscountsRelations.AddRange(toSaleDiscountTORelations.Select(CreateSalesDiscountTORelVO));

            // Converts each relation with CreateDistributorTOTemplate. As above, a null source
            // entry becomes a null entry in the list.
            templateVO.DistributorsRelations.AddRange(toDistributorTOTemplate.Select(CreateDistributorTOTemplate));

            return templateVO;
        }

        /// <summary>
        /// Called only by the template overload, which passes every item it places in the product,
        /// present or discount list.
        /// </summary>
        private static VO.TransferOrders.TOTemplateItemVO CreateTOTemplateItemVO(welvolor.dalnetix.Core.Values.TransferOrder.TOitemVO toItem)
        {
            if (toItem == null)
            {
                return null;
            }

            VO.TransferOrders.TOTemplateItemVO templateItemVO = new VO.TransferOrders.TOTemplateItemVO(toItem.Id);
            templateItemVO.DefaultValue = toItem.DefaultValue;
            templateItemVO.ProductId = toItem.Product.Id;
            templateItemVO.TemplateId = toItem.TOtemplate.Id;
            templateItemVO.TypeId = toItem.Type.Id;
            templateItemVO.Sorder = toItem.Sorder;
            templateItemVO.Price = toItem.Price;
            templateItemVO.MaxDiscount = toItem.MaximalDiscount;
            templateItemVO.DefaultDiscount = toItem.DefaultDiscount;
            templateItemVO.Visible = toItem.Visible;
            templateItemVO.Enabled = toItem.Enabled;
            templateItemVO.FixMaxDiscount = toItem.FixMaxDiscount2;
            templateItemVO.GroupId = toItem.GroupId;
            templateItemVO.Decimals = toItem.Decimals;
            templateItemVO.Stockout = toItem.StockOut;
            // When settings are present, they are stored as their OuterXml string. Without them,
            // Settings keeps the VO's default.
            if (toItem.Settings != null)
            {
                templateItemVO.Settings = toItem.Settings.OuterXml;
            }
            // Runs after the Settings assignment so it sees the copied string. It is called
            // whether or not settings were present.
            templateItemVO.parseSettings();
            // Currency is optional. When it is set, only its Code is kept, not an Id.
            if (toItem.Currency != null)
            {
                templateItemVO.CurrencyCode = toItem.Currency.Code;
            }

            return templateItemVO;
        }

        /// <summary>
        /// Flattens an order instance. Each referenced object (distributor, institution, motivation
        /// type, state, template, owner) is reduced to its Id only when present, so a missing
        /// reference leaves the matching Id property at its default.
        /// </summary>
        public static VO.TransferOrders.TOInstanceVO CreateTOInstanceVO(welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            VO.TransferOrders.TOInstanceVO instanceVO = new VO.TransferOrders.TOInstanceVO(proxyObject.Id);
            instanceVO.Date = proxyObject.Date;

            if (proxyObject.Distributor != null)
            {
                instanceVO.DistributorId = proxyObject.Distributor.Id;
            }

            // Contact and institution details are copied as plain values, independent of whether
            // the Institution reference itself is set.
            instanceVO.Email = proxyObject.DistributorsEmail;
            instanceVO.ExternalId = proxyObject.ExternalID;
            instanceVO.InstitutionIBAN = proxyObject.InstitutionIBAN;
            instanceVO.InstitutionICO = proxyObject.InstitutionICO;

            if (proxyObject.Institution != null)
            {
                instanceVO.InstitutionId = proxyObject.Institution.Id;
            }

            instanceVO.InstitutionName = proxyObject.InstitutionName;
            instanceVO.InstitutionStreet = proxyObject.InstitutionStreet;
            instanceVO.IsCollected = proxyObject.Collect;

            if (proxyObject.MotivationType != null)
            {
                instanceVO.MotivationTypeId = proxyObject.MotivationType.Id;
            }

            instanceVO.Note = proxyObject.Note;
            instanceVO.PaymentDueDate = proxyObject.PaymentDueDate;
            instanceVO.ToNumber = proxyObject.TONumber;
            instanceVO.SeqNo = proxyObject.SequenceNumber;
            instanceVO.DistributorCode = proxyObject.DistributorCode;

            if (proxyObject.State != null)
            {
                instanceVO.StateId = proxyObject.State.Id;
            }

            if (proxyObject.TOtemplate != null)
            {
                instanceVO.TemplateId = proxyObject.TOtemplate.Id;
            }

            if (proxyObject.Owner != null)
            {
                instanceVO.UserId = proxyObject.Owner.Id;
            }

            return instanceVO;
        }

        /// <summary>
        /// Flattens a single order value. The instance, item and product references become Ids only
        /// when present, and the amounts are copied unchanged.
        /// </summary>
        public static VO.TransferOrders.TOValueVO CreateTOValueVO(welvolor.dalnetix.Core.Values.TransferOrder.TOValueVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            VO.TransferOrders.TOValueVO valueVO = new VO.TransferOrders.TOValueVO(proxyObject.Id);
            valueVO.CashDiscount = proxyObject.CashDiscount;
            valueVO.Currency = proxyObject.Currency;
            valueVO.Discount = proxyObject.Discount;
            valueVO.DiscountNonLeg = proxyObject.DiscountNonLeg;
            valueVO.FreePieces = proxyObject.FreePieces;

            if (proxyObject.TOtemplateInstance != null)
            {
                valueVO.InstanceId = proxyObject.TOtemplateInstance.Id;
            }

            if (proxyObject.TOitem != null)
            {
                valueVO.ItemId = proxyObject.TOitem.Id;
            }

            valueVO.Price = proxyObject.Price;

            if (proxyObject.Product != null)
            {
                valueVO.ProductId = proxyObject.Product.Id;
            }

            valueVO.ReturnPieces = proxyObject.ReturnPieces;
            valueVO.ReturnPrice = proxyObject.ReturnPrice;
            valueVO.Value = proxyObject.Value;

            return valueVO;
        }

        /// <summary>
        /// The distributor is fully converted through SalesDataFactory. The template side is only a
        /// stub holding the Id, so the relation's template has no name, items or dates.
        /// </summary>
        public static VO.TransferOrders.DistributorTOTemplateRelVO CreateDistributorTOTemplate(welvolor.dalnetix.Core.Values.TransferOrder.DistributorTORelVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            VO.TransferOrders.DistributorTOTemplateRelVO relation = new VO.TransferOrders.DistributorTOTemplateRelVO(proxyObject.Id);
            relation.Distributor = SalesDataFactory.CreateDistributorVO(proxyObject.Distributor);
            // Uses the parameterless constructor and sets Id afterwards, unlike the converters
            // above, which pass the Id to the constructor.
            relation.Template = new VO.TransferOrders.TOTemplateVO();
            relation.Template.Id = proxyObject.TOTemplate.Id;
            return relation;
        }

        /// <summary>
        /// Follows the same pattern as the distributor relation: the sales discount is fully
        /// converted, and the template is a stub carrying only its Id.
        /// </summary>
        public static VO.TransferOrders.SalesDiscountTOTemplateRelVO CreateSalesDiscountTORelVO(welvolor.dalnetix.Core.Values.TransferOrder.SalesDiscountTORelVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            VO.TransferOrders.SalesDiscountTOTemplateRelVO relation = new VO.TransferOrders.SalesDiscountTOTemplateRelVO(proxyObject.Id);
            relation.SalesDiscount = SalesDataFactory.CreateSalesDiscountVO(proxyObject.SalesDiscount);
            relation.TOTemplate = new VO.TransferOrders.TOTemplateVO();
            relation.TOTemplate.Id = proxyObject.TOTemplate.Id;

            return relation;
        }

        /// <summary>
        /// A flat version of the same relation, holding just the two Ids with no nested VOs.
        /// </summary>
        public static VO.TransferOrders.SalesDiscountTOTemplateRelationVO CreateSalesDiscountTORelationVO(welvolor.dalnetix.Core.Values.TransferOrder.SalesDiscountTORelVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            VO.TransferOrders.SalesDiscountTOTemplateRelationVO relation = new VO.TransferOrders.SalesDiscountTOTemplateRelationVO(proxyObject.Id);
            relation.TOTemplateId = proxyObject.TOTemplate.Id;
            relation.SalesDiscountId = proxyObject.SalesDiscount.Id;

            return relation;
        }

        /// <summary>
        /// Converts a print template link. The print template, transfer-order template and FSM type
        /// each become an Id only when the reference is present.
        /// </summary>
        public static VO.TransferOrders.TOPrintTemplateVO CreateTOPrintTemplateVO(welvolor.dalnetix.Core.Values.TransferOrders.TOPrintTemplateVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }

            VO.TransferOrders.TOPrintTemplateVO tOPrintTemplateVO = new VO.TransferOrders.TOPrintTemplateVO(proxyObject.Id);

            if (proxyObject.PrintTemplate != null)
            {
                tOPrintTemplateVO.PrintTemplateId = proxyObject.PrintTemplate.Id;
            }
            if (proxyObject.ToTemplate != null)
            {
                tOPrintTemplateVO.TOTemplateId = proxyObject.ToTemplate.Id;
            }
            if (proxyObject.FsmType != null)
            {
                tOPrintTemplateVO.FsmTypeId = proxyObject.FsmType.Id;
            }

            return tOPrintTemplateVO;
        }
    }
}
