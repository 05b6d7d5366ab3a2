/*
 * Lists positions as ordered key/name DTOs for an enumeration group, reading them through
 * PositionDao and optionally narrowing them to AllowedKeys.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Business.ET
{
    public class PositionEnumDataAdapter : IEnumerationDataGroupAdapter<OrderedKeyNameDto>
    {
        public IDao<Position> PositionDao { get; set; }
        public string GroupKey { get; set; }

        protected IList<string> AllowedKeys { get; set; }

        public IEnumerable<OrderedKeyNameDto> GetData()
        {
            IList<Position> positions = PositionDao.List(true);
            if (AllowedKeys != null)
            {
                // A null AllowedKeys means no filtering. Otherwise only positions whose Key is in
                // the list are kept, so an empty list yields no entries.
                positions = positions.Where(x => AllowedKeys.Contains(x.Key)).ToList();
            }
            return positions.Select(WorkplaceExt.CreateDto).ToList();
        }
    }
}
