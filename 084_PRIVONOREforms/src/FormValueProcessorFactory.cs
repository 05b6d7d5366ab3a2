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
    /// Picks a form value processor for a field definition, first by its guid and then by its key,
    /// and otherwise falls back to the processor registered under the default key.
    /// </summary>
    public class FormValueProcessorFactory : IFormValueProcessorFactory
    {
        /// <summary>
        /// Key of processor registered for default key.
        /// </summary>
        private readonly string _defaultProcessorKey;

        /// <summary>
        /// Register of form value processors by guid.
        /// </summary>
        public IDictionary<Guid, string> Register { get; set; }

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
                // The processor is looked up again on each read, so the instance returned depends
                // on how the locator registered it.
                return Dalnetix.Core.ServiceLocator.Locator.Get<IFormValueProcessor>(_defaultProcessorKey);
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="defaultproc">Key of processor registered as default processor</param>
        /// <param name="prcs">Register of form value processors</param>
        /// <param name="keys">Register of form value processors by key</param>
        public FormValueProcessorFactory(string defaultproc, IDictionary<Guid, string> prcs, IDictionary<string, string> keys = null)
        {
            _defaultProcessorKey = defaultproc;
            Register             = prcs;
            RegisteredKeys       = keys; 
        }

        /// <inheritdoc />
        public IFormValueProcessor Get(Guid id, out bool found)
        {
            found = false;

            // The default is resolved before the register is checked, so a default key that cannot
            // be resolved makes every lookup fail, even for registered ids.
            IFormValueProcessor proc = DefaultFormValueProcessor;

            // A null register or an unknown id leaves found false and returns the default.
            if (Register != null && Register.ContainsKey(id))
            {
                try
                {
                    var key = Register[id];
                    proc    = Dalnetix.Core.ServiceLocator.Locator.Get<IFormValueProcessor>(key);
                    found   = true;
                }
                catch (Exception e)
                {
                    // A failed resolution is logged and the default is kept, so found stays false
                    // and callers may still try the key-based lookup.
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

            // A null id throws here when RegisteredKeys is set, because dictionary lookups reject
            // null keys.
            if (RegisteredKeys != null && RegisteredKeys.ContainsKey(id))
            {
                try
                {
                    var key = RegisteredKeys[id];
                    proc    = Dalnetix.Core.ServiceLocator.Locator.Get<IFormValueProcessor>(key);
                    found   = true;
                }
                catch (Exception e)
                {
                    Log.Error(e.ToString());
                }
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
            // The field definition comes from the enumeration table; when it is null, only the
            // guid lookup is tried.
            var fieldDef = FormTypeDetails.ET[id];

            bool        found = false;
            IFormValueProcessor proc  = factory.Get(id, out found);

            // The key lookup runs only when the guid lookup found nothing, so a guid mapping
            // always takes precedence over a key mapping.
            if (!found && fieldDef != null)
            {
                proc = factory.Get(fieldDef.Key, out found);
            }

            return proc;
        }
    }
}
