/*
 * Product classification type: a TypeVO whose Group is always TypeGroup.Products, adding only
 * constructors.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class ProductTypeVO : TypeVO
	{
		public ProductTypeVO() : base()
		{
		}
		public ProductTypeVO(Guid pId)
		{
			Id = pId;
		}

        public override TypeGroup Group
        {
            get { return TypeGroup.Products; }
        }
    } 
} 
