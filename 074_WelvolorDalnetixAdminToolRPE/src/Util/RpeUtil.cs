using System.ComponentModel;
using System.Reflection;
using System.Xml;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.RPE.Data;

namespace Welvolor.Dalnetix.AdminTool.RPE.Util;

/// <summary>
/// RPE Utility class.
/// </summary>
public static class RpeUtil
{
    /// <summary>
    /// Reads an entity's id through the property named by its SynchronizationIdAttribute. When
    /// required is true, a missing attribute or property throws. When false, a missing attribute
    /// returns null, and so does a property name that matches nothing.
    /// </summary>
    public static Guid? GetObjectId(object value, bool required)
    {
        PropertyInfo pi;
        if (required)
        {
            pi = GetPropertyInfoBySynchronizationIdAttribute(value);
        }
        else
        {
            var type = value.GetType();
            var attributes = type.GetCustomAttributes(typeof(SynchronizationIdAttribute), true);
            if (attributes.Length == 0)
            {
                return null;
            }
            var secureId = (SynchronizationIdAttribute) attributes[0];
            pi = type.GetProperty(secureId.Name);
        }

        // The cast assumes the named property holds a Guid or Guid?. Any other property type
        // throws an InvalidCastException.
        return pi == null ? null : (Guid?) pi.GetValue(value, null);
    }

    public static Guid? GetObjectId(object value)
    {
        return GetObjectId(value, true);
    }

    /// <summary>
    /// Get data from specified <see cref="RequestItemRow"/> serialized value
    /// by specifing property.
    /// </summary>
    /// <param name="requestItem"><see cref="RequestItemRow"/> data source.</param>
    /// <param name="pi"><see cref="PropertyInfo"/> describing a specific property.</param>
    /// <returns>Property value in <see cref="String"/> format.</returns>
    public static string? GetPropertyValue(RequestItemRow requestItem, PropertyInfo? pi)
    {
        if (pi == null)
        {
            return null;
        }

        // Only a direct child element named after the property is read, so the property name must
        // match the XML element name written by the serializer.
        var node = requestItem.Data.SelectSingleNode(string.Format("./{0}", pi.Name));
        return node == null
            ? null
            : node.InnerText;
    }

    /// <summary>
    /// Gets core unique identifier from <see cref="RequestItemRow"/>.
    /// </summary>
    /// <param name="requestItem"><see cref="RequestItemRow"/> from where property value is retrieved.</param>
    /// <param name="type">Object type of request item.</param>
    /// <returns><see cref="Guid"/> of request item.</returns>
    public static Guid GetObjectId(RequestItemRow requestItem, Type type)
    {
        // Get SynchronizationIdAttribute value from Type declaration.
        var value = type.GetCustomAttributes(typeof(SynchronizationIdAttribute), true);
        if (value.Length == 0)
        {
            return Guid.Empty;
        }

        var secureId = (SynchronizationIdAttribute) value[0];

        // Find PropertyInfo in Object definition.
        var pi = type.GetProperty(secureId.Name);
        var reqSecureId = GetPropertyValue(requestItem, pi);
        // A missing element gives null here, and new Guid(null) throws. Callers must make sure the
        // id property was serialized.
        return new Guid(reqSecureId);
    }

    /// <summary>
    /// Gets the key associated to the localizable name 
    /// of an entity.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string GetObjectLocalizableKey(string data)
    {
        // Parses the request XML twice, once here and once in GetObjectType, to learn the entity
        // type from the root objectType attribute.
        var type = RpeUtil.GetObjectType(data);
        var doc = new XmlDocument();
        doc.LoadXml(data);

        var properties = TypeDescriptor.GetProperties(type);
        foreach (PropertyDescriptor desc in properties)
        {
            if (desc.PropertyType != typeof(string)) continue;
            foreach (Attribute att in desc.Attributes)
            {
                if (att.GetType() != typeof(EntityLocalizableKeyAttribute))
                    continue;
                // Retrieving the original node
                XmlNode xmlNode = doc.SelectSingleNode("//original");
                if (xmlNode != null)
                {
                    XmlNode node = xmlNode.SelectSingleNode("//" + desc.Name);
                    if (node != null)
                    {
                        return node.InnerText;
                    }
                }
                // Original null, retrieve modified
                XmlNode xnModified = doc.SelectSingleNode("//modified");
                if (xnModified != null)
                {
                    XmlNode node2 = xnModified.SelectSingleNode("//" + desc.Name);
                    if (node2 != null)
                    {
                        return node2.InnerText;
                    }
                }
            }
        }
        // No field is suitable, we search the class attribute
        var att2 = type.GetCustomAttributes(typeof(EntityLocalizableKeyAttribute), true);
        if (att2.Length != 0)
        {
            EntityLocalizableKeyAttribute entityLocalizableKeyAttribute = (EntityLocalizableKeyAttribute)att2[0];
            return entityLocalizableKeyAttribute.Key;
        }

        // Final fallback, return the type name
        return type.ToString();
    }

    /// <summary>
    /// Retrieve the localizablekey attribute of a type
    /// </summary>
    /// <param name="pType"></param>
    /// <returns></returns>
    public static string GetObjectLocalizableKey(Type pType)
    {
        // We search the class attribute
        var att2 = pType.GetCustomAttributes(typeof(EntityLocalizableKeyAttribute), true);
        if (att2.Length != 0)
        {
            EntityLocalizableKeyAttribute entityLocalizableKeyAttribute = (EntityLocalizableKeyAttribute)att2[0];
            return entityLocalizableKeyAttribute.Key;
        }
        // The empty string means the type has no EntityLocalizableKeyAttribute. This overload has
        // no type-name fallback.
        return string.Empty;
    }

    /// <summary>
    /// Gets core Guid from <see cref="RequestItemRow"/>.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="pChangeType"></param>
    /// <returns></returns>
    public static Guid GetObjectId(string data, RequestChangeType pChangeType)
    {
        // Get type of data serialized in XML
        Type type = RpeUtil.GetObjectType(data);

        // Load serialized object in XmlDocument
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(data);

        // Get SynchronizationIdAttribute value from Type declaration.
        string secureIdName = string.Empty;
        var value = type.GetCustomAttributes(typeof(SynchronizationIdAttribute), true);
        if (value.Length != 0)
        {
            SynchronizationIdAttribute temp = (SynchronizationIdAttribute) value[0];
            secureIdName = temp.Name;
        }

        // New and Update requests take the id from the modified object. Delete takes it from the
        // original, since a delete request may carry no modified object.
        string root = "modified";

        if (pChangeType == RequestChangeType.Delete)
        {
            root = "original";
        }

        // Because both XPaths start with "//", the search is document-wide: the root element only
        // has to exist, and the first element with the id name anywhere in the document is used.
        // With no SynchronizationIdAttribute the name is empty and the XPath is invalid.
        return new Guid(doc.SelectSingleNode("//" + root).SelectSingleNode("//" + secureIdName).InnerText);
    }

    /// <summary>
    /// Gets Type of given object that is serialized in xml.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static Type GetObjectType(string data)
    {
        var doc = new XmlDocument();
        doc.LoadXml(data);

        // Retrieve serialized object type by looking at the objectType attribute.
        string objectType = string.Empty;
        // The objectType attribute is read only from the document's first child. An XML
        // declaration would make that child the declaration node, whose Attributes collection is
        // null, and that dereference throws.
        if (doc.FirstChild != null && doc.FirstChild.Attributes["objectType"] != null)
        {
            objectType = doc.FirstChild.Attributes["objectType"].Value;
        }

        // An empty or unresolvable type name gives null rather than an exception, and callers then
        // fail when they use the type.
        return Type.GetType(objectType);
    }
    
    /// <summary>
    /// Finds an item in <see cref="IList"/> and retrieves object by <see cref="Type"/>.
    /// actual item to find.
    /// </summary>
    /// <typeparam name="TObject">Object type of item inside the list.</typeparam>
    /// <param name="list">Collection of objects to find item.</param>
    /// <param name="item">Item object to find.</param>
    /// <returns>An object if it exists on collection, otherwise null.</returns>
    public static TObject? FindItemInListByObject<TObject>(IEnumerable<TObject> list, TObject item) where TObject : class
    {
        // Throws when TObject lacks a SynchronizationIdAttribute, because the required lookup is
        // used.
        return FindItemInListById(list, GetObjectId(item));
    }

    /// <summary>
    /// Finds an item in a collection by its synchronization id.
    /// </summary>
    /// <typeparam name="TObject"></typeparam>
    /// <param name="list"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public static TObject? FindItemInListById<TObject>(IEnumerable<TObject> list, object id) where TObject : class
    {
        PropertyInfo pi = GetPropertyInfoBySynchronizationIdAttribute(typeof(TObject));
        foreach (TObject item in list)
        {
            // The comparison calls id.Equals on the boxed value, so id must be of the same runtime
            // type as the property value. A Guid does not equal a string form of that Guid.
            if (id.Equals(pi.GetValue(item, null)))
            {
                return item;
            }
        }
        return null;
    }

    public static PropertyInfo GetPropertyInfoBySynchronizationIdAttribute(object value)
    {
        return GetPropertyInfoBySynchronizationIdAttribute(value.GetType());
    }
    public static PropertyInfo GetPropertyInfoBySynchronizationIdAttribute(Type type)
    {
        object[] Attributes = type.GetCustomAttributes(typeof (SynchronizationIdAttribute), true);
        if (Attributes.Length == 0)
        {
            // Only the first SynchronizationIdAttribute found is used. Inherited attributes count.
            throw new InvalidOperationException(string.Format("SynchronizationIdAttribute attribute must be specified in '{0}' object for IEnumerable.",type.FullName));
        }
        var secureId = (SynchronizationIdAttribute)Attributes[0];
        var propertyInfo = type.GetProperty(secureId.Name);
        if (propertyInfo == null)
        {
            throw new InvalidOperationException(string.Format("Property '{0}' does not exists on object type of '{1}'.", secureId.Name, type.FullName));
        }
        return propertyInfo;
    }

    public static List<Type> GetDuplicatedEntities(object value)
    {
        return GetDuplicatedEntities(value.GetType());
    }
    public static List<Type> GetDuplicatedEntities(Type type)
    {
        var list = new List<Type>();
        var attributes = type.GetCustomAttributes(typeof (DuplicateEntityAttribute), true);
        // Every DuplicateEntityAttribute on the type, inherited ones included, adds its T. The
        // result is empty when there are none.
        foreach (DuplicateEntityAttribute attribute in attributes)
        {
            list.Add(attribute.T);
        }
        return list;
    }

    /// <summary>
    /// Update modified user attribute for all type.
    /// </summary>
    /// <param name="value">Modified Object value.</param>
    /// <param name="userName">UserName to update from UpdateAttribute.</param>
    /// <param name="modifiedStatus">Integer flags determining how the user must update modified fields.</param>
    public static void UpdateModifiedUserOnObject(object value, string userName, ModifiedStatus modifiedStatus, bool recursive = false)
    {
        PropertyInfo[] pis = value.GetType().GetProperties();
        foreach (var pi in pis)
        {
            // Update state first.
            ModifiedUserAttribute[] attributes =
                (ModifiedUserAttribute[])pi.GetCustomAttributes(typeof(ModifiedUserAttribute), true);
            // A flags test: the property is stamped only when every bit of modifiedStatus is
            // present in the attribute's statuses. The property must be a writable string.
            if (attributes.Length == 1 && (attributes[0].ModifiedStatuses & modifiedStatus) == modifiedStatus)
            {
                pi.SetValue(value, userName, null);
            }

            if (recursive)
            {
                // Update sub entities.
                var attributes2 = pi.GetCustomAttributes(typeof(ChildSynchronizationAttribute), true);
                if (attributes2.Length == 1)
                {
                    object subValue = pi.GetValue(value, null);
                    if (subValue != null)
                    {
                        // A string child would count as IEnumerable and be walked char by char.
                        // Only marked child properties are visited, and there is no guard against
                        // cycles.
                        if (typeof(System.Collections.IEnumerable).IsAssignableFrom(subValue.GetType()))
                        {
                            foreach (var item in ((System.Collections.IEnumerable)subValue))
                            {
                                UpdateModifiedUserOnObject(item, userName, modifiedStatus, recursive);
                            }
                        }
                        else
                        {
                            UpdateModifiedUserOnObject(subValue, userName, modifiedStatus, recursive);
                        }
                    }
                }
            }
        }
    }

    
    public static ModifiedStatus GetModifiedStatusByRequestChangeType(RequestChangeType requestChangeType)
    {
        switch (requestChangeType)
        {
            case RequestChangeType.New : return ModifiedStatus.New;
            case RequestChangeType.Update : return ModifiedStatus.Update;
            case RequestChangeType.Delete : return ModifiedStatus.Delete;
            default :
                // Any value outside the three known change types is rejected.
                throw new InvalidOperationException();
        }
    }

    public static RequestChangeType GetRequestChangeTypeByModifiedStatus(ModifiedStatus modifiedStatus)
    {
        switch (modifiedStatus)
        {
            case ModifiedStatus.New: return RequestChangeType.New;
            case ModifiedStatus.Update: return RequestChangeType.Update;
            case ModifiedStatus.Delete: return RequestChangeType.Delete;
            default:
                // Combined flag values are not mapped and throw.
                throw new InvalidOperationException();
        }
    }


}
