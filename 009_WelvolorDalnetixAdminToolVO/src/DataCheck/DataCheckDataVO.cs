/*
 * One chunk of serialized data belonging to a data check. Type says which side the chunk belongs
 * to, and ChunkNo and ItemCount describe its place and size.
 * DataCheckRunItemVO.CreateDataCheckDataXML filters these chunks by Type and merges their Data.
 */
using System;


using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.DataCheck
{
	public class DataCheckDataVO : BEVO
	{
		public DataCheckDataVO()
		{
			Id = Guid.NewGuid();
		}
		public DataCheckDataVO(Guid pId)
		{
			Id = pId;
		}

		public DataCheckVO DataCheck
		{
			get;
			set;
		}

		public string Type
		{
			get;
			set;
		}
		public int ItemCount
		{
			get;
			set;
		}

		public int ChunkNo
		{
			get;
			set;
		}

		/// <summary>
		/// Read as XML whose root is "data" with "i" child elements when merged by
		/// CreateDataCheckDataXML.
		/// </summary>
		public string Data
		{
			get;
			set;
		}


		public override Common.AtVO Clone(bool pCloneId)
		{
			DataCheckDataVO clone = new DataCheckDataVO();
			if (pCloneId)
			{
				clone.Id = this.Id;
			}
			if (this.DataCheck != null)
			{
				// The referenced check is cloned with the same pCloneId, so with false the clone's
				// DataCheck also gets a fresh Id.
				clone.DataCheck = (DataCheckVO)this.DataCheck.Clone(pCloneId);
			}
			clone.Type = this.Type;
			clone.ItemCount = this.ItemCount;
			clone.ChunkNo = this.ChunkNo;
			clone.Data = this.Data;
			return clone;
		}

	}
}
