using System;

using System.Xml.Serialization;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.DataCheck
{
	/// <summary>
	/// Summary description for DataCheckParam
	/// </summary>
	[Serializable()]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("DataCheckParam")]
	public class DataCheckParamVO : BEVO
	{
		/// <summary>
		/// The parameterless constructor creates an empty DataCheck, but the Guid overload leaves
		/// it null.
		/// </summary>
		public DataCheckParamVO()
		{
			Id = Guid.NewGuid();
			this.DataCheck = new DataCheckVO();
		}
		public DataCheckParamVO(Guid pId)
		{
			Id = pId;
		}

		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public DataCheckVO DataCheck
		{
			get;
			set;
		}

		[Synchronization]
		public String Name
		{
			get;
			set;
		}
		[Synchronization]
		public String DataType
		{
			get;
			set;
		}

		[Synchronization]
		public String DefaultSQL
		{
			get;
			set;
		}

		#region IAtClone Members

		public override Common.AtVO Clone(bool pCloneId)
		{
			DataCheckParamVO clone = new DataCheckParamVO();
			if (pCloneId)
			{
				clone.Id = this.Id;
			}
			// The DataCheck is always cloned with its Id kept, so it still points to the same
			// check. A null DataCheck, which can happen after the Guid constructor, stays null.
			clone.DataCheck = this.DataCheck != null ? (DataCheckVO)this.DataCheck.Clone(true) : null;
			clone.Name = this.Name;
			clone.DataType = this.DataType;
			clone.DefaultSQL = this.DefaultSQL;
			return (clone);
		}

		#endregion
	}
}
