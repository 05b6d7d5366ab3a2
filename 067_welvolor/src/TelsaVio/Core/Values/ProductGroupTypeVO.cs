/*
 * Product-group classification type: a TypeVO whose Group is always TypeGroup.ProductGroupTypes,
 * adding only constructors.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class ProductGroupTypeVO : TypeVO
	{
		public ProductGroupTypeVO() : base()
		{
		}

		public ProductGroupTypeVO(Guid pId)
		{
			Id = pId;
		}

        public override TypeGroup Group
        {
			get { return TypeVO.TypeGroup.ProductGroupTypes; }
        }
    } 
} 
