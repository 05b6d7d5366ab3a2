/*
 * Deep-copies object graphs through reflection. DeepClone starts a map from each visited original
 * to its copy, and DeepCloneInternal walks the graph: immutable values come back as they are,
 * arrays and generic enumerables with one or two type arguments are rebuilt element by element,
 * and other objects are created through a parameterless constructor and filled from their public
 * read-write properties and public fields. The map makes shared references come out shared and
 * stops cycles from recursing forever. Parameterless constructor lookups are cached in a static
 * dictionary shared by all calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Dalnetix.Core.Dto
{
    public static class ObjectExtensions
    {
        // Tento slovník slúži ako cache pre konštruktory.
        private static readonly Dictionary<Type, ConstructorInfo> _constructorCache = new Dictionary<Type, ConstructorInfo>();

        public static T DeepClone<T>(this T original)
        {
            // Reference comparison keeps distinct objects apart even when their Equals says they
            // match, as ObjectWithIdDto does for equal Ids.
            return (T)DeepCloneInternal(original, new Dictionary<object, object>(new ReferenceEqualityComparer()));
        }

        private static object DeepCloneInternal(object original, Dictionary<object, object> visited)
        {
            if (original == null)
            {
                return null;
            }

            Type type = original.GetType();

            // Pre primitívne typy, reťazce a DateTime vráti pôvodný objekt
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
            {
                return original;
            }

            // These value types hold no references, so the boxed original serves as the copy.
            if (type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
            {
                return original;
            }

            // An object met before gets its existing copy back, so two references to one list
            // become two references to one cloned list, and a cycle ends here.
            if (visited.TryGetValue(original, out var clone))
            {
                return clone;
            }

            if (type.IsEnum)
            {
                return original;
            }

            // The new array is registered before its elements are copied, so an element that
            // points back to the array receives the new array.
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array originalArray = original as Array;
                Array clonedArray = Array.CreateInstance(elementType, originalArray.Length);
                visited[original] = clonedArray;

                for (int i = 0; i < originalArray.Length; i++)
                {
                    object arrayElementClone = DeepCloneInternal(originalArray.GetValue(i), visited);
                    clonedArray.SetValue(arrayElementClone, i);
                }
                return clonedArray;
            }

            // A generic enumerable with one type argument is rebuilt as a List<T>, and one with
            // two as a Dictionary<TKey, TValue>; other argument counts fall through to the member
            // copy below.
            if (original is IEnumerable && type.IsGenericType)
            {
                Type[] genericArgs = type.GetGenericArguments();
                if (genericArgs.Length == 1) // List<T>
                {
                    Type genericListType = typeof(List<>).MakeGenericType(genericArgs);
                    if (GetConstructor(genericListType, out ConstructorInfo genericListConstructor))
                    {
                        var clonedList = genericListConstructor.Invoke(null);
                        // Registered before filling, for the same reason as arrays.
                        visited[original] = clonedList;

                        var addMethod = genericListType.GetMethod("Add");

                        foreach (var item in (IEnumerable)original)
                        {
                            var clonedItem = DeepCloneInternal(item, visited);
                            addMethod.Invoke(clonedList, new object[] { clonedItem });
                        }

                        // Pre typy, ktoré nie sú List<T> (napr. vlastné kolekcie)
                        if (clonedList.GetType() != type && GetConstructor(type, new[] { typeof(IEnumerable<>).MakeGenericType(genericArgs[0]) }, out var collectionConstructor))
                        {
                            // E.g. for a HashSet<string> the items are first collected into a
                            // List<string> and then passed to the set's constructor taking
                            // IEnumerable<string>; when no such constructor exists, the List
                            // itself is returned.
                            return collectionConstructor.Invoke(new object[] { clonedList });
                        }

                        return clonedList;
                    }
                }
                else if (genericArgs.Length == 2) // Dictionary<TKey, TValue>
                {
                    Type genericDictionaryType = typeof(Dictionary<,>).MakeGenericType(genericArgs);
                    if (GetConstructor(genericDictionaryType, out ConstructorInfo genericDictionaryConstructor))
                    {
                        var clonedDictionary = genericDictionaryConstructor.Invoke(null);
                        visited[original] = clonedDictionary;

                        var addMethod = genericDictionaryType.GetMethod("Add");
                        var enumerator = ((IEnumerable)original).GetEnumerator();

                        while (enumerator.MoveNext())
                        {
                            // Entries are read through reflection on their Key and Value
                            // properties, which fits KeyValuePair items.
                            var kvp = enumerator.Current;

                            var keyProp = kvp.GetType().GetProperty("Key");
                            var valueProp = kvp.GetType().GetProperty("Value");

                            var key = keyProp.GetValue(kvp);
                            var value = valueProp.GetValue(kvp);

                            var clonedKey = DeepCloneInternal(key, visited);
                            var clonedValue = DeepCloneInternal(value, visited);
                            addMethod.Invoke(clonedDictionary, new object[] { clonedKey, clonedValue });
                        }

                        // A different two-argument type is built from the filled dictionary when a
                        // constructor accepting it is found; otherwise the Dictionary itself is
                        // returned.
                        if (clonedDictionary.GetType() != type && GetConstructor(type, new[] { genericDictionaryType }, out var dictConstructor))
                        {
                            return dictConstructor.Invoke(new object[] { clonedDictionary });
                        }

                        return clonedDictionary;
                    }
                }
            }

            // Ak typ nemá bezparametrický konštruktor, nebude sa dať klonovať.
            ConstructorInfo constructor = null;
            // Value types skip the lookup, because they are copied by boxing below.
            if (!type.IsValueType && !GetConstructor(type, out constructor))
            {
                throw new ArgumentException("Typ " + type.FullName + " nemá bezparametrický konstruktor.");
            }

            // A non-public constructor is also used, so types that hide theirs can still be
            // copied. A struct starts as a boxed copy, so state it keeps in read-only members stays.
            var deepClone = type.IsValueType ? RuntimeHelpers.GetObjectValue(original) : constructor.Invoke(null);
            // Registered before members are copied, so a property pointing back to the parent
            // resolves to this copy.
            visited[original] = deepClone;

            // Only public instance members that can be both read and written are copied; private
            // fields and get-only properties keep what the constructor set.
            foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                         .Where(p => p.CanWrite && p.CanRead))
            {
                // Any failure while reading, cloning or setting leaves that property as
                // constructed; this also catches the ArgumentException from a nested member type
                // without a parameterless constructor, so only the top-level type makes DeepClone
                // throw.
                try
                {
                    object propValue = DeepCloneInternal(prop.GetValue(original), visited);
                    prop.SetValue(deepClone, propValue);
                }
                catch
                {
                    /* Ignorovanie properties, ktoré sú len na čítanie alebo iné anomálie */
                }
            }

            // Public fields follow the same rule, and an error leaves the field as constructed.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                try
                {
                    object fieldValue = DeepCloneInternal(field.GetValue(original), visited);
                    field.SetValue(deepClone, fieldValue);
                }
                catch
                {
                    /* Ignorovanie */
                }
            }

            return deepClone;
        }

        /// <summary>
        /// Finds a parameterless instance constructor, public or not, and caches the result per
        /// type, including a missing one.
        /// </summary>
        private static bool GetConstructor(Type type, out ConstructorInfo constructor)
        {
            if (_constructorCache.TryGetValue(type, out constructor))
            {
                return constructor != null;
            }

            constructor = type.GetConstructor(
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                Type.EmptyTypes,
                null);

            _constructorCache[type] = constructor;
            return constructor != null;
        }

        /// <summary>
        /// Finds an instance constructor, public or not, that matches the given parameter types.
        /// </summary>
        private static bool GetConstructor(Type type, Type[] parameterTypes, out ConstructorInfo constructor)
        {
            // Nepoužívame tu cache, pretože typové parametre konštruktora (parameterTypes) môžu byť premenlivé.
            constructor = type.GetConstructor(
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                parameterTypes,
                null);

            return constructor != null;
        }

        /// <summary>
        /// Compares by identity and uses the runtime's identity hash, ignoring any Equals or
        /// GetHashCode overrides.
        /// </summary>
        private class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public bool Equals(object x, object y)
            {
                return x == y;
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
