/*
 * Assigns a specialization to a product group for a validity period. Both Ids are plain Guids, so
 * a missing link reads as Guid.Empty, not null. ValidFrom and ValidTo override the base only to
 * add visibility and sync attributes; their values stay stored in the base. Clone copies them
 * through these overrides.
 */
using System;
using System.ComponentModel;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Common;


namespace Welvolor.Dalnetix.AdminTool.VO.SalesData
{
	[Serializable]
	[SynchronizationIdAttribute("Id")]
	[RequestNameProperty("RequestName")]
	[EntityLocalizableKey("Specialization Product assignment")]
	public class ProductGroupSpecializationVO : BEVO
	{

		#region Constructors
		public ProductGroupSpecializationVO() : base()
		{
			this.Id = System.Guid.NewGuid();
		}

		public ProductGroupSpecializationVO(System.Guid pId) : base()
		{
			this.Id = pId;
		}

		#endregion

		#region Properties 

		[SynchronizationAttribute]
		public Guid ProductGroupId { get; set; }

		[SynchronizationAttribute]
		public Guid SpecializationId { get; set; }

        /// <summary>
        /// Browsable(true) shows the date in property grids, and get and set pass straight to the
        /// base, so this property and base code always see one value.
        /// </summary>
        [Browsable(true)]
        [SynchronizationAttribute]
        public override DateTime? ValidFrom
        {
            get => base.ValidFrom;
            set => base.ValidFrom = value;
        }

        [Browsable(true)]
        [SynchronizationAttribute]
        public override DateTime? ValidTo
        {
            get => base.ValidTo;
            set => base.ValidTo = value;
        }

		/// <summary>
		/// RequestNameProperty names this as the request name, yet it is hidden from property grids
		/// and has no sync attribute.
		/// </summary>
		[Browsable(false)]
		public string RequestName { get; set; }

		#endregion

		#region Override of AtVO

		public override AtVO Clone(bool pCloneId)
		{
			ProductGroupSpecializationVO c = new ProductGroupSpecializationVO();
			if (pCloneId)
				c.Id = this.Id;
			c.ProductGroupId = this.ProductGroupId;
			c.SpecializationId = this.SpecializationId;
			c.ValidFrom = this.ValidFrom;
			c.ValidTo = this.ValidTo;
			return c;

		}

		#endregion

	}
}
