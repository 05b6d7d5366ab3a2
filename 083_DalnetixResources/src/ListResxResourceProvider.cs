/*
 * Searches several resource sets in order and returns the first non-null string. Each resource
 * file is paired by index with an assembly name. The managers are built lazily on the first
 * lookup, and lambda paths throw.
 */
namespace Dalnetix.Resources
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using Core;

    public class ListResxResourceProvider : IResourceProvider
    {
        #region Properties

        public IList<string> ResourceFiles { get; set; }

        public IList<string> Assemblies { get; set; }
        #endregion

        #region Private Members

        /// <summary>
        /// Cache filled by ResourceManagers; while it is null, the next access rebuilds it.
        /// </summary>
        public IList<System.Resources.ResourceManager> resourceMans = null;

        internal IList<System.Resources.ResourceManager> ResourceManagers
        {
            get
            {
                if (resourceMans == null)
                {
                    var temp = new List<System.Resources.ResourceManager>();

                    // Assemblies is indexed alongside ResourceFiles, so it needs at least as many
                    // entries. A null entry selects "App_GlobalResources".
                    for (int i = 0; i < ResourceFiles.Count; i++)
                    {
                        string assembly = Assemblies[i] ?? "App_GlobalResources";

                        temp.Add(new System.Resources.ResourceManager(ResourceFiles[i],
                        System.Reflection.Assembly.Load(assembly)));
                    }

                    // Assigned only after every manager is built, so a failing Assembly.Load
                    // leaves the cache null and a later access retries.
                    resourceMans = temp;
                }
                return resourceMans;
            }
        }

        #endregion

        #region IResourceProvider Members

        public string GetString(object path, CultureInfo culture, bool fallback = false)
        {
            if (path == null)
            {
                return null;
            }

            if (path is System.Linq.Expressions.LambdaExpression)
            {
                throw new NotImplementedException();
            }

            var key = path.ToString();

            string result = null;

            foreach (var item in ResourceManagers)
            {
                // A missing key gives null and the loop moves to the next file, so the earliest
                // file wins when keys are duplicated.
                result = item.GetString(key, culture);

                if (result != null)
                {
                    break;
                }
            }

            return result;
        }
        #endregion
    }
}
