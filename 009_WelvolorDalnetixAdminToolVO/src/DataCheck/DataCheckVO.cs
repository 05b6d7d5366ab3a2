/*
 * The definition of one data check: its name, section, SQL script and template, active flag, and
 * child lists of parameters and translations. The constructors and the list getters make sure that
 * both lists are non-null when read. Cloning copies the scalar fields, shares Section and clones
 * every child with the same pCloneId.
 */
using System;
using System.Collections.Generic;


using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.DataCheck
{
	using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
	/// <summary>
	/// Summary description for DataCheck
	/// </summary>
	[Serializable()]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("DataCheck")]
	public class DataCheckVO : BEVO
	{
		/// <summary>
		/// Backing fields for the lazily created lists; they may be null after the setters, but the
		/// getters replace null with a new list.
		/// </summary>
		private List<DataCheckTranslationVO> translations;
		private List<DataCheckParamVO> parameters;

		public DataCheckVO()
		{
			Id = Guid.NewGuid();
			this.Section = new TypeVO();
			this.Parameters = new List<DataCheckParamVO>();
			this.Translations = new List<DataCheckTranslationVO>();
		}
		/// <summary>
		/// Chains to the parameterless constructor, so Section and both lists are created before
		/// the Id is replaced by pId.
		/// </summary>
		public DataCheckVO(Guid pId)
			: this()
		{
			Id = pId;
		}

		[Synchronization]
		public String Name
		{
			get;
			set;
		}

		public string SectionName
		{
			get
			{
				if (Section == null)
				{
					return string.Empty;
				}
				return this.Section.Name;
			}
		}

		/// <summary>
		/// Null rather than an empty Guid when there is no section, so "no section" stays apart
		/// from any real Id.
		/// </summary>
		public Guid? SectionId
		{
			get
			{
				if (Section == null)
				{
					return null;
				}
				return Section.Id;
			}
		}

		[Synchronization]
		public TypeVO Section
		{
			get;
			set;
		}

		[Synchronization]
		public String SQLScript
		{
			get;
			set;
		}

		[Synchronization]
		public String SQLTemplateAK
		{
			get;
			set;
		}

		[Synchronization]
		public Boolean Active
		{
			get;
			set;
		}

		/// <summary>
		/// Never returns null: a null set through the setter is replaced by a new empty list on the
		/// next read, which is stored and reused.
		/// </summary>
		[ChildSynchronization]
		public List<DataCheckParamVO> Parameters
		{
			get
			{
				if (parameters == null)
					parameters = new List<DataCheckParamVO>();
				return parameters;
			}
			set
			{
				parameters = value;
			}
		}

		[ChildSynchronization]
		public List<DataCheckTranslationVO> Translations
		{
			get
			{
				if (translations == null)
					translations = new List<DataCheckTranslationVO>();
				return translations;
			}
			set
			{
				translations = value;
			}
		}

		#region IAtClone Members

		public override Common.AtVO Clone(bool pCloneId)
		{
			DataCheckVO clone = new DataCheckVO();
			if (pCloneId)
			{
				clone.Id = this.Id;
			}
			clone.Name = this.Name;
			// Section is assigned by reference, so the clone and the source share one TypeVO,
			// replacing the one made by the constructor.
			clone.Section = this.Section;
			clone.SQLScript = this.SQLScript;
			clone.SQLTemplateAK = this.SQLTemplateAK;
			clone.Active = this.Active;
			// This reads through the properties, so a list set to null is rebuilt empty.
			// The getter's lazy creation is used.
			foreach (DataCheckParamVO param in this.Parameters)
			{
				clone.Parameters.Add((DataCheckParamVO)param.Clone(pCloneId));
			}
			foreach (DataCheckTranslationVO trans in this.Translations)
			{
				clone.Translations.Add((DataCheckTranslationVO)trans.Clone(pCloneId));
			}
			return (clone);
		}

		#endregion
	}
}
