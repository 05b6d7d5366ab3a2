/*
 * Product-brand classification type: a TypeVO whose Group is always TypeGroup.ProductBrands,
 * adding only constructors.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class ProductBrandTypeVO : TypeVO
	{
		public ProductBrandTypeVO() : base()
		{
		}

		public ProductBrandTypeVO(Guid pId)
		{
			Id = pId;
		}

        public override TypeGroup Group
        {
            get { return TypeGroup.ProductBrands; }
        }
	} 
} 
