/*
 * Turns a Request into a tree of RequestChangedInfo nodes by reflecting over the properties of the
 * compared objects. Properties marked with SynchronizationAttribute become RequestChangedProperty
 * entries, while properties marked with ChildSynchronizationAttribute recurse into child nodes.
 * Collections are paired item by item through a synchronization id property, yielding New, Delete
 * or paired child nodes. Each node built through BuildRequestChangedInfo ends with
 * CheckForChanges, which settles its status from the entries and children collected beneath it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.RPE.Util;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
    public static class RequestObjectComparer
    {
        #region Methods

        /// <summary>
        /// Compares the two supplied object instances and creates a RequestChangedInfo.
        /// </summary>
        /// <param name="request"></param>
        /// <returns>Returns null if both objects are null else a new instance of <see cref="RequestChangedInfo"/>.</returns>
        public static RequestChangedInfo BuildRequestChangedInfoFromRequest(Request request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // A request with neither object has nothing to compare and yields null rather than an
            // empty node.
            if ((request.ModifiedObject == null) && (request.OriginalObject == null))
                return null;

            // Only Update requests with an original are type-checked; an Update whose
            // ModifiedObject is null while OriginalObject is set throws NullReferenceException on
            // this line.
            if ((request.RequestChangeType == RequestChangeType.Update) && (request.OriginalObject != null) &&
                (request.ModifiedObject.GetType() != request.OriginalObject.GetType()))
                throw new InvalidOperationException("The OriginalObject and the ModifiedObject must have the same type");

            // Any RequestChangeType not listed keeps Default.
            var ms = ModifiedStatus.Default;
            switch (request.RequestChangeType)
            {
                case RequestChangeType.Delete:
                    ms = ModifiedStatus.Delete;
                    break;
                case RequestChangeType.New:
                    ms = ModifiedStatus.New;
                    break;
                case RequestChangeType.Update:
                    ms = ModifiedStatus.Update;
                    break;
            }

            return BuildRequestChangedInfo(request.OriginalObject, request.ModifiedObject, ms);
        }

        private static RequestChangedInfo BuildRequestChangedInfo(object original, object modified, ModifiedStatus ms)
        {
            return BuildRequestChangedInfo(null, original, modified, ms);
        }

        private static RequestChangedInfo BuildRequestChangedInfo(string requestName, object original, object modified, ModifiedStatus ms)
        {
            // The type comes from the original when present, else from the modified object; every
            // shown caller makes sure at least one of them is non-null.
            System.Type objectType = (original ?? modified).GetType();
            // Any IEnumerable, string included, is treated as a collection to pair item by item.
            bool isEnum = typeof(IEnumerable).IsAssignableFrom(objectType);
            // Top-level nodes receive no name and so are named after the type; child nodes are
            // named after the property holding them.
            RequestChangedInfo rci = new RequestChangedInfo(requestName ?? objectType.Name, ms, original, modified);
            if (isEnum)
            {
                BuildRequestChangedInfoForEnumerableObject(rci, (IEnumerable)original, (IEnumerable)modified, ms);
            }
            else
            {
                // An original without a modified counterpart becomes its own Delete node whatever
                // ms says. rci is dropped and CheckForChanges is skipped, which would leave Delete
                // unchanged anyway.
                if (original != null && modified == null)
                {
                    var delRci = new RequestChangedInfo(original.GetType().Name, ModifiedStatus.Delete, original, null);
                    RetrieveModificatedPropertiesAndChildObjects(delRci, original.GetType(), original, null, ms);
                    return delRci;
                }
                RetrieveModificatedPropertiesAndChildObjects(rci, objectType, original, modified, ms);
            }

            // Example: an Update node whose entries and children are all Default drops to Default;
            // a Default node with any changed entry rises to Update.
            rci.CheckForChanges();
            return rci;
        }

        private static void RetrieveModificatedPropertiesAndChildObjects(RequestChangedInfo rci, Type type, object original, object modified, ModifiedStatus ms)
        {
            // Attributes are matched by exact type, so a subclass of either attribute is not
            // recognised here.
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(type))
            {
                foreach (Attribute a in pd.Attributes)
                {
                    if (a.GetType() == typeof (SynchronizationAttribute))
                    {
                        var sa = (SynchronizationAttribute) a;
                        object originalValue = pd.GetValue(original);
                        object modifiedValue = pd.GetValue(modified);
                        // CompareByProperty compares the values through the attribute's
                        // ComparableProperty rather than by Equals, and skips the property when
                        // both sides are null.
                        if (sa.CompareByProperty)
                        {
                            if (originalValue != null || modifiedValue != null)
                                rci.ChangedProperties.Add(GetRequestChangedPropertyForSynchronizeAsProperty(rci, sa, pd.Name, 
                                    originalValue, modifiedValue));
                        }
                        else
                        {
                            bool done;
                            // For strings, null and empty count as the same, so an Update from ""
                            // to null is treated as unchanged.
                            if (pd.PropertyType == typeof(string))
                                done = string.IsNullOrEmpty((string)originalValue) && string.IsNullOrEmpty((string)modifiedValue);                            
                            else
                                done = originalValue == null && modifiedValue == null;
                            if (originalValue != null && modifiedValue != null)
                            {
                                // Equals covers value types and classes that override it; byte
                                // arrays compare by reference there, hence the element-wise check.
                                if (originalValue.Equals(modifiedValue))
                                    done = true;
                                if (originalValue is byte[] && modifiedValue is byte[])
                                {
                                    if (arraysEqual(originalValue as byte[], modifiedValue as byte[]))
                                        done = true;
                                }
                            }
                            

                            // Only Update nodes can mark an unchanged property Default. On other
                            // nodes, every property handled here takes the node status, even when
                            // both values are null. Unchanged properties are still added, so
                            // ChangedProperties lists every property handled by this branch.
                            if (rci.RequestItemType == ModifiedStatus.Update & done)
                                rci.ChangedProperties.Add(new RequestChangedProperty(pd.Name, sa, ModifiedStatus.Default, originalValue, modifiedValue));
                            else
                                rci.ChangedProperties.Add(new RequestChangedProperty(pd.Name, sa, rci.RequestItemType, originalValue, modifiedValue));
                        }
                    }
                    if (a.GetType() == typeof (ChildSynchronizationAttribute))
                    {
                        object originalValue = pd.GetValue(original);
                        object modifiedValue = pd.GetValue(modified);

                        // The child is built with the caller's ms rather than rci's own status,
                        // and is skipped when both sides are null.
                        if (originalValue != null || modifiedValue != null)
                            rci.ChildRequestChanges.Add(BuildRequestChangedInfo(pd.Name, originalValue, modifiedValue, ms));
                    }
                }
            }
        }

        private static RequestChangedProperty GetRequestChangedPropertyForSynchronizeAsProperty(
            RequestChangedInfo rci, SynchronizationAttribute sa, string propertyName, object originalValue, object modifiedValue)
        {
            // The caller ensures both values are not null; the comparable property is looked up on
            // whichever one is set, and a missing property throws InvalidOperationException.
            Type valueType = originalValue == null ? modifiedValue.GetType() : originalValue.GetType();
            PropertyInfo pi = valueType.GetProperty(sa.ComparableProperty);
            if (pi == null)
                throw new InvalidOperationException(String.Format("Type '{0}' does not has property '{1}'.", valueType.FullName, sa.ComparableProperty));
            object originalInnerValue = originalValue == null ? null : pi.GetValue(originalValue, null);
            object modifiedInnerValue = modifiedValue == null ? null : pi.GetValue(modifiedValue, null);

            // Example: two distinct Country instances whose comparable Code is "DE" on both sides
            // give Default under Update. If either inner value is null, the entry keeps the node
            // status, even when both inner values are null.
            if (rci.RequestItemType == ModifiedStatus.Update && originalInnerValue != null && modifiedInnerValue != null && originalInnerValue.Equals(modifiedInnerValue))
                return new RequestChangedProperty(propertyName, sa, ModifiedStatus.Default, originalValue, modifiedValue);
            return new RequestChangedProperty(propertyName, sa, rci.RequestItemType, originalValue, modifiedValue);
        }

        private static void BuildRequestChangedInfoForEnumerableObject(RequestChangedInfo rci, IEnumerable original,
                                                                       IEnumerable modified, ModifiedStatus ms  )
        {
                                                                           
            // Both maps are keyed by sync id; a duplicate id within one collection makes
            // Hashtable.Add throw ArgumentException, and items with a null id are left out.
            Hashtable originalHash = GetHashtableFromEnumerableObject(original);
            Hashtable modifiedHash = GetHashtableFromEnumerableObject(modified);
            // Resolved from the first item met and reused for every item of both collections, so
            // all items are expected to expose the same sync id property.
            PropertyInfo syncIdPropInfo = null;
            if (modified != null)
            {
                foreach (object o in modified)
                {
                    if (syncIdPropInfo == null)
                        syncIdPropInfo = RpeUtil.GetPropertyInfoBySynchronizationIdAttribute(o);
                    object syncValue = syncIdPropInfo.GetValue(o, null);
                    // Example: with original ids {1, 2} and modified ids {2, 3}, item 2 is paired
                    // and compared recursively, 3 becomes New here and 1 becomes Delete in the
                    // second loop. A modified item with a null id is always New.
                    if (syncValue != null && originalHash.ContainsKey(syncValue))
                        rci.ChildRequestChanges.Add(BuildRequestChangedInfo(originalHash[syncValue], o, ms));
                    else
                    {
                        RequestChangedInfo childRci = new RequestChangedInfo(o.GetType().Name, ModifiedStatus.New, null, o);
                        RetrieveModificatedPropertiesAndChildObjects(childRci, o.GetType(), null, o, ms);
                        rci.ChildRequestChanges.Add(childRci);
                            // Only set as "NEW" if the correct sync value is not set on the modified object.
                    }
                }
            }
            if (original != null)
            {
                // Iterating originalHash rather than original means originals with a null id are
                // neither paired nor deleted.
                foreach (object o in originalHash.Values)
                {
                    if (syncIdPropInfo == null)
                        syncIdPropInfo = RpeUtil.GetPropertyInfoBySynchronizationIdAttribute(o);
                    object syncValue = syncIdPropInfo.GetValue(o, null);
                    if (syncValue != null && !modifiedHash.ContainsKey(syncValue))
                    {
                        var delRci = new RequestChangedInfo(o.GetType().Name, ModifiedStatus.Delete, o, null);
                        RetrieveModificatedPropertiesAndChildObjects(delRci, o.GetType(), o, null, ms);
                        rci.ChildRequestChanges.Add(delRci);
                    }
                }
            }
        }

        private static Hashtable GetHashtableFromEnumerableObject(IEnumerable enumerableObject)
        {
            Hashtable res = new Hashtable();
            PropertyInfo syncIdPropInfo = null;
            if (enumerableObject != null)
            {
                foreach (object o in enumerableObject)
                {
                    if (syncIdPropInfo == null)
                        syncIdPropInfo = RpeUtil.GetPropertyInfoBySynchronizationIdAttribute(o);
                    object syncValue = syncIdPropInfo.GetValue(o, null);
                    if (syncValue != null)
                        res.Add(syncValue, o);
                }
            }
            return res;
        }

        // Compares two arrays of bytes
        private static bool arraysEqual(byte[] a1, byte[] a2)
        {
            // Arrays of different lengths are unequal without looking at their contents; otherwise
            // the first differing byte decides.
            if (a1.Length != a2.Length)
                return false;
            for (int k = 0; k < a1.Length; k++)
                if (a1[k] != a2[k])
                    return false;
            return true;
        }

        #endregion Methods 
    }
}
