/*
 * Filter contract: the factory sets Name and Settings, then calls Init, and Process may replace
 * data.
 */
using System.Configuration;

namespace Welvolor.FilterChain
{
    public interface IFilter<T>
    {
        public string Name { get; set; }
        public NameValueConfigurationCollection Settings { get; set; }
        void Init(object initParams);
        bool Process(ref T data);
    }
}
