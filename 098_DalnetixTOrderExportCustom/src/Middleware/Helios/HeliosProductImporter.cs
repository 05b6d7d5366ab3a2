using EServer.Utils;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Business;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using NHibernate.Transaction;
using Newtonsoft.Json.Linq;
using Serilog;
using Spring.Data.NHibernate;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Dalnetix.TOrder.Export.Custom.Middleware.Helios
{
    using Product = global::Dalnetix.Common.Domain.Product;

    public class HeliosProductImporter : HeliosBaseImporter
    {
        static readonly Serilog.ILogger Log = Serilog.Log.ForContext<HeliosProductImporter>();



        private readonly IProductDao _productDao;
        private readonly IBrandDao _brandDao;


        public IDao<ProductGroupItem> _productGroupItemDao { get; set; }


        protected Guid? AllProductGroupId { get; set; }
        protected Guid InititalBrandId { get; set; }

        protected bool UseADCCodeForIdno1 { get; set; }


        public HeliosProductImporter(EServerUtils eSu, IProductDao productDao, IBrandDao brandDao,IDao<ProductGroupItem> productGroupItemDao) : base(eSu, 55, "hvw_PrehledProduktuCRM")
        {
            _productDao   =   productDao;
            _brandDao     =   brandDao; 


            _productGroupItemDao = productGroupItemDao;

        }




        protected override void ProcessResult(JObject hResult)
        {

            // Products without Idno1 are left out, so only these can match an ERP item.
            List<Product> currentlyImportedProducts = _productDao.List().Where(x => x.Idno1 != null).ToList();



            foreach (var item in EServerUtils.HReturnList(hResult))
            {

                // Matches an active product by ERP ID, or by ADC code compared case-insensitively
                // when that option is on; any item with a match is skipped, so existing products
                // are never updated.
                Product curProd = currentlyImportedProducts.FirstOrDefault(x =>
                    (x.Idno1 == item.ID.Value ||
                     (UseADCCodeForIdno1 && !String.IsNullOrEmpty(item.ADCCode?.Value) && x.Idno1.ToLowerInvariant() == item.ADCCode?.Value?.ToLowerInvariant()))
                    && x.Flag == ObjectState.Active);

                if( curProd == null && 
                    (item.Blokovano.Value == "0"))
                {
                    curProd      =   new Product();

                    curProd.Idno1 = item.ID.Value;
                    curProd.Idno2 = item.RegCis.Value;
                    curProd.Idno3 = item.SORTIMENT_Id.Value;
                    curProd.Name  = item.Nazev1.Value;

                    curProd.Sukl = item.SKP.Value;

                    // An empty VAT rate becomes 0; any other value must parse as a decimal, or the
                    // import stops with an exception.
                    curProd.Dph =   String.IsNullOrEmpty(item.SazbaDPHVystup.Value) ? 0 : decimal.Parse(item.SazbaDPHVystup.Value);

                    curProd.B2BActive = item.Blokovano.Value == "0";
                    curProd.Ean = item.PDK.Value;
                    curProd.Sap = item.EAN.Value;


                    curProd.Brand       =   new global::Dalnetix.Common.Domain.Brand() { Id = InititalBrandId };


                    curProd.ProductType =   new DramerexType() { Id = new Guid("9d63d201-1890-4277-adda-37f014167dd5") }; 

                    // Running number is one above the highest in the list, including products
                    // added earlier in this run; with no numbers yet, the first product gets 1.
                    curProd.Product5000 =   currentlyImportedProducts.Select(x => x.Product5000).Max().GetValueOrDefault() + 1;

                    #region
                    // Runs after the fields are set, so with the ADC option on and a code present,
                    // the ADC code replaces the ERP ID as Idno1.
                    if (UseADCCodeForIdno1 && !String.IsNullOrEmpty(item.ADCCode.Value))
                    {
                        curProd.Idno1 = item.ADCCode.Value;
                    }
                    #endregion

                    curProd = _productDao.Save(curProd);


                    // Adding the saved product lets later items in the same result match it and
                    // raises the next running number, so duplicate rows create only one product.
                    currentlyImportedProducts.Add(curProd);

                    Log.Information("Inserted produkt {productName}", curProd.Name);



                    if (AllProductGroupId.HasValue)
                    {
                        //Pridej vsem produktum v "Vse" skupine

                        ProductGroupItem productGroupItem = new ProductGroupItem();

                        productGroupItem.ProductGroup = new ProductGroup(AllProductGroupId.Value);
                        // References the saved product by Id only, so the product must be saved
                        // first.
                        productGroupItem.Product = new global::Dalnetix.Common.Domain.Product() { Id = curProd.Id };
                        productGroupItem.Weight = 1;

                        _productGroupItemDao.Save(productGroupItem);
                    }
                }

            }

            Log.Information("Import produktu z Heliosu se zdaril.");

        }

    }
}
