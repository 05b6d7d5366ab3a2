/*
 * Abstract base for close-day steps and a chain built from them. Each step receives a
 * CloseDayContextDto by ref, so a step may replace the caller's instance.
 */
using System;
using System.Collections.Generic;
using Welvolor.FilterChain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract
{
    /// <summary>
    /// Action z ktorej daju dediť ostatné akcie
    /// </summary>
    public abstract class CloseDayAction : IFilter<CloseDayContextDto>
    {
        public abstract bool Process(ref CloseDayContextDto data);

        /// <summary>
        /// Validate accepts every context unless a subclass overrides it to reject input.
        /// </summary>
        public virtual bool Validate(ref CloseDayContextDto data) => true;

        public void Init(object initParams)
        {
        }

        public string Name {get;set;}
        public System.Configuration.NameValueConfigurationCollection Settings{ get{return _settings;} set{_settings=value;} }

        /// <summary>
        /// Starts as an empty collection, so Settings is non-null unless a caller assigns null.
        /// </summary>
        private System.Configuration.NameValueConfigurationCollection _settings = new System.Configuration.NameValueConfigurationCollection();
    }

    /// <summary>
    /// Rozna akci tvori action chain
    /// </summary>
    public class CloseDayActionChain : FilterChain<CloseDayContextDto>
    {
        public CloseDayActionChain(IEnumerable<CloseDayAction> actions)
        {
            AddRange(actions);
        }
    }
}
