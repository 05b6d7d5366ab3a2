using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequest;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.UserProfiles
{
	using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
	/// <summary>
	/// User profile item. It holds the data type, the list values, dependency lists and links to a
	/// predecessor and a parent item.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("UP Item")]
	public class UPItemVO : BEVO
	{
		/// <summary>
		/// The format argument {0} receives the SQL to check. The whole batch ends in rollback, so
		/// neither the temporary owner table nor the checked statement is kept.
		/// </summary>
		public const string UP_SQL_VALIDATION_TEMPLATE = "begin tran\nSET FMTONLY OFF\ncreate table #upowners (\nID_0001_OWNER uniqueidentifier,\nID_0002_BETYPE int)\n{0}\nrollback";

		private TypeVO dataType = null;
		private List<string> listValues = null;
		protected List<Guid> dependOnProfiles = null;
		protected List<Guid> dependOnUserProfiles = null;
		protected List<string> dependOnModules = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public UPItemVO()
			: base()
		{
			this.Id = Guid.NewGuid();
			this.Description = String.Empty;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="pId">Id</param>
		public UPItemVO(Guid pId)
			: base()
		{
			this.Id = pId;
			this.Description = String.Empty;
		}

		/// <summary>
		/// Name
		/// </summary>
		[Synchronization()]
		public string Name { get; set; }

		/// <summary>
		/// GroupId
		/// </summary>
		[Synchronization()]
		public Guid GroupId { get; set; }

		/// <summary>
		/// Description
		/// </summary>
		[Synchronization()]
		public string Description { get; set; }

		/// <summary>
		/// Datatype
		/// </summary>
		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public TypeVO DataType 
		{
			get
			{
				// DataType never returns null. An item with no type gets an empty TypeVO.
				if (dataType == null)
				{
					dataType = new TypeVO();
				}
				return dataType;
			}
			set { dataType = value; } 
		}

		[Synchronization()]
		public string RPE_ListValues
		{
			// Flattened form of ListValues for synchronization, for example ["A","B"] becomes
			// "A|B". The setter ignores input, so assigning this property never changes
			// ListValues.
			get { return string.Join("|", this.ListValues.ToArray()); }
			set {}
		}

		/// <summary>
		/// DefaultValue
		/// </summary>
		[Synchronization()]
		public string DefaultValue { get; set; }

		/// <summary>
		/// Encrypted
		/// </summary>
		[Synchronization()]
		public bool Encrypted { get; set; }

		/// <summary>
		/// If entity is saved in log after it has been used in update request.
		/// </summary>
		[Synchronization()]
		public bool LogHistory { get; set; }

		/// <summary>
		/// Sort order
		/// </summary>
		[Synchronization()]
		public int SortOrder { get; set; }

		/// <summary>
		/// ShowInDetail
		/// </summary>
		[Synchronization()]
		public bool ShowInDetail { get; set; }

		/// <summary>
		/// Predecessor
		/// </summary>
		[Synchronization(CompareByProperty=true, ComparableProperty = "Id")]
		public UPItemVO Predecessor {get; set;}

		[XmlIgnore]
		public string PredecessorName 
		{
			get
			{
				if (this.Predecessor == null)
				{
					return string.Empty;
				}
				return this.Predecessor.Name;
			}
		}

		/// <summary>
		/// Date valid from
		/// </summary>
		[Synchronization()]
		public DateTime DateValidFrom { get; set; }

		/// <summary>
		/// Date valid to
		/// </summary>
		[Synchronization()]
		public DateTime DateValidTo { get; set; }

		/// <summary>
		/// Key
		/// </summary>
		[Synchronization()]
		public string Key { get; set; }

		/// <summary>
		/// Show note with UP value.
		/// </summary>
		[Synchronization()]
		public bool ShowNote { get; set; }

		/// <summary>
		/// Is value for item obtained from embedded query.
		/// </summary>
		[Synchronization()]
		public bool IsDynamic { get; set; }

		/// <summary>
		/// Dynaimcally evaluated SQL query for UP item.
		/// </summary>
		[Synchronization()]
		public string DynamicSQL { get; set; }

		/// <summary>
		/// List values
		/// </summary>
		public List<string> ListValues
		{
			get
			{
				if (listValues == null)
				{
					listValues = new List<string>();
				}
				return listValues;
			}
			set { listValues = value; } 
		}

		/// <summary>
		/// Determines if this item depends on other profiles.
		/// </summary>
		public List<Guid> DependOnProfiles
		{
			get
			{
				if (dependOnProfiles == null)
				{
					dependOnProfiles = new List<Guid>();
				}
				return dependOnProfiles;
			}
			set { dependOnProfiles = value; }
		}

		/// <summary>
		/// Used by synchronization agent.
		/// </summary>
		public List<Guid> DependOnUserProfiles
		{
			get
			{
				if (dependOnUserProfiles == null)
				{
					dependOnUserProfiles = new List<Guid>();
				}
				return dependOnUserProfiles;
			}
			set { dependOnUserProfiles = value; }
		}

		/// <summary>
		/// Used by synchronization agent.
		/// </summary>
		public List<string> DependOnModules
		{
			get
			{
				if (dependOnModules == null)
				{
					dependOnModules = new List<string>();
				}
				return dependOnModules;
			}
			set { dependOnModules = value; }
		}

		/// <summary>
		/// Used by synchronization agent.
		/// </summary>
		[Synchronization()]
		public string RPE_DependsOnModules
		{
			// Joined with ";", for example ["M1","M2"] becomes "M1;M2". The setter discards input,
			// so DependOnModules can only be changed through its list.
			get { return string.Join(";", this.DependOnModules.ToArray()); }
			set { }
		}

		[Synchronization()]
		public string RPE_DependsOnUserProfiles
		{
			// Each Guid is joined in its default "D" format and separated by ";". The setter
			// discards input.
			get { return string.Join(";", this.DependOnUserProfiles.ToArray()); }
			set { }
		}

		[Synchronization()]
		public string RPE_DependsOnProfiles
		{
			// Each Guid is joined in its default "D" format and separated by ";". The setter
			// discards input.
			get { return string.Join(";", this.DependOnProfiles.ToArray()); }
			set { }
		}

		/// <summary>
		/// UP item parent
		/// </summary>
		[Synchronization()]
		public UPItemVO Parent { get; set; }

		[XmlIgnore]
		public string ParentName
		{
			get
			{
				if (this.Parent == null)
				{
					return string.Empty;
				}
				return this.Parent.Name;
			}
		}

		/// <summary>
		/// UP item formula
		/// </summary>
		[Synchronization()]
		public string Formula { get; set; }

		/// <summary>
		/// UP item formula target id
		/// </summary>
		[Synchronization()]
		public Guid? FormulaTargetId {  get; set; }

		/// <summary>
		/// Creates a copy of this VO.
		/// </summary>
		/// <param name="pCloneId">Clone id</param>
		/// <returns>New VO that contains all values from the this instance.</returns>
		public override AtVO Clone(bool pCloneId)
		{
			// Keeps the item in its current group. Use the overload below to move the copy into
			// another group.
			return this.Clone(pCloneId, this.GroupId);
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <param name="pCloneId">Clone Id</param>
		/// <param name="pGroupId">Group Id</param>
		/// <returns>Clone</returns>
		public UPItemVO Clone(bool pCloneId, System.Guid pGroupId)
		{
			UPItemVO clone = new UPItemVO();
			if (pCloneId == true)
			{
				clone.Id = this.Id;
			}
			clone.Name = this.Name;
			clone.SortOrder = this.SortOrder;
			// Passing true keeps the data type's Id, so the copy points to the same type.
			clone.DataType = (TypeVO) this.DataType.Clone(true);
			clone.DateValidFrom = this.DateValidFrom;
			clone.DateValidTo = this.DateValidTo;
			clone.DefaultValue = this.DefaultValue;
			clone.Description = this.Description;
			clone.Encrypted = this.Encrypted;
			clone.ShowInDetail = this.ShowInDetail;
			clone.GroupId = pGroupId;
			// The list contents are copied, so later changes to the copy's lists do not reach this
			// item.
			clone.ListValues = new List<string>(ListValues);
			clone.IsDynamic = this.IsDynamic;
			clone.DynamicSQL = this.DynamicSQL;
			clone.Formula = this.Formula;
			clone.FormulaTargetId = this.FormulaTargetId;
			clone.DependOnUserProfiles = new List<Guid>(DependOnUserProfiles);
			clone.DependOnProfiles = new List<Guid>(DependOnProfiles);
			clone.DependOnModules = new List<string>(DependOnModules);
			clone.LogHistory = this.LogHistory;
			// The copy gets a stub holding only the predecessor's Id and Name. Its fields are not
			// deep-copied, and this avoids following a chain of predecessors.
			if (this.Predecessor != null) 
			{
				clone.Predecessor = new UPItemVO(this.Predecessor.Id);
				clone.Predecessor.Name = this.Predecessor.Name;
			}
			if (this.Parent != null)
			{
				clone.Parent = new UPItemVO(this.Parent.Id);
				clone.Parent.Name = this.Parent.Name;
			}
			clone.Key = this.Key;
			clone.ShowNote = this.ShowNote;
			return clone;
		}

	}
}
