using System;
using System.Collections.Generic;

using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.ET;
using Serilog;

namespace PRIVONOR.Eforms
{
    /// <summary>
    /// Resolver-based variant of the processor factory: guids are matched as strings in the same
    /// key register, and keys can also be resolved directly by naming convention.
    /// </summary>
    public class FormValueProcessorResolverFactory : IFormValueProcessorFactory
    {
        /// <summary>
        /// Key of processor registered for default key.
        /// </summary>
        private readonly string _defaultProcessorKey;

        private readonly IResolver _resolver;

        /// <summary>
        /// Register of form value processors by key.
        /// </summary>
        public IDictionary<string, string> RegisteredKeys { get; set; }

        /// <summary>
        /// Default Form Value Processor instance.
        /// </summary>
        public IFormValueProcessor DefaultFormValueProcessor
        {
            get
            {
                // Resolved on every read, so each Get call resolves the default even when a
                // specific processor is found afterwards.
                return _resolver.Resolve<IFormValueProcessor>(_defaultProcessorKey);
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="defaultproc">Key of processor registered as default processor</param>
        /// <param name="resolver">Resolver of form value processors</param>
        /// <param name="keys">Register of form value processors by key</param>
        public FormValueProcessorResolverFactory(string defaultproc, IResolver resolver, IDictionary<string, string> keys = null)
        {
            _defaultProcessorKey = defaultproc;

            _resolver = resolver;
            RegisteredKeys       = keys; 
        }

        /// <inheritdoc />
        public IFormValueProcessor Get(Guid id, out bool found)
        {
            found = false;

            IFormValueProcessor proc = DefaultFormValueProcessor;

            // Guids are matched in their default "D" string form, lowercase with hyphens, so
            // register keys must be written the same way.
            if (RegisteredKeys != null && RegisteredKeys.ContainsKey(id.ToString()))
            {
                try
                {
                    var key = RegisteredKeys[id.ToString()];
                    proc    = _resolver.Resolve<IFormValueProcessor>(key);
                    found   = true;
                }
                catch (Exception e)
                {
                    Log.Error(e.ToString());
                }
            }

            return proc;
        }

        /// <inheritdoc />
        public IFormValueProcessor Get(string id, out bool found)
        {
            found = false;

            IFormValueProcessor proc = DefaultFormValueProcessor;

            // A field key "CF_EMAIL" becomes "CF_EMAIL_Processor"; the register may map that name
            // to another object name, and otherwise the name itself is resolved.
            var key = $"{id}_Processor";
            if (RegisteredKeys != null && RegisteredKeys.ContainsKey(key))
            {
                key = RegisteredKeys[key];
            }

            // Checking the container first avoids an exception for the common case where a field
            // has no processor object, and found stays false.
            if (!_resolver.ContainsObject(key))
            {
                return proc;
            }

            try
            {
                proc    = _resolver.Resolve<IFormValueProcessor>(key);
                found   = true;
            }
            catch (Exception e)
            {
                // Resolution errors are logged as warnings and the default is returned with found
                // false.
                Log.Warning(e, "FormValueProcessor {Key} resolution failed", key);
            }
            
            return proc;
        }

        /// <summary>
        /// Retrieve Form Value Processor with provided guid from factory or error to log and 
        /// retrieve default Form Value Processor.
        /// </summary>
        /// <param name="id">Guid of Field Definition to retrieve Form Value Processor for.</param>
        /// <param name="factory">Form Value Processor Factory instance.</param>
        /// <returns>Form Value Processor instance.</returns>
        public static IFormValueProcessor Get(Guid id, IFormValueProcessorFactory factory)
        {
            // Only the key path is used here, so the guid overload of the factory is never called
            // from this method.
            var fieldDef = FormTypeDetails.ET[id];

            bool        found = false;
            
            return factory.Get(fieldDef.Key, out found);;
        }
    }
}
