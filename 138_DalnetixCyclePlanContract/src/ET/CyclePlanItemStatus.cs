/*
 * Exposes plan item statuses as named lookups by key into the inherited enumeration table, plus a
 * lookup by id.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.CyclePlan.Contract.ET
{
    public class CyclePlanItemStatus : DramerexTypeEnumerationTable<CyclePlanItemStatus>
    {
        public static DramerexTypeDto Approved
        {
            get { return ET["APPROVED"]; }
        }

        public static DramerexTypeDto RequiresApproval
        {
            get { return ET["REQUIRES_APPROVAL"]; }
        }

        public static DramerexTypeDto AutoApproved
        {
            get { return ET["AUTO_APPROVED"]; }
        }

        /// <summary>
        /// Resolves a stored status id, such as CyclePlanItemAuditDto.StatusId, to its type entry.
        /// </summary>
        public static DramerexTypeDto FindDramerexTypeDtoById(Guid statusId)
        {
            return ET.FindById(statusId);
        }
    }
}
