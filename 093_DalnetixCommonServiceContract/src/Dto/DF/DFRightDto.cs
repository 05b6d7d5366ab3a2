/*
 * Read and write permission pair for one DF group and one organisational unit, each identified by
 * Guid.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto.DF
{
    public class DFRightDto : ObjectWithIdDto
    {
        public DFRightDto()
        {
        }

        public Guid GroupId { get; set; }

        public Guid OrgUnitId { get; set; }

        public bool CanRead { get; set; }

        public bool CanWrite { get; set; }
    }
}
