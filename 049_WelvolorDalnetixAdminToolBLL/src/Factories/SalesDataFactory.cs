/*
 * Converts sales-data value objects from the core service layer into the admin tool's flat
 * SalesData VOs, and converts sales-upload records in both directions. Each static method reads
 * one source object, copies its scalar fields and replaces each nested reference (brand, group,
 * period, institution and so on) with that reference's Id. A missing reference leaves the target
 * id unset or sets it to null. Several converters turn sentinel DateTime.MinValue or
 * DateTime.MaxValue dates into null, and the rule differs by type. No state is kept between calls,
 * so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Communication.Synchronization;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.SalesData;
using Welvolor.Dalnetix.AdminTool.VO.TransferOrders;
using ProductBrandVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductBrandVO;
using MoleculeVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.MoleculeVO;
using ProductVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductVO;
using SalesPlanVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.SalesPlanVO;
using ProductPriceVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductPriceVO;
using ProductGroupVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductGroupVO;
using ProductAssignmentVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductAssignmentVO;
using PromoGroupVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.PromoGroupVO;
using SalesDiscountVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.SalesDiscountVO;
using DistributorVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.DistributorVO;
using ProductStockVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductStockVO;
using ManufacturerVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.ManufacturerVO;
using ProductGroupSpecializationVO = Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductGroupSpecializationVO;
using UserVO = TelsaVio.Core.Values.UserVO;


namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    /// <summary>
    /// Stateless static converters; nothing is cached. Apart from the SalesUploadBO overload that
    /// goes back to the service type, each output is a new AT VO built from the single argument.
    /// </summary>
    public static class SalesDataFactory
    {

        /// <summary>
        /// Builds a brand VO from a service brand. proxyBrand and proxyBrand.Type must be non-null
        /// because both are read without a check. Molecule and Manufacturer are optional and only
        /// their Ids are kept.
        /// </summary>
        public static ProductBrandVO CreateProductBrandVO(TelsaVio.Core.Values.ProductBrandVO proxyBrand)
        {
            ProductBrandVO brand = 
                new Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductBrandVO();
            brand.Id = proxyBrand.Id;
            brand.Name = proxyBrand.ProductBrandName;
            // An IdNo2 that is null or empty leaves the target IdNo2 at its default. Otherwise the
            // string must hold an integer: "42" becomes 42, a non-numeric text makes int.Parse
            // throw FormatException, and a number beyond int range throws OverflowException.
            if (!string.IsNullOrEmpty(proxyBrand.IdNo2))
            {
                brand.IdNo2 = int.Parse(proxyBrand.IdNo2);
            }
            // Type is dereferenced without a null check, so a brand with no type fails here with
            // NullReferenceException.
            brand.TypeId = proxyBrand.Type.Id;
            if (proxyBrand.Molecule != null)
            { brand.MoleculeId = proxyBrand.Molecule.Id; }
            if (proxyBrand.Manufacturer != null)
            { brand.ManufacturerId = proxyBrand.Manufacturer.Id; }
            brand.MyBrand = proxyBrand.MyBrand;
            return brand;
        }

        /// <summary>
        /// Unlike the brand and product converters, this one accepts null and returns null. The Id
        /// is passed through the constructor and the remaining fields are set by the initializer.
        /// </summary>
        public static MoleculeVO CreateMolecule(welvolor.dalnetix.Core.Values.MoleculeVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            return new Welvolor.Dalnetix.AdminTool.VO.SalesData.MoleculeVO(proxyObject.Id)
            {
                Name = proxyObject.Name,
                Description = proxyObject.Description,
                Idno1 = proxyObject.Idno1,
                InternationalNonproprietaryName = proxyObject.InternationalNonproprietaryName
            };
        } 
      
        /// <summary>
        /// Flattens a service product into the admin product VO by copying codes, package data and
        /// flags one to one. proxyProduct and proxyProduct.Type are required. Every other nested
        /// reference is optional.
        /// </summary>
        public static ProductVO CreateProductVO(TelsaVio.Core.Values.ProductVO proxyProduct)
        {
            ProductVO product = 
                new Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductVO();
            product.Id = proxyProduct.Id;
            product.Name = proxyProduct.ProductName;
            product.Desc = proxyProduct.Description;
            product.Package = proxyProduct.Package;
            product.SAP = proxyProduct.SAP;
            product.SUKL = proxyProduct.SUKL;
            product.EAN = proxyProduct.EAN;
            // A product without a brand keeps BrandId at the VO's default instead of throwing.
            if (proxyProduct.Brand != null)
            { 
                product.BrandId = proxyProduct.Brand.Id;
            }
            product.ProductTypeId = proxyProduct.Type.Id;
            // DPH is converted to double by an explicit cast because the target property is typed
            // differently from the source.
            product.DPH = (double)proxyProduct.DPH;
            product.SalesDataId = proxyProduct.SalesDataId;
            product.Pieces = proxyProduct.PiecesPerPkg;
            product.B2BActive = proxyProduct.B2BActive;

            product.IdNo1 = proxyProduct.IdNo1;
            product.IdNo2 = proxyProduct.IdNo2;
            product.IdNo3 = proxyProduct.IdNo3;
            product.Dosage = proxyProduct.Dosage;
            product.DosageFormDetailed = proxyProduct.DosageFormDetailed;
            // The four lookup references below (dosage form, ATC code, category, container type)
            // are each optional. When one is absent, its id stays at the VO default.
            if (proxyProduct.DosageForm != null)
                product.DosageFormId = proxyProduct.DosageForm.Id;
            if (proxyProduct.AtcCode != null)
                product.AtcCodeId = proxyProduct.AtcCode.Id;
            if (proxyProduct.ProductCategory != null)
                product.ProductCategoryId = proxyProduct.ProductCategory.Id;
            if (proxyProduct.ContainerType != null)
                product.ContainerTypeId = proxyProduct.ContainerType.Id;

            product.PackageStrengthInMg = proxyProduct.PackageStrengthInMg;
            product.Link = proxyProduct.Link;
            product.Units = proxyProduct.Units;
            product.DecimalsToValue = proxyProduct.DecimalsToValue;

            return product;
        }

        /// <summary>
        /// Maps a sales plan. Period and ProductGroup are read without checks and must be present.
        /// GeoUnit, User and PlanType may be missing.
        /// </summary>
        public static SalesPlanVO CreateSalesPlanVO(TelsaVio.Core.Values.SalesPlanVO proxySalesPlan)
        {
            SalesPlanVO salesPlan = 
                new Welvolor.Dalnetix.AdminTool.VO.SalesData.SalesPlanVO();
            salesPlan.Id = proxySalesPlan.Id;
            salesPlan.PeriodId = proxySalesPlan.Period.Id;
            salesPlan.ProductGroupId = proxySalesPlan.ProductGroup.Id;
            // GeoUnitId, UserId and PlanTypeId are set to null explicitly when their reference is
            // absent, so a plan without a region, user or plan type carries null ids.
            if (proxySalesPlan.GeoUnit == null)
            {
                salesPlan.GeoUnitId = null;
            }
            else
            {
                salesPlan.GeoUnitId = proxySalesPlan.GeoUnit.Id;
            }
            if (proxySalesPlan.User == null)
            {
                salesPlan.UserId = null;
            }
            else
            {
                salesPlan.UserId = proxySalesPlan.User.Id;
            }
            if (proxySalesPlan.PlanType == null)
                salesPlan.PlanTypeId = null;
            else
                salesPlan.PlanTypeId = proxySalesPlan.PlanType.Id;
            salesPlan.Cost = proxySalesPlan.Cost;
            salesPlan.Currency = proxySalesPlan.Currency;
            salesPlan.Amount = proxySalesPlan.Amount;
            // Unlike the three references above, a missing Institution is not assigned at all, so
            // InstitutionID keeps whatever the VO constructor gave it.
            if (proxySalesPlan.Institution != null)
            {
                salesPlan.InstitutionID = proxySalesPlan.Institution.Id;
            }
            // The service's SalesType is stored as the VO's Type.
            salesPlan.Type = proxySalesPlan.SalesType;

            return salesPlan;
        }

        /// <summary>
        /// Maps a price row and copies onto it the product's name, SUKL code, EAN, B2B flag and
        /// brand name. proxyPrice must be non-null. Product, Type and the product's Brand are
        /// optional.
        /// </summary>
        public static ProductPriceVO CreateProductPriceVO(welvolor.dalnetix.Core.Values.ProductPriceVO proxyPrice)
        {
            ProductPriceVO price = 
                new Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductPriceVO();
            price.Id = proxyPrice.Id;
            // With no Product, the product fields stay empty and the empty-Currency Id replacement
            // below is skipped, so the price keeps the proxy Id.
            if (proxyPrice.Product != null)
            {
                // If currency is empty it is B2B custom price (with specific id, that is inverted to the product id)
                if (String.IsNullOrEmpty(proxyPrice.Currency))
                {
                    price.Id = Welvolor.Dalnetix.AdminTool.BLHelper.ATCommonHelper.getInverseGuid(proxyPrice.Product.Id);
                }
                // ProductId always matches the product whose Id fed getInverseGuid above, so the
                // replaced price Id and ProductId come from the same product.
                price.ProductId = proxyPrice.Product.Id;
                price.ProductName = proxyPrice.Product.ProductName;
                price.B2BActive = proxyPrice.Product.B2BActive;
                // ProductCode holds the product's SUKL value, not its SAP or EAN code.
                price.ProductCode = proxyPrice.Product.SUKL;
                price.EAN = proxyPrice.Product.EAN;
                if (proxyPrice.Product.Brand != null)
                {
                    price.ProductBrandName = proxyPrice.Product.Brand.ProductBrandName;
                }
                
            }
            // A price without a type leaves PriceTypeId at the VO default.
            if (proxyPrice.Type != null)
            {
                price.PriceTypeId = proxyPrice.Type.Id;
            }
            price.Price = proxyPrice.Price;
            price.Currency = proxyPrice.Currency;
            price.DateValidFrom = proxyPrice.ValidFrom;
            price.DateValidTo = proxyPrice.ValidTo;
            // Both extreme values mean "no date" for prices. A ValidFrom of DateTime.MinValue or
            // DateTime.MaxValue becomes null, and any other value is kept. The check runs on the
            // already copied value, which must be a nullable DateTime for the null assignment to
            // compile. ValidTo follows the same rule below.
            if(price.DateValidFrom == DateTime.MaxValue || price.DateValidFrom == DateTime.MinValue)
                price.DateValidFrom = null;
            if (price.DateValidTo == DateTime.MaxValue || price.DateValidTo == DateTime.MinValue)
                price.DateValidTo = null;
            // The change stamp is copied as-is, with no conversion of its dates.
            price.ChangeUser = proxyPrice.ChangedUser;
            price.ChangeDate = proxyPrice.ChangedDate;
            
            price.Idno1 = proxyPrice.Idno1;
            price.Idno2 = proxyPrice.Idno2;
            price.Idno3 = proxyPrice.Idno3;

            return price;
        }

        /// <summary>
        /// Maps a product group. proxyProductGroup must be non-null. The description is normalised,
        /// and the cost center and type are optional.
        /// </summary>
        public static ProductGroupVO CreateProductGroupVO(welvolor.dalnetix.Core.Values.ProductGroupVO proxyProductGroup)
        {
            ProductGroupVO productGroup =
                new Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductGroupVO();
            productGroup.Id = proxyProductGroup.Id;
            productGroup.Name = proxyProductGroup.Name;
            productGroup.Description = proxyProductGroup.Description;
            // A null description becomes string.Empty, so the returned group never carries a null
            // Description.
            if (productGroup.Description == null)
            {
                productGroup.Description = string.Empty;
            }
            // A cost center counts as missing when it is null or when its Id is Guid.Empty. In
            // either case CostCenterId keeps its default. The type check below follows the same
            // rule for TypeId.
            if(proxyProductGroup.CostCenter != null 
                && proxyProductGroup.CostCenter.Id != Guid.Empty)
            {
                productGroup.CostCenterId = proxyProductGroup.CostCenter.Id;
            }
            if (proxyProductGroup.ProductGroupType != null
                && proxyProductGroup.ProductGroupType.Id != Guid.Empty)
            {
                productGroup.TypeId = proxyProductGroup.ProductGroupType.Id;
            }

            return productGroup;
        }

        /// <summary>
        /// Maps a product-to-group assignment. It has three outcomes: null input gives null, an
        /// assignment missing its product or group gives an Id-only VO, and anything else gives a
        /// fully populated VO.
        /// </summary>
        public static ProductAssignmentVO CreateProductAssignmentVO(welvolor.dalnetix.Core.Values.ProductAssignmentVO proxyProductAssignment)
        {
            if (proxyProductAssignment == null)
                return null;
            // An incomplete assignment returns a VO built only from the Id, so ProductId, GroupId,
            // Weight and the dates keep constructor defaults. Callers get an object rather than
            // null in this case.
            if (proxyProductAssignment.Product == null || proxyProductAssignment.Group == null)
                return new ProductAssignmentVO(proxyProductAssignment.Id);
            ProductAssignmentVO productAssignment =
                new Welvolor.Dalnetix.AdminTool.VO.SalesData.ProductAssignmentVO();
            productAssignment.Id = proxyProductAssignment.Id;
            productAssignment.ProductId = proxyProductAssignment.Product.Id;
            productAssignment.GroupId = proxyProductAssignment.Group.Id;
            productAssignment.Weight = proxyProductAssignment.Weight;
            // The validity dates are copied without sentinel handling, unlike the price and
            // discount converters.
            productAssignment.ValidFrom = proxyProductAssignment.ValidFrom;
            productAssignment.ValidTo = proxyProductAssignment.ValidTo;
            // GroupTypeId comes from the assigned group's own type and stays at its default when
            // the group has none.
            if (proxyProductAssignment.Group.ProductGroupType != null)
            {
                productAssignment.GroupTypeId = proxyProductAssignment.Group.ProductGroupType.Id;
            }

            return productAssignment;
        }

        /// <summary>
        /// Builds the user stamp recorded for changes made through the admin tool by prefixing
        /// "AT_" to the session login, so "admin" becomes "AT_admin". Only LoginName is set.
        /// session and session.User must be non-null. A null Login still yields "AT_", because
        /// string concatenation treats null as empty.
        /// </summary>
        public static UserVO CreateChangeUser(SessionVO session)
        {
            return new UserVO(){ LoginName = "AT_"  + session.User.Login };
        }

        /// <summary>
        /// Maps a promo group. OrgUnit, Group and Period must all be present for a full VO. If any
        /// one is null, only the Id is returned, as with product assignments.
        /// </summary>
        public static PromoGroupVO CreatePromoGroupVO(welvolor.dalnetix.Core.Values.PromoGroupVO proxyPromoGroup)
        {
            if (proxyPromoGroup == null)
                return null;
            if (proxyPromoGroup.OrgUnit == null || proxyPromoGroup.Group == null || proxyPromoGroup.Period == null)
                return new PromoGroupVO(proxyPromoGroup.Id);
            // The promo type is carried as the service's TypeName string, not as an id.
            return new PromoGroupVO
            {
                Id = proxyPromoGroup.Id,
                OrgUnitId = proxyPromoGroup.OrgUnit.Id,
                PeriodId = proxyPromoGroup.Period.Id,
                GroupId = proxyPromoGroup.Group.Id,
                Type = proxyPromoGroup.TypeName
            };
        }

        /// <summary>
        /// Maps a sales discount with no transfer-order relations. proxySalesDiscount must be
        /// non-null because its Id is read first. The optional references (product group, dynamic
        /// field, institution, distributor, discount type, conditional group) only set their id
        /// when present.
        /// </summary>
        public static SalesDiscountVO CreateSalesDiscountVO(welvolor.dalnetix.Core.Values.SalesDiscountVO proxySalesDiscount)
        {
            SalesDiscountVO salesDiscount = new SalesDiscountVO(proxySalesDiscount.Id);
            if (proxySalesDiscount.ProductGroup != null)
            {
                salesDiscount.ProductGroupId = proxySalesDiscount.ProductGroup.Id;
            }            
            // The date rules are asymmetric. DateValidFrom becomes null only for
            // DateTime.MinValue, and DateValidTo becomes null only for DateTime.MaxValue. For
            // example, a ValidTo of DateTime.MinValue is kept as a real date, while for prices it
            // would become null.
            if (proxySalesDiscount.ValidFrom != DateTime.MinValue)
                salesDiscount.DateValidFrom = proxySalesDiscount.ValidFrom;
            else
                salesDiscount.DateValidFrom = null;
            if (proxySalesDiscount.ValidTo != DateTime.MaxValue)
                salesDiscount.DateValidTo = proxySalesDiscount.ValidTo;
            else
                salesDiscount.DateValidTo = null;
            // The dynamic-field value is copied only together with its field Id, so DFItemValue is
            // never set without DFItemID.
            if (proxySalesDiscount.DynField != null)
            {
                salesDiscount.DFItemID = proxySalesDiscount.DynField.Id;
                salesDiscount.DFItemValue = proxySalesDiscount.DynFieldValue;
            }
            if (proxySalesDiscount.Institution != null)
            {
                salesDiscount.InstitutionId = proxySalesDiscount.Institution.Id;
            }
            if (proxySalesDiscount.Distributor != null)
            {
                salesDiscount.DistributorId = proxySalesDiscount.Distributor.Id;
            }                
            salesDiscount.Price = proxySalesDiscount.Price;
            // Percentage is cast to decimal? because the target type differs from the source.
            salesDiscount.Percentage = (decimal?)proxySalesDiscount.Percentage;
            salesDiscount.PaidPieces = proxySalesDiscount.PaidPieces;
            salesDiscount.FreePieces = proxySalesDiscount.FreePieces;
            salesDiscount.Name = proxySalesDiscount.Name;
            salesDiscount.ActionCode = proxySalesDiscount.DistributorActionCode;
            if (proxySalesDiscount.DiscountType != null)
            {
                salesDiscount.DiscountTypeId = proxySalesDiscount.DiscountType.Id;
            }
            // PiecesFrom and ValueFrom are the thresholds for the main product group, and the two
            // Conditional values below are the thresholds for the conditional group. The
            // conditional thresholds are copied even when ConditionalProductGroup is null.
            salesDiscount.PiecesFrom = proxySalesDiscount.PiecesFromLevel;
            salesDiscount.ValueFrom = proxySalesDiscount.ValueFromLevel;
            salesDiscount.IsCumulative = proxySalesDiscount.IsCumulative;
            salesDiscount.PiecesFromConditional = proxySalesDiscount.ConditionalProductGroup_PiecesFromLevel;
            salesDiscount.ValueFromConditional = proxySalesDiscount.ConditionalProductGroup_ValueFromLevel;
            if (proxySalesDiscount.ConditionalProductGroup != null)
            {
                salesDiscount.ProductGroupConditionalId = proxySalesDiscount.ConditionalProductGroup.Id;
            }
            return salesDiscount;
        }

        /// <summary>
        /// Repeats the field mapping of the single-argument overload, then attaches transfer-order
        /// template relations from a dictionary keyed by discount Id. The mapping is duplicated, so
        /// a field added to one overload is not picked up by the other.
        /// </summary>
        public static SalesDiscountVO CreateSalesDiscountVO(welvolor.dalnetix.Core.Values.SalesDiscountVO proxySalesDiscount,
        Dictionary<Guid, List<welvolor.dalnetix.Core.Values.TransferOrder.SalesDiscountTORelVO>> toSalesDiscountsTORelations)
        {
            SalesDiscountVO salesDiscount = new SalesDiscountVO(proxySalesDiscount.Id);
            if (proxySalesDiscount.ProductGroup != null)
            {
                salesDiscount.ProductGroupId = proxySalesDiscount.ProductGroup.Id;
            }
            if (proxySalesDiscount.ValidFrom != DateTime.MinValue)
                salesDiscount.DateValidFrom = proxySalesDiscount.ValidFrom;
            else
                salesDiscount.DateValidFrom = null;
            if (proxySalesDiscount.ValidTo != DateTime.MaxValue)
                salesDiscount.DateValidTo = proxySalesDiscount.ValidTo;
            else
                salesDiscount.DateValidTo = null;
            if (proxySalesDiscount.DynField != null)
            {
                salesDiscount.DFItemID = proxySalesDiscount.DynField.Id;
                salesDiscount.DFItemValue = proxySalesDiscount.DynFieldValue;
            }
            if (proxySalesDiscount.Institution != null)
            {
                salesDiscount.InstitutionId = proxySalesDiscount.Institution.Id;
            }
            if (proxySalesDiscount.Distributor != null)
            {
                salesDiscount.DistributorId = proxySalesDiscount.Distributor.Id;
            }
            salesDiscount.Price = proxySalesDiscount.Price;
            salesDiscount.Percentage = (decimal?)proxySalesDiscount.Percentage;
            salesDiscount.PaidPieces = proxySalesDiscount.PaidPieces;
            salesDiscount.FreePieces = proxySalesDiscount.FreePieces;
            salesDiscount.Name = proxySalesDiscount.Name;
            salesDiscount.ActionCode = proxySalesDiscount.DistributorActionCode;
            if (proxySalesDiscount.DiscountType != null)
            {
                salesDiscount.DiscountTypeId = proxySalesDiscount.DiscountType.Id;
            }
            salesDiscount.PiecesFrom = proxySalesDiscount.PiecesFromLevel;
            salesDiscount.ValueFrom = proxySalesDiscount.ValueFromLevel;
            salesDiscount.IsCumulative = proxySalesDiscount.IsCumulative;
            salesDiscount.PiecesFromConditional = proxySalesDiscount.ConditionalProductGroup_PiecesFromLevel;
            salesDiscount.ValueFromConditional = proxySalesDiscount.ConditionalProductGroup_ValueFromLevel;
            if (proxySalesDiscount.ConditionalProductGroup != null)
            {
                salesDiscount.ProductGroupConditionalId = proxySalesDiscount.ConditionalProductGroup.Id;
            }

            // When the dictionary is null, the relation list is left exactly as the VO constructor
            // made it. When the dictionary is non-null, the list is guaranteed to exist, so a
            // discount with no entry in the dictionary gets an empty list rather than null.
            if (toSalesDiscountsTORelations != null)
            {
                if (salesDiscount.salesDiscountTOTemplateRelation == null)
                {
                    salesDiscount.salesDiscountTOTemplateRelation =
                        new List<SalesDiscountTOTemplateRelationVO>();
                }
                // The lookup uses the discount Id, which equals the proxy Id. Each relation in the
                // matching list becomes one VO in list order, and repeated relations are added
                // repeatedly. Each relation's SalesDiscount and TOTemplate are dereferenced and
                // must be non-null.
                if (toSalesDiscountsTORelations.ContainsKey(salesDiscount.Id))
                {
                    foreach (welvolor.dalnetix.Core.Values.TransferOrder.SalesDiscountTORelVO toRelation in
                        toSalesDiscountsTORelations[salesDiscount.Id])
                    {
                        SalesDiscountTOTemplateRelationVO discountTOTemplateRelation =
                            new Welvolor.Dalnetix.AdminTool.VO.TransferOrders.SalesDiscountTOTemplateRelationVO(toRelation.Id);
                        // SalesDiscountId comes from the relation's own SalesDiscount reference,
                        // not from the dictionary key used to find it.
                        discountTOTemplateRelation.SalesDiscountId = toRelation.SalesDiscount.Id;
                        discountTOTemplateRelation.TOTemplateId = toRelation.TOTemplate.Id;
                        if (salesDiscount.salesDiscountTOTemplateRelation == null)
                        {
                            salesDiscount.salesDiscountTOTemplateRelation =
                                new List<SalesDiscountTOTemplateRelationVO>();
                        }
                        salesDiscount.salesDiscountTOTemplateRelation.Add(discountTOTemplateRelation);
                    }
                }
            }
            return salesDiscount;
        }

        /// <summary>
        /// Maps a distributor. Null gives null. Parent, type and institution are optional. Three
        /// pairs of validity dates are kept separately: sales data, tender and transfer order.
        /// </summary>
        public static DistributorVO CreateDistributorVO(welvolor.dalnetix.Core.Values.DistributorVO proxyObject)
        {
            if (proxyObject == null) return null;
            DistributorVO returnObject = new DistributorVO(proxyObject.Id);
            returnObject.SalesDataId = proxyObject.SalesDataId;
            returnObject.Name = proxyObject.Name;
            returnObject.Key = proxyObject.Key;
            if (proxyObject.Parent != null)
                returnObject.ParentId = proxyObject.Parent.Id;
            if (proxyObject.DistributorType != null)
                returnObject.TypeId = proxyObject.DistributorType.Id;
            // All six distributor dates treat only DateTime.MinValue as "unset". A
            // DateTime.MaxValue ValidTo passes through unchanged here, whereas the discount
            // converter would turn it into null.
            if (proxyObject.SDValidFrom != DateTime.MinValue)
                returnObject.ValidFromSD = proxyObject.SDValidFrom;
            else
                returnObject.ValidFromSD = null;
            if (proxyObject.SDValidTo != DateTime.MinValue)
                returnObject.ValidToSD = proxyObject.SDValidTo;
            else
                returnObject.ValidToSD = null;
            if (proxyObject.TenderValidFrom != DateTime.MinValue)
                returnObject.ValidFromTender = proxyObject.TenderValidFrom;
            else
                returnObject.ValidFromTender = null;
            if (proxyObject.TenderValidTo != DateTime.MinValue)
                returnObject.ValidToTender = proxyObject.TenderValidTo;
            else
                returnObject.ValidToTender = null;
            if (proxyObject.TOValidFrom != DateTime.MinValue)
                returnObject.ValidFromTO = proxyObject.TOValidFrom;
            else
                returnObject.ValidFromTO = null;
            if (proxyObject.TOValidTo != DateTime.MinValue)
                returnObject.ValidToTO = proxyObject.TOValidTo;
            else
                returnObject.ValidToTO = null;
            // Active is true only when Flag is exactly "A". Because string equality is ordinal and
            // case-sensitive, "a", null or any other flag yield false.
            returnObject.Active = (proxyObject.Flag == "A");
            // The linked institution is optional. When it is absent, InstId keeps its default.
            if (proxyObject.Institution != null)
            {
                returnObject.InstId = proxyObject.Institution.Id;
            }
            returnObject.Idno1 = proxyObject.Idno1;
            returnObject.Idno2 = proxyObject.Idno2;
            returnObject.Idno3 = proxyObject.Idno3;
            returnObject.Idno4 = proxyObject.Idno4;
            returnObject.Idno5 = proxyObject.Idno5;
            returnObject.Idno6 = proxyObject.Idno6;
            returnObject.Idno7 = proxyObject.Idno7;
            returnObject.Idno8 = proxyObject.Idno8;
            returnObject.Idno9 = proxyObject.Idno9;
            return returnObject;
        }

        /// <summary>
        /// Maps a stock record. Null gives null and the product is optional. Both ValidFrom and
        /// ValidTo use DateTime.MinValue as the only "unset" value, the same rule as distributors.
        /// </summary>
        public static ProductStockVO CreateStockVO(welvolor.dalnetix.Core.Values.ProductStockVO proxyObject)
        {
            if (proxyObject == null) return null;
            ProductStockVO returnObject = new ProductStockVO(proxyObject.Id);
            if (proxyObject.Product != null)
                returnObject.ProductId = proxyObject.Product.Id;
            returnObject.Stock = proxyObject.Stock;
            if (proxyObject.ValidFrom != DateTime.MinValue)
                returnObject.ValidFrom = proxyObject.ValidFrom;
            else
                returnObject.ValidFrom = null;
            if (proxyObject.ValidTo != DateTime.MinValue)
                returnObject.ValidTo = proxyObject.ValidTo;
            else
                returnObject.ValidTo = null;
            returnObject.ChangeUser = proxyObject.ChangedUser;
            returnObject.ChangeDate = proxyObject.ChangedDate;
            return returnObject;
        }

        /// <summary>
        /// Maps a minimum-stock record in the same shape as CreateStockVO, including the
        /// DateTime.MinValue-to-null rule on both dates. It carries Min instead of Stock.
        /// </summary>
        public static StockMinimumVO CreateStockMinimumVO(welvolor.dalnetix.Core.Values.ProductStockMinVO proxyObject)
        {
            if (proxyObject == null) return null;
            StockMinimumVO returnObject = new StockMinimumVO(proxyObject.Id);
            if (proxyObject.Product != null)
                returnObject.ProductId = proxyObject.Product.Id;
            returnObject.Min = proxyObject.Min;
            if (proxyObject.ValidFrom != DateTime.MinValue)
                returnObject.ValidFrom = proxyObject.ValidFrom;
            else
                returnObject.ValidFrom = null;
            if (proxyObject.ValidTo != DateTime.MinValue)
                returnObject.ValidTo = proxyObject.ValidTo;
            else
                returnObject.ValidTo = null;
            returnObject.ChangeUser = proxyObject.ChangedUser;
            returnObject.ChangeDate = proxyObject.ChangedDate;
            return returnObject;
        }   
        
        /// <summary>
        /// Converts a service upload record into the admin VO. The record's Id becomes Identity and
        /// the status enum becomes a string. The overload below takes the opposite direction, and
        /// the compiler picks between the two by argument type.
        /// </summary>
        public static SDUploadVO CreateSDUploadVO(Seltevan.dalnetix.Communication.Synchronization.SalesUploadBO proxyObject)
        {
            if (proxyObject == null) return null;
            SDUploadVO returnObject = new SDUploadVO();
            returnObject.Identity = proxyObject.Id;
            returnObject.PeriodId = proxyObject.PeriodId;
            returnObject.UploadDate = proxyObject.UploadDate;
            returnObject.GenerateDate = proxyObject.GenerateDate;
            // ToString yields the member name for a defined enum value, which is the form the
            // reverse conversion parses back.
            returnObject.UploadStatus = proxyObject.UploadStatus.ToString();
            returnObject.ErrorMessage = proxyObject.ErrorMessage;
            returnObject.UploadUser = proxyObject.UploadUser;
            returnObject.GeounitId = proxyObject.GeounitId;
            returnObject.DateFrom = proxyObject.DateFrom;
            returnObject.DateTo = proxyObject.DateTo;
            return returnObject;
        }

        /// <summary>
        /// Rebuilds the service upload record from the admin VO so it can be sent back. Null gives
        /// null. Every field except the status is copied directly.
        /// </summary>
        public static Seltevan.dalnetix.Communication.Synchronization.SalesUploadBO CreateSDUploadVO(SDUploadVO atObject)
        {
            if (atObject == null) return null;
            Seltevan.dalnetix.Communication.Synchronization.SalesUploadBO returnObject = new Seltevan.dalnetix.Communication.Synchronization.SalesUploadBO();
            returnObject.Id = atObject.Identity;
            returnObject.PeriodId = atObject.PeriodId;
            returnObject.UploadDate = atObject.UploadDate;
            returnObject.GenerateDate = atObject.GenerateDate;
            welvolor.dalnetix.Communication.Messages.SalesUploadStatus uploadStatus;
            // The status string is parsed ignoring case. A null, empty or unknown name makes
            // TryParse return false, and a plain Exception is then thrown with the offending text.
            // A string of digits parses even when no enum member has that value.
            if (!Enum.TryParse(atObject.UploadStatus, true, out uploadStatus))
            {
                throw new Exception("Status " + atObject.UploadStatus + " does not exist in the PackageBO.Statuses enum");
            }
            returnObject.UploadStatus = uploadStatus;
            returnObject.ErrorMessage = atObject.ErrorMessage;
            returnObject.UploadUser = atObject.UploadUser;
            returnObject.GeounitId = atObject.GeounitId;
            returnObject.DateFrom = atObject.DateFrom;
            returnObject.DateTo = atObject.DateTo;
            return returnObject;
        }

        /// <summary>
        /// Copies an upload validation result, including its flags, message and the four lists of
        /// missing reference codes, into the admin VO. pRes must be non-null.
        /// </summary>
        public static SalesDataValidationResultVO CreateSalesDataValidationResultVO(SalesDataUploadResult pRes)
        {
            return new SalesDataValidationResultVO()
            {
                DataExists = pRes.DataExists,
                Message = pRes.Message,
                MissingDistributors = pRes.MissingDistributors,
                MissingLOKs = pRes.MissingLOKs,
                MissingSUKLs = pRes.MissingSUKLs,
                MissingVDLs = pRes.MissingVDLs,
                Succeeded = pRes.Succeeded
            };
        }

        /// <summary>
        /// Maps a product-to-contract-type link. Null gives null. The contract type, product group
        /// and product are each optional, so a link may carry any combination of these ids.
        /// </summary>
        public static ProductCoTypeVO CreateProductCoType(TelsaVio.Core.Values.Finance.Contract.ProductCotypeVO proxyObject)
        {
            if (proxyObject == null)
                return null;
            ProductCoTypeVO returnObject = new ProductCoTypeVO(proxyObject.Id);
            if (proxyObject.Cotype != null)
                returnObject.ContractTypeId = proxyObject.Cotype.Id;
            if (proxyObject.ProductGroup != null)
                returnObject.ProductGroupId = proxyObject.ProductGroup.Id;
            if (proxyObject.Product != null)
                returnObject.ProductId = proxyObject.Product.Id;

            return returnObject;
        }

        /// <summary>
        /// Maps a manufacturer's name, address parts, Idno1 and note. Null gives null, and the Id
        /// is passed through the constructor.
        /// </summary>
        public static ManufacturerVO CreateManufacturer(welvolor.dalnetix.Core.Values.ManufacturerVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            return new ManufacturerVO(proxyObject.Id)
            {
                Name = proxyObject.Name,
                Street = proxyObject.Street,
                City = proxyObject.City,
                Zip = proxyObject.Zip,
                Idno1 = proxyObject.Idno1,
                Note = proxyObject.Note
            };
        } 

        /// <summary>
        /// Maps a product-group specialization link. Null gives null and both references are
        /// optional. The validity dates are copied without sentinel conversion.
        /// </summary>
        public static ProductGroupSpecializationVO CreateProductGroupSpecialization(welvolor.dalnetix.Core.Values.ProductGroupSpecializationVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            ProductGroupSpecializationVO returnObject = new ProductGroupSpecializationVO(proxyObject.Id);
            if (proxyObject.ProductGroup != null)
                returnObject.ProductGroupId = proxyObject.ProductGroup.Id;
            if (proxyObject.Specialization != null)
                returnObject.SpecializationId = proxyObject.Specialization.Id;
            returnObject.ValidFrom = proxyObject.ValidFrom;
            returnObject.ValidTo = proxyObject.ValidTo;

            return returnObject;
        } 

        /// <summary>
        /// Flattens a distributor's institution code into one row. The row holds the distributor's
        /// id and name, the linked institution's id, name, address and VDL, and the customer data
        /// stored on the code itself. Null gives null.
        /// </summary>
        public static DistributorInstCodeVO CreateDistributorInstCode(welvolor.dalnetix.Core.Values.TransferOrders.DistributorInstitutionCodeVO pxDistInstCode)
        {
            if (pxDistInstCode == null)
                return null;

            Welvolor.Dalnetix.AdminTool.VO.SalesData.DistributorInstCodeVO atCode = new DistributorInstCodeVO(pxDistInstCode.Id);
            if (pxDistInstCode.Distributor != null)
            {
                atCode.DistributorId = pxDistInstCode.Distributor.Id;
                atCode.DistributorName = pxDistInstCode.Distributor.Name;
            }
            if (pxDistInstCode.Institution != null)
            {
                atCode.InstitutionId = pxDistInstCode.Institution.Id;
                atCode.InstitutionName = pxDistInstCode.Institution.DisplayName;
                // Address fields are read only when the institution has an address. Active also
                // comes from the address, so without an address Active keeps the VO default.
                if (pxDistInstCode.Institution.Address != null)
                {
                    atCode.InstitutionStreet = pxDistInstCode.Institution.Address.AddressLine1;
                    atCode.InstitutionCity = pxDistInstCode.Institution.Address.City;
                    atCode.InstitutionParish = pxDistInstCode.Institution.Address.Parish;
                    atCode.InstitutionZIP = pxDistInstCode.Institution.Address.Zip;
                    atCode.Active = pxDistInstCode.Institution.Address.Active;
                }
                // VDL is read whenever an institution is linked, whether or not it has an address.
                atCode.InstitutionVDL = pxDistInstCode.Institution.VDL;
            }
            atCode.ValidFrom = pxDistInstCode.ValidFrom;
            atCode.ValidTo = pxDistInstCode.ValidTo;
            // The Customer fields come from the code record itself, not from the linked
            // institution, so they are filled even when no institution is linked.
            atCode.CustomerCode = pxDistInstCode.CustomerCode;
            atCode.CustomerName = pxDistInstCode.CustomerName;
            atCode.CustomerStreet = pxDistInstCode.CustomerStreet;
            atCode.CustomerCity = pxDistInstCode.CustomerCity;
            atCode.CustomerZip = pxDistInstCode.CustomerZip;
            atCode.CustomerIco = pxDistInstCode.CustomerIco;
            atCode.Approved = pxDistInstCode.Approved;
            atCode.ApprovedBy = pxDistInstCode.ApprovedBy;
            atCode.Note = pxDistInstCode.Note;

            return atCode;
        }     
        
    }
}
