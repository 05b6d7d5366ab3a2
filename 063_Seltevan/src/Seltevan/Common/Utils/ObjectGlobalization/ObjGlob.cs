/*
 * Supplies localized category names, property display names and descriptions for components shown
 * through the System.ComponentModel type-description machinery. GlobalizedCategoryAttribute looks
 * up its category text in a resource table of the entry assembly. GlobalizedPropertyAttribute only
 * carries resource keys and a table name. GlobalizedPropertyDescriptor wraps an existing
 * descriptor, reads those keys from the wrapped descriptor's attributes each time DisplayName or
 * Description is read, and forwards all value operations unchanged. When a resource or key is
 * missing, the lookups fall back to unlocalized text.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Reflection;

namespace Seltevan.Common.Utils.ObjectGlobalization
{
	#region "  GlobalizedCategoryAttribute  "
	
	public class GlobalizedCategoryAttribute : CategoryAttribute
	{
		private string _resTable = "GlobalizedCategories";

		public GlobalizedCategoryAttribute(string categoryKey, string resTable) : base(categoryKey)
		{
			_resTable = resTable;
		}

		/// <summary>
		/// Called by the CategoryAttribute base when the category text is first requested.
		/// Resources come from the entry assembly, not the assembly that declares the component.
		/// Any exception from the lookup is swallowed, so a missing table or key yields the key
		/// itself; for example, key "Layout" with no resource returns "Layout".
		/// </summary>
		protected override string GetLocalizedString(string key)
		{
			ResourceManager	rm = new ResourceManager(_resTable, Assembly.GetEntryAssembly());
			string s=null;
			try
			{
				s = rm.GetString(key); 
			}
			catch
			{}
			s = s != null ? s : key;
			return s;			
		}

	}	

	#endregion	

	#region "  GlobalizedPropertyAttribute  "
	
	[AttributeUsage(AttributeTargets.Property,AllowMultiple=false,Inherited=true)]	
	public class GlobalizedPropertyAttribute : Attribute
	{
		/// <summary>
		/// Empty Name, Description or Table values tell GlobalizedPropertyDescriptor to use its
		/// default key or table.
		/// </summary>
		private string _name = "";
		
		private string _desc = "";
		
		private string _resTable = "";
		
		
		public GlobalizedPropertyAttribute(string name)
		{
			_name = name;
		}
		
		public string Name
		{ 
			get{return _name;}
			set{_name = value;}
		}
				
		public string Description
		{ 
			get{return _desc;}
			set{_desc = value;}
		}

		public string Table
		{ 
			get{return _resTable;}
			set{_resTable = value;}
		}

	}	

	#endregion	



	#region "  GlobalizedPropertyDescriptor  "
	
	public class GlobalizedPropertyDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor basePropertyDescriptor;
		
		private string localizedName="";

		private string localizedDescription="";
		
		/// <summary>
		/// The base constructor copies the wrapped descriptor's name and attributes, and the
		/// reference is also kept so every member below can forward to it.
		/// </summary>
		public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor) : base(basePropertyDescriptor)
		{
			this.basePropertyDescriptor = basePropertyDescriptor;
		}

		public override bool  CanResetValue(object component)
		{
			return basePropertyDescriptor.CanResetValue(component);
		}

		public override Type ComponentType
		{
			get{return basePropertyDescriptor.ComponentType;}
		}

		public override string DisplayName
		{
			get
			{
				string tableName = "";
				string propName="";


				// This matches the exact attribute type only, so a subclass of
				// GlobalizedPropertyAttribute is ignored. If several matched, the last one's
				// values would win.
				foreach(System.Attribute att in basePropertyDescriptor.Attributes)
				{
					if (att.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
					{
						propName = ((GlobalizedPropertyAttribute)att).Name;
						tableName = ((GlobalizedPropertyAttribute)att).Table;
					}
				}
				// Without a table name, the resource base name is the component type's full name,
				// looked up in the component type's assembly; namespace "App.Model" and type
				// "Person" give "App.Model.Person".
				if (tableName.Length == 0)
				{
					tableName = basePropertyDescriptor.ComponentType.Namespace + "." + basePropertyDescriptor.ComponentType.Name;
				}
				if (propName.Length == 0)
				{
					propName = basePropertyDescriptor.DisplayName;
				}
					ResourceManager	rm = new ResourceManager(tableName, basePropertyDescriptor.ComponentType.Assembly);
					string s=null;
					try
					{
						s = rm.GetString(propName); 
					}
					catch
					{}
					// A new ResourceManager is built on every read and lookup failures are
					// swallowed, so a missing resource falls back to the wrapped DisplayName, not
					// to the key.
					localizedName = s != null ? s : basePropertyDescriptor.DisplayName;
					return localizedName;			
			}
		}

		public override string Description
		{
			get
			{
				string tableName = "";
				string desName="";


				foreach(System.Attribute att in basePropertyDescriptor.Attributes)
				{
					if (att.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
					{
						desName = ((GlobalizedPropertyAttribute)att).Description;
						tableName = ((GlobalizedPropertyAttribute)att).Table;
					}
				}
				if (tableName.Length == 0)
				{
					tableName = basePropertyDescriptor.ComponentType.Namespace + "." + basePropertyDescriptor.ComponentType.Name;
				}
				if (desName.Length == 0)
				{
					// The default key appends "Description" to the display name, so a property
					// shown as "Age" looks up "AgeDescription".
					desName = basePropertyDescriptor.DisplayName + "Description";
				}
					ResourceManager	rm = new ResourceManager(tableName, basePropertyDescriptor.ComponentType.Assembly);
					string s=null;
					try
					{
						s = rm.GetString(desName); 
					}
					catch
					{}
					// Unlike DisplayName, a missing description becomes an empty string rather
					// than the wrapped descriptor's description.
					localizedDescription = s != null ? s : "";
					return localizedDescription;			
			}
		}
		/// <summary>
		/// Value access, reset and serialization are forwarded unchanged; only the display texts
		/// are localized.
		/// </summary>
		public override object GetValue(object component)
		{
			return basePropertyDescriptor.GetValue(component);
		}

		public override bool IsReadOnly
		{
			get{return basePropertyDescriptor.IsReadOnly;}
		}

		public override string Name
		{
			get{return basePropertyDescriptor.Name;}
		}

		public override Type PropertyType
		{
			get{return basePropertyDescriptor.PropertyType;}
		}

		public override void ResetValue(object component)
		{
			basePropertyDescriptor.ResetValue(component);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return basePropertyDescriptor.ShouldSerializeValue(component);
		}

		public override void SetValue(object component, object value)
		{
			basePropertyDescriptor.SetValue(component, value);
		}
		
	}	

	#endregion
}
