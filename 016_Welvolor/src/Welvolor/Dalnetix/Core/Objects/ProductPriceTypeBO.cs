using System;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace welvolor.dalnetix.Core.Objects
{
	/// <summary>
	/// Looks up price types through the DramerexTypeSL cache instead of the database.
	/// </summary>
	public class ProductPriceTypeBO : TypeBO, IBusinessObject
	{
		private ProductPriceTypeVO _vo = new ProductPriceTypeVO();

		public ProductPriceTypeVO Values
		{
			get { return _vo; }
			set { _vo = value; }
		}

		public IValueObject ValuesVO
		{
			get { return _vo; }
		}

		public ProductPriceTypeBO() { }

		public ProductPriceTypeBO(ProductPriceTypeVO vo)
		{
			this._vo = (vo == null) ? new ProductPriceTypeVO() : vo;
		}

		/// <summary>
		/// Gets the item by key.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public static ProductPriceTypeVO getItemByKey(ProductPriceTypeVO.Types type)
		{
			// The enum value is mapped to its string key before the cache lookup.
			string typeKey = ProductPriceTypeVO.mapTypesToString(type);
			return DramerexTypeSL<ProductPriceTypeVO>.Instance.GetItemByKey(typeKey);
		}

		/// <summary>
		/// Gets the item by id.
		/// </summary>
		/// <param name="pId">The p id.</param>
		/// <returns></returns>
		public static ProductPriceTypeVO getItemById(Guid pId)
		{
			return DramerexTypeSL<ProductPriceTypeVO>.Instance.GetItemById(pId);
		}
	}
}
