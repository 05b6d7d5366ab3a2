/*
 * Extension methods that turn domain brands, manufacturers, products, molecules, product legal
 * entities and product prices into service DTOs. Each copies scalar fields and replaces missing
 * references with Guid.Empty, null or the DateTime bounds. The product method builds nested DTOs
 * only when its flags ask for them, using the brand and manufacturer methods here and CreateDto on
 * its dosage form, container type, product type and category.
 */
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Product.Service.Contract.Dto;
namespace Dalnetix.Product.Service.Dto.Helper
{
    public static class BrandExt
    {
        /// <summary>
        /// The domain No becomes Key. A brand without a BrandType gets Guid.Empty, and its molecule
        /// becomes a MoleculeDto that carries only the Id.
        /// </summary>
        public static BrandDto CreateDto(this Common.Domain.Brand obj)
        {
            BrandDto result = new BrandDto
            {
                Id = obj.Id,
                Name = obj.Name,
                Key = obj.No,
                Idno1 = obj.Idno1,
                Idno2 = obj.Idno2,
                BrandType = obj.BrandType == null ? System.Guid.Empty : obj.BrandType.Id,
                ManufacturerId = obj.ManufacturerId,
                Molecule = obj.Molecule == null ? null : new MoleculeDto
                {
                    Id = obj.Molecule.Id
                }
            };
            return result;
        }

        public static ManufacturerDto CreateDto(this Dalnetix.Common.Domain.Manufacturer obj)
        {
            ManufacturerDto result = new ManufacturerDto
            {
                Id = obj.Id,
                Name = obj.Name
            };

            return result;
        }

        /// <summary>
        /// Scalar fields are always copied, and the three flags add nested DTOs; a flag left false
        /// leaves that property unset. Nullable Product5000 and B2BActive fall back to 0 and false,
        /// so a product with no B2BActive value comes out disabled.
        /// </summary>
        public static ProductDto CreateDto(this Common.Domain.Product obj, bool loadtypes = false, bool loadBrand = false, bool loadDetail = false)
        {
            ProductDto result = new ProductDto
            {
                Id = obj.Id,
                Name = obj.Name,
                Key = obj.No,
                Idno1 = obj.Idno1,
                Idno2 = obj.Idno2,
                Idno3 = obj.Idno3,
                Sukl = obj.Sukl,
                Sap = obj.Sap,
                Ean = obj.Ean,
                Dph = obj.Dph,                
                Description = obj.Description,
                Link = obj.Link,
                Units = obj.Units,
                DecimalsToValue = obj.DecimalsToValue,
                PiecesInPkg = obj.PiecesInPkg,
                PackageStrengthInMg = obj.PackageStrengthInMg,
                SalesId = obj.Product5000 ?? 0,
                DosageFormDetailed = obj.DosageFormDetail,
                Enabled = obj.B2BActive ?? false,
                ProductTypeId = obj.ProductType == null ? System.Guid.Empty : obj.ProductType.Id
            };

            // Each type reference is checked for null first, so a missing dosage form gives a null
            // DosageForm instead of a call on null.
            if (loadtypes)
            {
                result.DosageForm = obj.DosageForm == null ? null : obj.DosageForm.CreateDto();
                result.ContainerType = obj.ContainerType == null ? null : obj.ContainerType.CreateDto();
                result.ProductType = obj.ProductType == null ? null : obj.ProductType.CreateDto();
                result.ProductCategory = obj.ProductCategory == null ? null : obj.ProductCategory.CreateDto();
            }

            if(loadBrand)
            {
                result.Brand = obj.Brand == null ? null : obj.Brand.CreateDto();
            }

            // Manufacturer is assigned only when present, so with loadDetail set and no
            // manufacturer the property keeps the value ProductDto starts with.
            if(loadDetail)
            {
                if(obj.Manufacturer != null)
                {
                    result.Manufacturer = obj.Manufacturer.CreateDto();
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the Molecule overload, this sets no Id. The INN comes from the linked Molecule,
        /// and mass, volume and their units come from the product link.
        /// </summary>
        public static MoleculeDto CreateDto(this Common.Domain.ProductMolecule molecule)
        {
            return new MoleculeDto
            {
                Inn = molecule.Molecule.Inn,
                Mass = molecule.Mass,
                MassUnit = molecule.MassUnit,
                Volume = molecule.Volume,
                VolumeUnit = molecule.VolumeUnit
            };
        }

        public static MoleculeDto CreateDto(this Common.Domain.Molecule molecule)
        {
            MoleculeDto result = new MoleculeDto
            {
                Id = molecule.Id,
                Inn = molecule.Inn,
            };

            return result;
        }

        /// <summary>
        /// Supplier is optional and gives a null SupplierName, while LegalEntityName is read
        /// directly from LegalEntity.
        /// </summary>
        public static ProductLegalEntityDto CreateDto(this Common.Domain.ProductLegalEntity obj)
        {
            ProductLegalEntityDto result = new ProductLegalEntityDto
            {
                Id = obj.Id,
                SupplierName = obj.Supplier == null ? null : obj.Supplier.Name,
                LegalEntityName = obj.LegalEntity.Name,
                LocalSku = obj.LocalSku
            };
            return result;
        }

        /// <summary>
        /// Name, Key and PriceTypeId all come from PriceType, and a missing GeoUnit or Manufacturer
        /// gives a null id. An open start becomes DateTime.MinValue and an open end becomes
        /// DateTime.MaxValue, so a price with no ValidTo passes a date &lt;= ValidTo test for every
        /// date.
        /// </summary>
        public static ProductPriceDto CreateDto(this Common.Domain.ProductPrice obj)
        {
            ProductPriceDto result = new ProductPriceDto
            {
                Id = obj.Id,
                Name = obj.PriceType.Name,
                Key = obj.PriceType.Key,
                Price = obj.Price,
                ProductId = obj.Product.Id,
                GeoUnitId = obj.GeoUnit == null ? null : obj.GeoUnit.Id,
                ManufacturerId = obj.Manufacturer == null ? null : obj.Manufacturer.Id,
                PriceTypeId = obj.PriceType.Id,

                Currency = obj.Currency,
                ValidFrom = obj.ValidFrom.HasValue ? obj.ValidFrom.Value : System.DateTime.MinValue,
                ValidTo = obj.ValidTo.HasValue ? obj.ValidTo.Value : System.DateTime.MaxValue
            };
            return result;
        }
    }
}
