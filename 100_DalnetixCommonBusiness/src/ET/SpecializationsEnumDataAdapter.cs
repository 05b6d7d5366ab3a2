/*
 * Lists specializations as ordered key/name DTOs with an external id, reading them through
 * SpecializationDao and optionally narrowing them to the AllowedKeys set by the caller.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Spring.Util;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Business.ET
{
    public class SpecializationsEnumDataAdapter : IEnumerationDataAdapter<OrderedKeyNameWithExtIdDto>
    {
        public IDao<Specialization> SpecializationDao { get; set; }
        
        public IList<string> AllowedKeys { get; set; }

        public IEnumerable<OrderedKeyNameWithExtIdDto> GetData()
        {
            IList<Specialization> specialization = SpecializationDao.List(true);

            // A null result from the DAO throws here as an argument error, rather than failing
            // later inside the filter.
            AssertUtils.ArgumentNotNull(specialization, "Empty list");

            // A null AllowedKeys keeps every specialization.
            if (AllowedKeys != null)
            {
                specialization = specialization.Where(x => AllowedKeys.Contains(x.Key)).ToList();
            }

            return specialization.Select(WorkplaceExt.CreateDto).ToList();
        }
    }
}
