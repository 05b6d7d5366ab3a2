/*
 * Helpers for a Windows desktop process. They read and write per-application string settings under
 * Software\<app>\<path>, detect a host executable whose path contains devenv.exe, and register the
 * running executable in the per-user browser emulation feature key. Reads check the current user
 * hive before the local machine hive.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Dalnetix.Shared
{
  public static class WinApplicationHelper
  {
    enum BrowserEmulationVersion
    {
      Default = 0,
      Version7 = 7000,
      Version8 = 8000,
      Version8Standards = 8888,
      Version9 = 9000,
      Version9Standards = 9999,
      Version10 = 10000,
      Version10Standards = 10001,
      Version11 = 11000,
      Version11Edge = 11001
    }

    /// <summary>
    /// Creates or opens the current user key and stores keyValue as a string value. Any exception
    /// is written to the console and returns false instead of propagating.
    /// </summary>
    public static bool registryWrite(string appRegistryPathName, string keyPath, string keyName, string keyValue)
    {
      try
      {
        var vRegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\" + appRegistryPathName + @"\" + keyPath);
        vRegKey.SetValue(keyName, keyValue);
        return true;
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.ToString());
        return false;
      }
    }

    public static string registryRead(string appRegistryPathName, string keyPath, string keyName, string defaultValue = null)
    {
      // Read from current user key first.
      try
      {
        var registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\" + appRegistryPathName + @"\" + keyPath);

        if (registryKey != null)
        {
          // If the key exists but the value does not, GetValue returns defaultValue, so a non-null
          // default is returned here and the machine hive is never read. The fallback below runs
          // only when the user key is missing, the value is missing with a null default, or
          // reading threw.
          var value = registryKey.GetValue(keyName, defaultValue);
          if (value != null)
            return value.ToString();
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.ToString());
      }

      // Fall back to local machine key, if needed.
      try
      {
        var registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\" + appRegistryPathName + @"\" + keyPath);
        if (registryKey != null)
        {
          var value = registryKey.GetValue(keyName, defaultValue);
          if (value != null)
            return value.ToString();
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.ToString());
      }

      return defaultValue;
    }

    public static bool IsDesignMode
    {
      get { return Application.ExecutablePath.ToLower().IndexOf("devenv.exe") != -1; }
    }

    public static void SetBrowserEmulationMode(int webBrowserMajorVersio)
    {
      string exeName = Process.GetCurrentProcess().MainModule.ModuleName;
      string regKeyName = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
      RegistryKey regKey = Registry.CurrentUser.CreateSubKey(regKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
      int vVersion;
      // Maps 10, 9 and 8 to their Standards entries (10001, 9999, 8888). Every other number, such
      // as 11 or 7, becomes Version11 (11000).
      switch (webBrowserMajorVersio)
      {
        case 10:
          vVersion = (int)BrowserEmulationVersion.Version10Standards;
          break;
        case 9:
          vVersion = (int)BrowserEmulationVersion.Version9Standards;
          break;
        case 8:
          vVersion = (int)BrowserEmulationVersion.Version8Standards;
          break;
        default:
          vVersion = (int)BrowserEmulationVersion.Version11;
          break;
      }
      

      if (regKey != null)
      {
        // Only the write and close are guarded, so an exception from CreateSubKey above reaches
        // the caller.
        try
        {
          // Set the emulation mode for the process.
          regKey.SetValue(exeName, vVersion, RegistryValueKind.DWord);
          regKey.Close();
        }
        catch
        {
        }
      }
    }
  }
}
