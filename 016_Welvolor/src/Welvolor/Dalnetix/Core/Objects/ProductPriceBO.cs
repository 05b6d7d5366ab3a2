using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace welvolor.dalnetix.Core.Objects
{
	/// <summary>
	/// Holds one ProductPriceVO. Values and ValuesVO always return the same object.
	/// </summary>
	public class ProductPriceBO: IBusinessObject
	{
		private ProductPriceVO _vo = new ProductPriceVO();

		public ProductPriceVO Values
		{
			get { return _vo; }
			set { _vo = value; }
		}

		public IValueObject ValuesVO
		{
			get { return _vo; }
		}

		public ProductPriceBO() { }

		public ProductPriceBO(ProductPriceVO vo)
		{
			this._vo = (vo == null) ? new ProductPriceVO() : vo;			
		}

        /// <summary>
        /// Same loading rule as PeriodBO: new values give false, and loaded values skip the
        /// database.
        /// </summary>
        public bool ensureLoaded()
        {
            if (_vo.IsNew)
                return false;
            else if (!_vo.IsLoaded)
                if (!this.find())
                    return false;

            return true;
        }

        public bool find(Guid pId)
        {
            _vo = new ProductPriceVO(pId);
            return find();
        }

		/// <summary>
		/// Finds product's price 
		/// </summary>
		/// <returns>if sucessful returns true</returns>
		public bool find()
		{
			if (ProductPriceDO.Instance.find(_vo)) return true; 
			return false;
		}

		/// <summary>
		/// Saves product price  
		/// </summary>
		/// <param name="pChangeUser"></param>
		/// <returns></returns>
		public bool save(UserVO pChangeUser)
		{
            return ProductPriceDO.Instance.save(_vo, pChangeUser);
		}

		/// <summary>
		/// Searches all the products according to search configuration
		/// </summary>
		/// <param name="currentConfig">SearchConfigVO object</param>
		/// <returns>A DataSet with the found prices</returns>
		public static DataSet Search(SearchConfigVO currentConfig, bool filterOnlySalesProducts, bool allCurrencies = false)
		{
			// Visible non-price fields become product columns. Price fields are sent separately
			// below.
			var productFieldKeys = currentConfig.Fields
				.Where(fld => !fld.Hidden && !fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.ProductPrice))
				.Select(fld => fld.Key)
				.ToList();

			// Make sure the ProductID is always returned. Needed for clickable rows.
			if (!productFieldKeys.Contains("ID_0600"))
				productFieldKeys.Add("ID_0600");

			// Make sure the PriceAmount is always returned. Needed for previews and calculations after search
			if (!productFieldKeys.Contains("PRICE_0606"))
				productFieldKeys.Add("PRICE_0606");

			// The "UPP_" prefix is removed from price field keys; a key without the prefix is
			// passed through unchanged.
			var productPriceFieldKeys = currentConfig.Fields
				.Where(fld => !fld.Hidden && fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.ProductPrice))
				.Select(fld => fld.Key.Replace("UPP_", ""))
				.ToList();


			return ProductPriceDO.Instance.Search(productFieldKeys, productPriceFieldKeys, filterOnlySalesProducts, allCurrencies);
		}

		public static bool SyncSave(ProductPriceVO pVO)
		{
			return ProductPriceDO.Instance.SyncSave(pVO);
		}

        public static bool SyncSave(DataRow pData)
        {
            return ProductPriceDO.Instance.SyncSave(pData);
        }
        /// <summary>
        /// Deletes the price.
        /// </summary>
        /// <param name="pChangeUser">The user.</param>
        /// <returns></returns>
        public bool delete(UserVO pChangeUser)
        {
            return ProductPriceDO.Instance.delete(_vo, pChangeUser);
        }

		/// <summary>
		/// Lists the specified product by product price type.
		/// </summary>
		/// <param name="product">The product.</param>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public static List<ProductPriceVO> list(ProductVO product, ProductPriceTypeVO type, bool allCurrencies = false)
		{
			return ProductPriceDO.Instance.list(product, type, allCurrencies);
		}

		/// <summary>
		/// Lists all the price types that belong to a product.
		/// </summary>
		/// <param name="product">The product.</param>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public static List<ProductPriceVO> ListAll(ProductVO product, ProductPriceTypeVO type)
		{
            return ProductPriceDO.Instance.ListAll(product, type);
		}

        public static DataSet actualList()
        {
            return actualList(false, false);
        }
		/// <summary>
		/// Lists all relevant product prices
		/// </summary>
		public static DataSet actualList(bool filterOnlySalesProducts, bool allCurrencies = false)
		{
			return ProductPriceDO.Instance.actualList(filterOnlySalesProducts, allCurrencies);
		}

        /// <summary>
        /// Updates all prices from list based on price state (ADDED -> ADD, MODIFIED -> UPDATE, DELETED -> DELETE)
        /// </summary>
        /// <param name="priceList"></param>
        /// <returns></returns>
        public static bool updateByState(List<ProductPriceVO> priceList, UserVO pChangeUser)
        {
            // Every item is processed even if an earlier call returned false; the result is false
            // when any item failed. An exception stops the loop, and earlier items remain saved.
            bool result = true;
            foreach (ProductPriceVO item in priceList)
            {
                if (!updateByState(item, pChangeUser))
                    result = false;
            }
            return result;
        }

        /// <summary>
        /// Updates the price based on its state (ADDED -> ADD, MODIFIED -> UPDATE, DELETED -> DELETE)
        /// </summary>
        /// <param name="price"></param>
        /// <returns></returns>
        public static bool updateByState(ProductPriceVO price, UserVO pChangeUser)
        {
            try
            {
                // Added and Modified both go to save, and the data layer's result is returned. Any
                // other state, including an unchanged one, does nothing and returns true.
                bool result = true;
                switch (price.State)
                {
                    case VOStates.New:
                    case VOStates.Updated:
                        result = ProductPriceDO.Instance.save(price, pChangeUser);
                        break;
                    case VOStates.Deleted:
                        result = ProductPriceDO.Instance.delete(price, pChangeUser);
                        break;
                }
                return result;
            }
            catch (Exception)
            {
                // Rethrows the original exception with its stack trace kept, so callers see the
                // data-layer exception itself.
                throw;
            }
        }

        public static List<ProductPriceVO> ListWithProductAndBrand(DateTime pDate, ProductTypeVO pType, ProductPriceTypeVO pPriceType, string currency = null)
        {
            return ProductPriceDO.Instance.ListWithProductAndBrand(pDate, pType, pPriceType, currency);
        }

        public static List<ProductPriceVO> List(bool loadType)
        {
            // Passing null for both product and type asks for all prices, with a single currency.
            var prices = ProductPriceDO.Instance.list(null, null, false);
            if (loadType)
            {
                // Replaces each price's Type with the cached item for the same id. This assumes
                // p.Type is non-null, and the result may be null if the id is not cached.
                prices.ForEach(p => p.Type = ProductPriceTypeBO.getItemById(p.Type.Id));
            }
            return prices;
        }
	}

}
