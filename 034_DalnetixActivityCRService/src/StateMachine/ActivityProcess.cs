/*
 * Holds the activity that a state-machine process works on and exposes it through the generic data
 * and data-owner interfaces. Setting Activity copies the activity's Id into the process Id.
 * Activating a state first writes the matching ActivityStates entry into the activity's FSMState
 * and only then runs the base activation.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.StateMachine;

namespace Dalnetix.ActivityCR.Service.StateMachine
{
    public class ActivityProcess : Process, IDataProcess, IDataOwnerProcess
    {
        public object Data
        {
            get
            {
                return Activity;
            }
        }

        public Guid DataOwner
        {
            get
            {
                return Activity.OwnerId;
            }
        }

        private ActivityDto m_actdto;

        public ActivityDto Activity
        {
            get
            {
                return m_actdto;
            }

            set
            {
                // A null assignment is ignored, so the previous activity and process Id stay in
                // place.
                if (value != null)
                {
                    m_actdto = value;
                    this.Id = m_actdto.Id.ToString();
                }
            }
        }

        public GeoAuditInfoDto Audit { get; set; }

        public override async Task ActivateStateAsync(string stateId, CancellationToken ct = default)
        {
            // First throws if no ActivityStates entry has this Guid, and new Guid throws on a
            // malformed stateId, so the base activation is not reached in either case.
            Activity.FSMState = ActivityStates.ET.First(x => x.Id == new Guid(stateId));
            this.Id = Activity.Id.ToString();
            await base.ActivateStateAsync(stateId, ct).ConfigureAwait(false);
        }
        
        public bool IsEditable { get; set; }
    }
}
