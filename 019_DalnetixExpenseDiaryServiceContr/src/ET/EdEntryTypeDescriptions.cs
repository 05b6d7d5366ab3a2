/*
 * A dictionary table from a Guid key to a description list. It is reached through ET, which
 * resolves the instance from Locator on first read and keeps it.
 */
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using System;

namespace Dalnetix.ExpenseDiary.Service.Contract.ET
{
    public class EdEntryTypeDescriptions : AbstractDictionaryTable<Guid, EdDescriptionListDto>
    {
        /// <summary>
        /// Calling this empty method from outside forces the static constructor to run before first
        /// use.
        /// </summary>
        public static void StaticInitialize() { }

        static EdEntryTypeDescriptions()
        {            
            StaticInitialize();
        }

        private static EdEntryTypeDescriptions _tet;
        public static EdEntryTypeDescriptions ET
        {
            get
            {
                return _tet = System.Threading.LazyInitializer.EnsureInitialized(ref _tet,
                   () => Locator.Get<EdEntryTypeDescriptions>());
            }
        }
    }

}
