/*
 * Links a data check to one translation entry. Key, value and language are exposed as flat
 * properties that read through to Translation. The setters create the Translation on demand and
 * then raise change notifications for binding. Cloning goes through the AtVO override, and the
 * ICloneable form delegates to it with the Id kept.
 */
using System;


using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.DataCheck
{
	/// <summary>
	/// Summary description for DataCheckTranslation
	/// </summary>
	[Serializable()]
	[SynchronizationId("Id")]
	[EntityLocalizableKey("DataCheckTranlation")]
	public class DataCheckTranslationVO : BEVO, System.ICloneable, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// The parameterless constructor creates an empty DataCheck and Translation, but the Guid
		/// constructor leaves both null; the getters below handle that null case.
		/// </summary>
		public DataCheckTranslationVO()
		{
			Id = Guid.NewGuid();
			this.DataCheck = new DataCheckVO();
			this.Translation = new TranslationVO();
		}
		public DataCheckTranslationVO(Guid pId)
		{
			Id = pId;
		}

		[Synchronization(CompareByProperty = true, ComparableProperty = "Id")]
		public DataCheckVO DataCheck
		{
			get;
			set;
		}

		/// <summary>
		/// A derived value rather than a stored one: it is the Id of the attached Translation, or
		/// Guid.Empty when none is attached.
		/// </summary>
		[Synchronization]
		public Guid TranslationId
		{
			get
			{
				if (Translation != null)
				{
					return Translation.Id;
				}
				else
				{
					return Guid.Empty;
				}
			}
		}

		[ChildSynchronization()]
		public TranslationVO Translation
		{
			get;
			set;
		}

		/// <summary>
		/// The getter gives an empty string without a Translation. The setter creates the
		/// Translation first, so setting any of the three Translation properties on an empty object
		/// never fails.
		/// </summary>
		public virtual string TranslationValue
		{
			get
			{
				if (this.Translation != null)
					return this.Translation.Value;
				else
					return string.Empty;
			}
			set
			{
				if (this.Translation == null)
					this.Translation = new TranslationVO();
				this.Translation.Value = value;
				RaisePropertyChanged("TranslationValue");
			}
		}

		public virtual string TranslationKey
		{
			get
			{
				if (this.Translation != null)
					return this.Translation.Key;
				else
					return string.Empty;
			}
			set
			{
				if (this.Translation == null)
					this.Translation = new TranslationVO();
				this.Translation.Key = value;
				RaisePropertyChanged("TranslationKey");
			}
		}

		public virtual string TranslationLanguage
		{
			get
			{
				if (this.Translation != null)
					return this.Translation.Language;
				else
					return string.Empty;
			}
			set
			{
				if (this.Translation == null)
					this.Translation = new TranslationVO();
				this.Translation.Language = value;
				RaisePropertyChanged("TranslationLanguage");
			}
		}

		#region INotifyPropertyChanged Members

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the property changed.
		/// </summary>
		/// <typeparam name="T">type</typeparam>
		/// <param name="propertyExpression">Name of the property.</param>
		protected void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>>
			propertyExpression)
		{
			// The event is raised only when at least one handler is subscribed.
			if (this.PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyExpression.Name)
				);
		}

		#endregion

		#region IAtClone Members

		/// <summary>
		/// The clone comes from the parameterless constructor, so when the source's DataCheck or
		/// Translation is null the clone keeps the fresh empty ones rather than null. Both children
		/// are cloned with the same pCloneId.
		/// </summary>
		public override Common.AtVO Clone(bool pCloneId)
		{
			DataCheckTranslationVO clone = new DataCheckTranslationVO();
			if (pCloneId)
			{
				clone.Id = this.Id;
			}
			if (this.DataCheck != null)
			{
				clone.DataCheck = (DataCheckVO)this.DataCheck.Clone(pCloneId);
			}
			if (this.Translation != null)
			{
				clone.Translation = (TranslationVO)this.Translation.Clone(pCloneId);
			}
			return (clone);
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// The ICloneable entry point always keeps the Id, as Clone(true) does.
		/// </summary>
		public object Clone()
		{
			return Clone(true);
		}

		#endregion
	}
}
