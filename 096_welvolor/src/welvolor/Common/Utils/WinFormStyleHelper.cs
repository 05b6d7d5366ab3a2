/*
 * Applies property values from compiled resource sets to WinForms controls by reflection.
 * SetResxAssemblies must run first: it loads one invariant-culture ResourceSet per embedded
 * resource from Dalnetix.WinClient.<name>.dll files beside this assembly, keyed by base name.
 * LoadResources then builds dotted keys from a type name and from the Name of controls held in
 * fields. For every key that has a resource set, it copies each entry onto the public property of
 * the same name. Without a provider, LoadResources throws, because the key checks read
 * ResourceProvider without a null test.
 */
using System.Reflection;
using System.Windows.Forms;
using Serilog;
using System.Collections.Generic;
using System.Linq;
using System;

namespace welvolor.Common.Utils
{
  public class WinFormStyleHelper
  {
    /// <summary>
    /// Pairs a matched resource key with the control its entries are applied to.
    /// </summary>
    private class ResxInfo
    {
      public string key;
      public object value;

      public override string ToString()
      {
        return string.Format("{0} {1}", key, value.ToString());
      }
    }

    private interface IResourceProvider
    {
      ICollection<string> DictionaryKeys { get; }
      void Load();
      void SetPropertiesFromResources(object pObject, string pKey, List<string> ppAllowedProperties);
      object GetResource(string pKey, string pPropertyName);
    }

    private WinFormStyleHelper()
    {
      ResourceProvider = null;
    }

    private static readonly ILogger Log = Serilog.Log.ForContext(typeof(WinFormStyleHelper));
    private static WinFormStyleHelper s_instance;

    public static WinFormStyleHelper Instance
    {
      get
      {
        if (s_instance == null)
        {
          s_instance = new WinFormStyleHelper();
        }
        return s_instance;
      }
    }

    public void SetResxAssemblies(string[] assemblies)
    {
      // Replaces any earlier provider and loads it at once, so a second call rescans the
      // assemblies and drops earlier keys.
      ResourceProvider = new MultipleAssemblyResourceProvider(assemblies);
      ResourceProvider.Load();
    }

    public void LoadResources(Control pControl)
    {
      LoadResources(pControl, pControl?.GetType().FullName);
    }

    public void LoadResources(Control pControl, string pTypeKey)
    {
      if (pControl == null)
        return;

      // Entries are applied in list order: the type key, then the type plus control name, then
      // children as the field walk finds them. A later entry overwrites a property that an earlier
      // entry set on the same control.
      var vResxInfoList = loadResxInfoList(pControl, pTypeKey);
      foreach (var info in vResxInfoList)
      {
        Log.Debug("Loading properties from key = {0}", info.key);
        LoadResourcesForObject(info.value, info.key);
      }
    }
    public T GetResource<T>(string pResourceKey, string pPropertyName) where T : class
    {
      // Null when no provider is loaded, when the key or entry is absent, when reading fails, or
      // when the stored object is not a T.
      return ResourceProvider?.GetResource(pResourceKey, pPropertyName) as T;
    }
    /// <summary>
    /// Walks the non-public instance fields of pControl that hold a Control. For each parent key
    /// plus child Name that has a resource set, it adds a ResxInfo, then recurses into the child.
    /// pProcessedControls keeps a control reachable through several fields from being visited
    /// twice.
    /// </summary>
    private void loadMemberResources(Control pControl, List<string> pParentKeys, ref List<ResxInfo> pObjects, ref List<Control> pProcessedControls)
    {
      if (pControl == null)
        return;

      var keys = new List<string>();
      var fields = pControl.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
      foreach (var field in fields)
      {
        var value = field.GetValue(pControl) as Control;
        if (value != null && !pProcessedControls.Contains(value))
        {
          pProcessedControls.Add(value);

          // Each child is checked under every parent key, and recursion goes one level at a time
          // with all those keys. For example, for keys "A" and "A.f", child "b" is tried as "A.b"
          // and "A.f.b", and its own children under both.
          keys.Clear();
          foreach (var parentKey in pParentKeys)
          {
            // Keys use the child's Name property, not the field name, so a control with an empty
            // Name gives a key ending in a dot, such as "A.".
            var key = string.Format("{0}.{1}", parentKey, value.Name);
            if (ResourceProvider.DictionaryKeys.Contains(key))
            {
              var info = new ResxInfo();
              info.key = key;
              info.value = value;
              pObjects.Add(info);
            }
            keys.Add(key);
          }
          loadMemberResources(value, keys, ref pObjects, ref pProcessedControls);
        }
      }
    }
    void LoadResourcesForObject(object pObject, string pResourceKey, List<string> pAllowedProperties = null)
    {
      Log.Debug("Loading resource {0} for {1}", pResourceKey, pObject);
      if (ResourceProvider != null)
        ResourceProvider.SetPropertiesFromResources(pObject, pResourceKey, pAllowedProperties);
    }

    /// <summary>
    /// Checks two root keys for pControl itself: pTypeKey alone and pTypeKey.&lt;Name&gt;. Both
    /// become parent keys for the field walk, so a child can match under either.
    /// </summary>
    private List<ResxInfo> loadResxInfoList(Control pControl, string pTypeKey)
    {
      var list = new List<ResxInfo>();
      if (pControl == null)
        return list;

      var keys = new List<string>();

      var key = pTypeKey;
      if (ResourceProvider.DictionaryKeys.Contains(key))
      {
        var info = new ResxInfo();
        info.key = key;
        info.value = pControl;
        list.Add(info);
      }
      keys.Add(key);

      key = string.Format("{0}.{1}", pTypeKey, pControl.Name);
      if (ResourceProvider.DictionaryKeys.Contains(key))
      {
        var info = new ResxInfo();
        info.key = key;
        info.value = pControl;
        list.Add(info);
      }
      keys.Add(key);

      var processedControls = new List<Control>();
      // Seeding the list with the root stops a field that refers back to it from starting the walk
      // again.
      processedControls.Add(pControl);

      loadMemberResources(pControl, keys, ref list, ref processedControls);
      return list;
    }
    IResourceProvider ResourceProvider { get; set; }

    class MultipleAssemblyResourceProvider : IResourceProvider
    {
      readonly string[] _assemblyFolders;
      Dictionary<string, System.Resources.ResourceSet> _resxDict = new Dictionary<string, System.Resources.ResourceSet>();
      public MultipleAssemblyResourceProvider(string[] pAssemblyFolders)
      {
        _assemblyFolders = pAssemblyFolders;
      }
      System.Collections.Generic.Dictionary<string, System.Resources.ResourceSet> ResourceDictionary
      {
        get
        {
          return _resxDict;
        }
        set
        {
          _resxDict = value;
        }
      }
      public System.Collections.Generic.ICollection<string> DictionaryKeys => ResourceDictionary.Keys;
      public void SetPropertiesFromResources(object pObject, string pKey, List<string> pAllowedProperties)
      {
        // Returns without change for an unknown key, a null object, or a non-null but empty
        // allow-list. A null list means every entry is applied.
        if (!_resxDict.ContainsKey(pKey))
          return;

        if (pObject == null)
          return;

        if (pAllowedProperties != null && pAllowedProperties.Count == 0)
          return;

        foreach (System.Collections.DictionaryEntry entry in _resxDict[pKey])
        {
          Log.Debug("Working with resource {0}, {1}", entry.Key, pKey);
          if (pAllowedProperties == null || pAllowedProperties.Contains((string)entry.Key))
          {
            // Looked up as a public property by the exact entry name, and entries with no such
            // property are skipped.
            System.Reflection.PropertyInfo propInfo = pObject.GetType().GetProperty((string)entry.Key);
            if (propInfo != null)
            {
              try
              {
                Log.Debug("Setting property {0}, {1}", propInfo.Name, pKey);
                // The resource object is assigned as is. A type mismatch or setter error is only
                // logged at debug level, and the remaining entries continue.
                propInfo.SetValue(pObject, entry.Value, null);
              }
              catch (System.Exception ex)
              {
                Log.Debug(ex.Message);
              }
            }
          }
        }
      }
      public object GetResource(string pKey, string pPropertyName)
      {
        if (!_resxDict.TryGetValue(pKey, out System.Resources.ResourceSet resSet))
          return null;

        try
        {
          return resSet.GetObject(pPropertyName);
        }
        catch (System.Exception ex)
        {
          Log.Debug(ex.Message);
          return null;
        }
      }
      private void LoadFromResxAssembly(Assembly pResxAssembly)
      {
        foreach (var resourceName in pResxAssembly.GetManifestResourceNames())
        {
          // Strips ".resources" from the manifest name, so Pkg.View.resources becomes the base
          // name Pkg.View that ResourceManager expects.
          var baseName = resourceName.Replace(".resources", ""); //[MAinPackageName].[ViewName.resources]
          var resManager = new System.Resources.ResourceManager(baseName, pResxAssembly);
          var cInfo = new System.Globalization.CultureInfo("");
          var resSet = resManager.GetResourceSet(cInfo, true, true);
          if (resSet != null)
          {
            // The key also drops any "resources." segment. The first assembly to supply a key
            // keeps it, and later duplicates are ignored.
            var key = baseName.Replace("resources.", "");
            Log.Debug("Loading key [{0}]. {1}", key, pResxAssembly.FullName);

            if (!_resxDict.ContainsKey(key))
            {
              _resxDict[key] = resSet;
            }
          }
        }
      }
      public void Load()
      {
        // Starts empty each time, so a reload discards keys from earlier loads.
        ResourceDictionary = new System.Collections.Generic.Dictionary<string, System.Resources.ResourceSet>();
        try
        {
          foreach (string resourcePath in _assemblyFolders)
          {
            // Only the file name of each entry is used, combined into
            // "Dalnetix.WinClient.<name>.dll" next to this assembly. For example, "x\Styles"
            // becomes Dalnetix.WinClient.Styles.dll.
            var vAssemblyPath = System.IO.Path.Combine(
            System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), 
            "Dalnetix.WinClient." + System.IO.Path.GetFileName(resourcePath) + ".dll");
            // Missing files are skipped. An exception from any load ends the loop silently and
            // keeps whatever was already added.
            if (System.IO.File.Exists(vAssemblyPath))
            {
              var assembly = System.Reflection.Assembly.LoadFrom(vAssemblyPath);
              LoadFromResxAssembly(assembly);
            }
          }
        }
        catch (Exception)
        {
        }
      }
    }
  }
}
