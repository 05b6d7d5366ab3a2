using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	/// <summary>
	/// Contract type: key, display name and sort order.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("CO Type")]
	public class COTypeVO : BEVO
	{
		[Synchronization]
		public string Name { get; set; }

		[Synchronization]
		public string Key { get; set; }

		[Synchronization]
		public int Sorder { get; set; }

		public COTypeVO()
		{
			base.Id = Guid.NewGuid();
		}

		public COTypeVO(Guid pId)
		{
			base.Id = pId;
		}

		public override Common.AtVO Clone(bool pCloneId)
		{
			COTypeVO cOTypeVO = new COTypeVO();
			if (pCloneId)
			{
				cOTypeVO.Id = base.Id;
			}
			cOTypeVO.Name = Name;
			cOTypeVO.Key = Key;
			cOTypeVO.Sorder = Sorder;
			cOTypeVO.Exists = Exists;
			return cOTypeVO;
		}
	}
}
