/*
 * A dictionary table from a Guid key to a list of Guids, reached through the lazily resolved ET
 * property.
 */
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using System;
using System.Collections.Generic;

namespace Dalnetix.ExpenseDiary.Service.Contract.ET
{
    public class PaymentTypeExpenses : AbstractDictionaryTable<Guid, IList<Guid>>
    {
        public static void StaticInitialize() { }

        static PaymentTypeExpenses()
        {            
            StaticInitialize();
        }

        private static PaymentTypeExpenses _tet;
        public static PaymentTypeExpenses ET
        {
            get
            {
                // Under concurrent first reads the factory may run more than once, but only the
                // first stored instance is kept and returned.
                return _tet = System.Threading.LazyInitializer.EnsureInitialized(ref _tet,
                   () => Locator.Get<PaymentTypeExpenses>());
            }
        }
    }
}
