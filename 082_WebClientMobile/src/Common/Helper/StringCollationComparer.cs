/*
 * Orders and compares strings the way the database's configured SQL collation does.
 * StringCollationComparer lazily builds one CollationComparer from the DBSettingsProvider's
 * SqlCollation and keeps it in a static field, so every instance and the Comparer setter act on
 * the same object. CollationComparer reads the compare options and culture from the collation's
 * private fields through TypeExtensions reflection, while its Compare, Equals and GetHashCode
 * delegate to the collation's own comparers.
 */
#region using

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Linq;
using System.Collections;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Common.Service.Contract.Settings;
using Microsoft.SqlServer.Management.SqlParser.Metadata;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Welvolor.ExpressionTree;

#endregion

namespace WebClient.Mobile.Common.Helper;

public class StringCollationComparer : IComparer<string>
{
    #region Protected Static Fields

    /// <summary>
    /// Static, so the first instance to read Comparer fixes the collation for all later instances
    /// until the setter replaces it.
    /// </summary>
    protected static CollationComparer _cmp;

    #endregion Protected Static Fields

    #region Public Properties

    public CollationComparer Comparer
    {
        get
        {
            if (_cmp == null)
                _cmp = new CollationComparer(CollationInfo.GetCollationInfo(ServiceLocator
                    .Locator.Get<DBSettingsProvider>("DBSettingsProvider").Settings.SqlCollation));
            return _cmp;
        }
        set
        {
            _cmp = value;
        }
    }

    #endregion Public Properties

    #region Methods

    public int Compare(string x, string y)
    {
        return Comparer.Compare(x, y);
    }

    #endregion Methods
}



public static class TypeExtensions
{
    /// <summary>
    /// Get instance private field value in object hierarchy
    /// </summary>
    /// <typeparam name="TInstance">Instance type</typeparam>
    /// <typeparam name="TResult">Result type</typeparam>
    /// <param name="obj">Object instance</param>
    /// <returns>New instance of TResult type</returns>
    public static TResult GetInstancePrivateFieldValue <TInstance, TResult>(TInstance obj) where TInstance : class
    {
        // Walks from the runtime type up through each base type; the first non-public instance
        // field whose declared type is exactly TResult wins, and derived or interface field types
        // are not matched.
        for (var t = obj.GetType(); t != null; t = t.BaseType)
        {
            var fi = t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).FirstOrDefault(fi => fi.FieldType == typeof(TResult));
            if (fi != null)
                return (TResult)fi.GetValue(obj);
        }
        // Reached only when no type in the chain declares such a field.
        throw new ArgumentException($"The class {obj.GetType().FullName} doesn't contain private instance field of type {typeof(TResult).FullName} in hierarchy");
    }
}


public class CollationComparer
{
    #region Fields

    CollationInfo _collationInfo;
    CompareOptions _compareOptions;
    CultureInfo _cultureInfo;

    #endregion Fields

    #region Constructors

    public CollationComparer(CollationInfo collationInfo)
    {
        _collationInfo = collationInfo;
        // Both reflection reads throw ArgumentException if CollationInfo has no private field of
        // the requested type.
        _compareOptions = TypeExtensions.GetInstancePrivateFieldValue<CollationInfo, CompareOptions>(_collationInfo);

        var testingcompareInfo = TypeExtensions.GetInstancePrivateFieldValue<CollationInfo, CompareInfo>(_collationInfo);
        var getHashCodeOfString = testingcompareInfo.GetType().GetMethod("GetHashCodeOfString", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(string), typeof(CompareOptions) }, null);


        // The culture is taken from the LCID of the collation's CompareInfo.
        _cultureInfo = CultureInfo.GetCultureInfo(testingcompareInfo.LCID);
    }

    #endregion Constructors

    #region Properties

    public CompareOptions CompareOptions { get => _compareOptions; }
    public CultureInfo CultureInfo { get => _cultureInfo; }

    #endregion Properties

    public bool Equals(string x, string y)
    {
        return _collationInfo.EqualityComparer.Equals(x, y);
    }

    public int GetHashCode(string obj)
    {
        return _collationInfo.EqualityComparer.GetHashCode(obj);
    }

    #region Methods

    /// <summary>
    /// Ordering comes from the collation's own comparer; the exposed CultureInfo and CompareOptions
    /// are not used here.
    /// </summary>
    public int Compare(string x, string y)
    {
        return _collationInfo.Comparer.Compare(x, y);
    }
    #endregion Methods
}
