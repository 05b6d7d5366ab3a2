using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// One node in a change tree: its status, both versions of the entity, the compared properties
	/// and the child nodes. CheckForChanges settles the status from the properties and children.
	/// </summary>
	public class RequestChangedInfo
	{
		private readonly string name;
		private ModifiedStatus requestItemType;
		private readonly object originalObject;
		private readonly object modifiedObject;
		private readonly RequestChangedPropertyCollection changedProperties;
		private readonly RequestChangedInfoCollection childRequestChanges;

        /// <summary>
        /// Returns the name of current synchronization (tipically the name of the business entity).
        /// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Returns the ModifiedStatus of the RequestChangedInfo.
		/// </summary>
		public ModifiedStatus RequestItemType
		{
			get { return requestItemType; }
		}

		/// <summary>
		/// Holds the original version of the business entity wichich is going to be modified.
		/// </summary>
		public object OriginalObject
		{
			get { return originalObject; }
		}

		/// <summary>
		/// Holds the edited version of the original business entity.
		/// </summary>
		public object ModifiedObject
		{
			get { return modifiedObject; }
		}
		
		/// <summary>
		/// Returns the object type of the original and the modified object.
		/// </summary>
		public Type ObjectType
		{
			get
			{
				// Prefers the original, the reverse order of Request.ObjectType. With both objects
				// null this throws.
				if ( originalObject != null )
					return originalObject.GetType();
				return modifiedObject.GetType();
			}
		}

        /// <summary>
        /// List of any changed properties in the original obbject.
        /// </summary>
		public RequestChangedPropertyCollection ChangedProperties
		{
			get { return changedProperties; }
		}

        /// <summary>
        /// List of any child changes (contains child RequestChangedInfo objects). 
        /// </summary>
		public RequestChangedInfoCollection ChildRequestChanges
		{
			get { return childRequestChanges; }
		}

        /// <summary>
        /// This property returns true if the business entity has been modifed, false otherwise.
        /// </summary>
        public bool HasChanges
        {
            // Reads only this node's own status, so it reflects properties and children only after
            // CheckForChanges has run.
            get { return RequestItemType != ModifiedStatus.Default; }
        }

		/// <summary>
		/// Constructs a new RequestChangedInfo without any changed properties in it.
		/// </summary>
		/// <param name="name">Holds the name of current synchronization (tipically the name of the business entity).</param>
		/// <param name="requestItemType">This is the ModifiedStatus of the RequestChangedInfo.</param>
		/// <param name="original">Holds the original version of the business entity wichich is going to be modified.</param>
		/// <param name="modified">Holds the edited version of the original business entity.</param>
		public RequestChangedInfo(string name, ModifiedStatus requestItemType, object original, object modified)
			: this(name, requestItemType, original, modified, null, null)
		{
		}

		/// <summary>
		/// Constructs a new RequestChangedInfo with changed properties.
		/// </summary>
		/// <param name="name">Holds the name of current synchronization (tipically the name of the business entity).</param>
		/// <param name="requestItemType">This is the ModifiedStatus of the RequestChangedInfo.</param>
		/// <param name="original">Holds the original version of the business entity wichich is going to be modified.</param>
		/// <param name="modified">Holds the edited version of the original business entity.</param>
		/// <param name="changedProperties">List of any changed properties in the original obbject.</param>
		/// <param name="childRequestChanges">List of any child changes (contains child RequestChangedInfo objects).</param>
		public RequestChangedInfo(string name, ModifiedStatus requestItemType, object original, object modified, RequestChangedPropertyCollection changedProperties, RequestChangedInfoCollection childRequestChanges)
		{
			this.name = name;
			this.requestItemType = requestItemType;
			originalObject = original;
			modifiedObject = modified;
			// Null collections are replaced by empty ones, so ChangedProperties and
			// ChildRequestChanges are never null and ContainsChanges needs no null check.
			this.changedProperties = changedProperties ?? new RequestChangedPropertyCollection();
			this.childRequestChanges = childRequestChanges ?? new RequestChangedInfoCollection();
		}

		/// <summary>
		/// Only Update and Default are ever switched; New and Delete stay as given. ContainsChanges
		/// looks one level deep, so each child must already have settled its own status.
		/// </summary>
		public void CheckForChanges()
		{
			// An update with no changed property and no changed child drops to Default. The next
			// check then sees the same empty result and leaves it at Default.
			if ( RequestItemType == ModifiedStatus.Update && !ChangedProperties.ContainsChanges && !ChildRequestChanges.ContainsChanges )
				requestItemType = ModifiedStatus.Default;
			// A Default node with any changed property or child is raised to Update.
			if ( RequestItemType == ModifiedStatus.Default )
			{
				if ( ChangedProperties.ContainsChanges || ChildRequestChanges.ContainsChanges )
					requestItemType = ModifiedStatus.Update;
			}
		}
	}
}
