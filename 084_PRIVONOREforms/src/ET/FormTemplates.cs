/*
 * Dictionary table from a Guid to a form template. Its shared instance is fetched lazily from the
 * service locator, and the static constructor runs an initialization hook that has an empty body.
 */
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using System;
using System.Threading;

namespace PRIVONOR.Eforms.ET
{
    public class FormTemplates : AbstractDictionaryTable<Guid, FormTemplateDto>
    {
        private static FormTemplates _tet;
        /// <summary>
        /// LazyInitializer may call the factory more than once under a race, but only one result is
        /// stored and returned.
        /// </summary>
        public static FormTemplates ET => LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<FormTemplates>());

        static FormTemplates()
        {
            StaticInitialize();
        }

        public static void StaticInitialize()
        {
        }
    }
}
