/*
 * Combines several named data providers into one. Data is fetched from each contained provider
 * with the same context and returned as a dictionary keyed by provider name. Supported external
 * parameters are the union of those the contained providers declare. Parameter retrieval is not
 * supported on the composite itself.
 */
namespace Dalnetix.Dashboard.Service.Providers
{
    using System.Collections.Generic;
    using System.Linq;
    using Dalnetix.Dashboard.Service.Contract;

    public class CompositeDataProvider : IDataProvider, IParamProvider
    {

        /// <summary>
        /// Values are typed as object; only values that implement IDataProvider take part in data
        /// and parameter collection, others are silently skipped.
        /// </summary>
        public IDictionary<string, object> Providers { get; } = new Dictionary<string, object>();

        public string Sql { get; set; }

        /// <summary>
        /// Rebuilt on every read, keeping first-seen order and dropping names already collected
        /// from earlier providers; a provider returning null contributes nothing.
        /// </summary>
        public List<string> SupportedExternalParameters
        {
            get
            {
                List<string> res = new List<string>();
                foreach (KeyValuePair<string, object> p in this.Providers)
                {
                    IDataProvider p1 = p.Value as IDataProvider;
                    if (p1 != null)
                    {
                        List<string> supp = p1.SupportedExternalParameters;
                        if (supp != null)
                            res.AddRange(supp.Where(x => !res.Contains(x)));
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Returns an IDictionary from provider name to that provider's result, so callers must
        /// cast the object result to read the parts.
        /// </summary>
        public object GetData(IDictionary<string, object> ctx)
        {
            IDictionary<string, object> res = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> p in this.Providers)
            {
                IDataProvider p1 = p.Value as IDataProvider;
                if (p1 != null)
                    res.Add(new KeyValuePair<string, object>(p.Key, p1.GetData(ctx)));
            }

            return res;
        }



        public Dictionary<string, object> GetParams(IDictionary<string, object> ctx)
        {
            // Callers must request parameters from the contained providers, not from the
            // composite.
            throw new System.NotSupportedException();
        }
    }
}
