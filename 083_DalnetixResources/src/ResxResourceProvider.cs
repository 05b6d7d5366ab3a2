/*
 * Reads strings from one resource set, through a System.Resources.ResourceManager created lazily
 * from ResourceFile and Assembly ("App_GlobalResources" when Assembly is null). Lambda paths are
 * reduced to a property name and other paths to their text. The fallback flag is ignored.
 */
namespace Dalnetix.Resources
{
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Resources;
    using Core;

    public class ResxResourceProvider : IResourceProvider
    {
        #region Properties

        public string ResourceFile { get; set; }

        public string Assembly { get; set; }
        #endregion

        #region Private Members

        /// <summary>
        /// Once filled, later changes to ResourceFile or Assembly have no effect.
        /// </summary>
        public System.Resources.ResourceManager resourceMan = null;

        internal System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    string assembly = Assembly ?? "App_GlobalResources";

                    var temp = new System.Resources.ResourceManager(ResourceFile,
                        System.Reflection.Assembly.Load(assembly));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        #endregion

        #region IResourceProvider Members

        public string GetString(object path, CultureInfo culture, bool fallback = false)
        {
            string key;

            var pathPropEx = path as LambdaExpression;

            if (pathPropEx != null)
            {
                // A null property name means no key can be formed, so the provider reports "not
                // found".
                if ((key = ExpressionHelper.PropertyNameFromLambdaExpr(pathPropEx)) == null)
                {
                    return null;
                }
            }
            else
            {
                key = path.ToString();
            }

            // A missing key yields null, letting the caller move on to the next provider.
            return this.ResourceManager.GetString(key, culture);
        }
        #endregion
    }
}
