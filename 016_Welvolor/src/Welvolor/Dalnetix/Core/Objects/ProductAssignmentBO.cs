/*
 * Holds one ProductAssignmentVO and loads or lists assignments through the ProductAssignmentDO
 * singleton. It implements IBusinessObject itself instead of deriving from BaseBO.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
	public class ProductAssignmentBO: IBusinessObject
	{
		private ProductAssignmentVO _vo = new ProductAssignmentVO();

		public ProductAssignmentVO Values
		{
			get { return _vo; }
			set { _vo = value; }
		}

		/// <summary>
		/// Exposes the same object as Values, typed as the IValueObject interface.
		/// </summary>
		public IValueObject ValuesVO
		{
			get { return _vo; }
		}

		/// <summary>
		/// Finds asigned products (product groups) to some orgunit
		/// </summary>
		/// <returns>if sucessful returns true</returns>
		public bool find()
		{
			if(ProductAssignmentDO.Instance.find(_vo))
				return true;
			return false;
		}

        /// <summary>
        /// Forwards to the data object's list overload that takes product groups and a date.
        /// </summary>
        public static List<ProductAssignmentVO> listByGroupsAndDate(List<ProductGroupVO> pGroups, DateTime pDate)
        {
            return ProductAssignmentDO.Instance.list(pGroups, pDate);
        }
		
		public static List<ProductAssignmentVO> list()
		{
			return ProductAssignmentDO.Instance.list();
		}
	}
}
