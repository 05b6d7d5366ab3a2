/*
 * Looks up localized strings in the resources of one assembly. Initialize must run first, or every
 * lookup finds nothing. Initialize gathers one ResourceManager per type. The first request for a
 * culture merges all their string entries into one dictionary, which stays cached for that culture
 * for the life of the process, so a later Initialize does not change cultures already read. Text
 * resolves a key, after an optional alias mapping, in the requested culture and, when fallback is
 * on, in the invariant culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace Seltevan.Common.Utils
{
    public static class SharedStringsHelper
    {
        private static Assembly s_thisAssembly;
        private static GetAlias s_getAlias;

        public static string Text(string pKey, string pDefaultText)
        {
            // The default is returned only when neither the current UI culture nor the invariant
            // culture has the key.
            return Text(pKey, Thread.CurrentThread.CurrentUICulture, true) ?? pDefaultText;
        }

        public static string Text(string pKey)
        {
            return Text(pKey, Thread.CurrentThread.CurrentUICulture, true);
        }

        public static string Text(string pKey, bool fallback)
        {
            return Text(pKey, Thread.CurrentThread.CurrentUICulture, fallback);
        }

        public static string Text(string pKey, CultureInfo pCultureInfo, bool fallback)
        {
            if (s_getAlias != null)
            {
                pKey = s_getAlias(pKey);
            }

            CultureInfo lCulture = pCultureInfo;
            Dictionary<string, string> lMessageDictionary = MessageDictionary(lCulture);

            // A culture that yields no entries at all is replaced by the invariant culture before
            // the lookup, so the second fallback below is then skipped.
            if (((lMessageDictionary == null ||
                  lMessageDictionary.Count == 0) && fallback) && (lCulture != CultureInfo.InvariantCulture))
            {
                lCulture = CultureInfo.InvariantCulture;
                lMessageDictionary = MessageDictionary(lCulture);
            }

  string lValue;
            if (lMessageDictionary.TryGetValue(pKey, out lValue))
            {
                return lValue;
            }

            // At this point the culture had entries but not this key, so the invariant dictionary
            // gets a second try; null means the key is found nowhere.
            if (fallback && (lCulture != CultureInfo.InvariantCulture))
            {
                lCulture = CultureInfo.InvariantCulture;
                lMessageDictionary = MessageDictionary(lCulture);
                if (lMessageDictionary.TryGetValue(pKey, out lValue))
                {
                    return lValue;
                }
            }

            return null;
        }

        public static bool IsInitialized
        {
            get { return s_thisAssembly != null; }
        }

        public static void Initialize(Assembly pAss)
        {
            Initialize(pAss, null);
        }

        public static void Initialize(Assembly pAss, GetAlias pGetAlias)
        {
            if (pAss == null)
            {
                throw new ArgumentNullException("pAss");
            }

            s_thisAssembly = pAss;
            s_getAlias = pGetAlias;
            // Types whose full name contains ".Ig." are skipped. Every other type gets a manager,
            // kept in type order, and that order later decides which of several equal keys wins.
            foreach (Type type in s_thisAssembly.GetTypes())
            {
                if (!type.FullName.Contains(".Ig."))
                {
                    try
                    {
                        ResourceManager item = new ResourceManager(type);
                        s_resourceManagers.Add(item);
                    }
                    catch
                    {
                    }
                }
            }
        }

        public delegate string GetAlias(string pKey);

        private static Dictionary<string, string> MessageDictionary(CultureInfo pCultureInfo)
        {
            Dictionary<string, string> lDictionary;
            // Once built, a culture's dictionary is reused even when it is empty.
            if (!s_KeyDictionary.TryGetValue(pCultureInfo, out lDictionary))
            {
                lDictionary = getMessageDictionary(pCultureInfo);
                s_KeyDictionary[pCultureInfo] = lDictionary;
            }

            return lDictionary;
        }

        private static Dictionary<string, string> getMessageDictionary(CultureInfo pCultureInfo)
        {
            Dictionary<string, string> lDictionary = new Dictionary<string, string>();
            int i = 0;
            while (i < s_resourceManagers.Count)
            {
                ResourceManager lManager = s_resourceManagers[i];
                try
                {
                    PopulateDictionary(lDictionary, lManager, pCultureInfo);
                    // A specific culture also takes its parent's entries, so "de-CH" is filled
                    // from "de-CH" and then from "de"; entries already present are not replaced.
                    if (!pCultureInfo.IsNeutralCulture)
                    {
                        PopulateDictionary(lDictionary, lManager, pCultureInfo.Parent);
                    }

                    i++;
                }
                catch (MissingManifestResourceException)
                {
                    // A manager whose resources are missing is dropped for good. The index is not
                    // advanced, so the next manager, which now sits at this index, is read next.
                    s_resourceManagers.RemoveAt(i);
                }
            }

            return lDictionary;
        }

        private static void PopulateDictionary(Dictionary<string, string> dictionary, ResourceManager manager,
                                               CultureInfo cultureInfo)
        {
            ResourceSet lSet = manager.GetResourceSet(cultureInfo, true, true);
            if (lSet == null)
            {
                return;
            }


            foreach (DictionaryEntry entry in lSet)
            {
                string lText = entry.Value as string;
                // Only string values are taken, and the first manager or culture to add a key
                // keeps it.
                if (lText != null && !dictionary.ContainsKey((string) entry.Key))
                {
                    dictionary.Add((string) entry.Key, lText);
                }
            }
        }


        private static readonly List<ResourceManager> s_resourceManagers = new List<ResourceManager>();

        private static readonly Dictionary<CultureInfo, Dictionary<string, string>> s_KeyDictionary =
            new Dictionary<CultureInfo, Dictionary<string, string>>();
    }
}
