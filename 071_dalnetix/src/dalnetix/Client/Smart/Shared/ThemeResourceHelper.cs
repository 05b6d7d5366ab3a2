using System;
using System.Linq;
using System.Windows;

namespace dalnetix.Client.Smart.Shared;

/// <summary>
/// Helps views swap the theme dictionaries of a control kind (e.g. "xamDataChart") in their
/// resources, so a theme merged again on a later Loaded does not stack on the earlier one.
/// </summary>
public static class ThemeResourceHelper
{
    /// <summary>
    /// Removes from the merged dictionaries of <paramref name="resources"/> every dictionary whose
    /// source names the control (compared without case), at any depth of merging.
    /// </summary>
    public static void RemoveResourceDictionariesForControl(ResourceDictionary resources, string controlName)
    {
        if (resources == null || string.IsNullOrEmpty(controlName))
        {
            return;
        }

        foreach (ResourceDictionary dictionary in resources.MergedDictionaries.ToList())
        {
            if (dictionary.Source != null &&
                dictionary.Source.OriginalString.IndexOf(controlName, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                resources.MergedDictionaries.Remove(dictionary);
            }
            else
            {
                RemoveResourceDictionariesForControl(dictionary, controlName);
            }
        }
    }
}
