/*
 * Holds one label and value pair with a sort order and the Guid of the field it belongs to; Clone
 * copies these and Exists into a new instance.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("CO Field List Value")]
	public class COFieldListValueVO : BEVO
	{		
		[Synchronization]
		public Guid FieldID { get; set; }

		[Synchronization]
		public string Label { get; set; }

		[Synchronization]
		public string Value { get; set; }

		[Synchronization]
		public int Sorder { get; set; }

		public COFieldListValueVO()
		{
			base.Id = Guid.NewGuid();
		}

		public COFieldListValueVO(Guid pId)
		{
			base.Id = pId;
		}

		public override Common.AtVO Clone(bool pCloneId)
		{
			COFieldListValueVO cOFieldListValueVO = new COFieldListValueVO();
			// Without pCloneId the copy keeps its own new Guid; FieldID is copied as is, and
			// COFieldVO.Clone overwrites it afterwards.
			if (pCloneId)
			{
				cOFieldListValueVO.Id = base.Id;
			}
			cOFieldListValueVO.FieldID = FieldID;
			cOFieldListValueVO.Label = Label;
			cOFieldListValueVO.Value = Value;
			cOFieldListValueVO.Sorder = Sorder;
			cOFieldListValueVO.Exists = Exists;
			return cOFieldListValueVO;
		}
	}
}
