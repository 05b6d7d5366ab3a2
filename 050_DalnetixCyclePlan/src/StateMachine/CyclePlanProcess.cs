/*
 * Holds the process state the cycle-plan state machine runs on. The plan DTO serves as both its
 * data and, through UserId, its data owner. It also carries the previous period and audit info for
 * actions to read. The process Id is kept equal to the plan's Id text whenever a plan is assigned
 * or a state is activated.
 */
using System;
using Welvolor.StateMachine;
using Dalnetix.CyclePlan.Contract.Dto;
using Dalnetix.StateMachine;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.CyclePlan.Contract.ET;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.Security.Service.Contract;
using System.Linq;

namespace Dalnetix.CyclePlan.StateMachine
{
    public class CyclePlanProcess : Process, IDataProcess, IDataOwnerProcess
    {
        public CyclePlanProcess()
        {
            CyclePlan = new CyclePlanDto();
        }

        public object Data
        {
            get { return CyclePlan; }
        }

        public Guid DataOwner
        {
            get { return CyclePlan.UserId; }
        }

        private CyclePlanDto m_dto;

        public CyclePlanDto CyclePlan
        {
            get
            {
                return m_dto;
            }
            set
            {
                // Assigning null is ignored, so the current plan and Id stay as they were.
                if (value != null)
                {
                    m_dto = value;
                    Id = m_dto.Id.ToString();


                }
            }
        }
        public CyclePlanPeriodDto Previous { get; set; }
        public GeoAuditInfoDto Audit { get; set; }

        public override async System.Threading.Tasks.Task ActivateStateAsync(string stateId, System.Threading.CancellationToken ct = default(System.Threading.CancellationToken))
        {
            // stateId must be Guid text equal to one CyclePlanStatus entry's Id; otherwise Guid
            // parsing or First throws.
            CyclePlan.Status = CyclePlanStatus.ET.First(x => x.Id == new Guid(stateId));
            // Re-syncs Id in case the plan's Id was changed in place after it was assigned.
            Id = CyclePlan.Id.ToString();
            await base.ActivateStateAsync(stateId, ct).ConfigureAwait(false);
        }

        public bool IsEditable { get; set; }
    }
}
