/*
 * Warehouse type whose TypeKey string maps to Personal, Central or None, with IsPersonal and
 * IsCentral derived from that mapping on each read.
 */
using System;
using TelsaVio.Core.Values;

namespace dalnetix.Core.Values.Warehouse
{
	[Serializable]
	public class WarehouseTypeVO: TypeVO
	{
		public enum WarehouseTypes : byte
		{
			Personal = 0,
			Central = 1,
			None = 2
		}

		public WarehouseTypeVO()
		{}
		
		public WarehouseTypeVO(Guid pId)
		{
			this.Id = pId;
		}

		public override TypeGroup Group => TypeGroup.Warehouse;

		public WarehouseTypes WarehouseType
		{
			get
			{
				// Exact, case-sensitive match; any other key, including null, maps to None, so
				// both IsPersonal and IsCentral are false.
				switch (this.TypeKey)
				{
					case ("PERSONAL"):
						return WarehouseTypes.Personal;
					case ("CENTRAL"):
						return WarehouseTypes.Central;
					default:
						return WarehouseTypes.None;
				}
			}
		}

		public bool IsPersonal
		{
			get { return WarehouseType == WarehouseTypes.Personal; }
		}

		public bool IsCentral
		{
			get { return WarehouseType == WarehouseTypes.Central; }
		}

	}
}
