/*
 * Supplies enumeration table data for translations. It loads every Translation through the
 * injected DAO, keeps those whose IsValid returns true and converts each one to a TranslationDto.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.Resources.Domain;

namespace Dalnetix.Resources.ET
{
    public class TranslationsDataAdapter : IEnumerationDataAdapter<TranslationDto>
    {
        public IDao<Translation> TranslationDao { get; set; }

        public IEnumerable<TranslationDto> GetData()
        {
            return TranslationDao.List()
                .Where(x => x.IsValid())
                .Select(DtoHelper.CreateDto)
                .ToList();
        }
    }
}
