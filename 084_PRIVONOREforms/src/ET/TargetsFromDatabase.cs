/*
 * Dictionary table from a target key to the target's database info. Its shared instance comes
 * lazily from the service locator, and the static constructor calls an initialization hook with an
 * empty body.
 */
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using System.Threading;

namespace PRIVONOR.Eforms.ET
{
    public class TargetsFromDatabase : AbstractDictionaryTable<TargetNameFromDatabaseKeyDto, TargetFromDatabaseInfoDto>
    {
        private static TargetsFromDatabase _tet;
        public static TargetsFromDatabase ET => LazyInitializer.EnsureInitialized(ref _tet, () => Locator.Get<TargetsFromDatabase>());

        static TargetsFromDatabase()
        {
            StaticInitialize();
        }

        public static void StaticInitialize()
        {
        }
    }
}
