/*
 * Combines a product group, an org unit and a period into one entry. Its type is carried only as a
 * TypeName string.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
	public class PromoGroupVO : BaseVO
	{
		public PromoGroupVO()
			: base()
		{ }

		public PromoGroupVO(Guid pId)
			: base()
		{
			Id = pId;
		}

		public ProductGroupVO Group { get; set; }
		public OrgUnitVO OrgUnit { get; set; }
		public PeriodVO Period { get; set; }
		public string TypeName { get; set; }
	}

}
