/*
 * Business object for ProductGroupVO over ProductGroupDO, built on BaseBO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
	public class ProductGroupBO:BaseBO<ProductGroupVO, ProductGroupDO>
	{
		public ProductGroupBO()
		{
		}

		public ProductGroupBO(ProductGroupVO pVO)
            : base(pVO)
		{
		}

        /// <summary>
        /// Copies the inherited List() result into a new List.
        /// </summary>
        [Obsolete]
		public List<ProductGroupVO> listAll()
		{
			return List().ToList();
		}

	}
}
