/*
 * Names four plan statuses: created, opened, requesting approval and approved. Each is read by key
 * from the enumeration table.
 */
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.CyclePlan.Contract.ET
{
    public class CyclePlanStatus : DramerexTypeEnumerationTable<CyclePlanStatus>
    {
        public static DramerexTypeDto Created
        {
            get { return ET["CREATED"]; }
        }

        public static DramerexTypeDto Opened
        {
            get { return ET["OPENED"]; }
        }

        public static DramerexTypeDto RequestsApproval
        {
            get { return ET["REQUESTS_APPROVAL"]; }
        }

        /// <summary>
        /// Uses the same APPROVED key as CyclePlanItemStatus.Approved. The base is generic over the
        /// derived type, so its static table belongs to this class.
        /// </summary>
        public static DramerexTypeDto Approved
        {
            get { return ET["APPROVED"]; }
        }
    }
}
