/*
 * Condition that is true when the process's activity has the activity type set through SetParams,
 * where the type is looked up by key in the ActivityTypeDetails table.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.StateMachine;
using Dalnetix.EnumerationTables;

namespace Dalnetix.ActivityCR.Service.StateMachine
{
    public class ActivityTypeCondition : DalnetixCondition
    {
        public override void SetParams(string parameters)
        {
            // FirstOrDefault gives null for a key that is not in the table.
            ActivityType = ActivityTypeDetails.ET.FirstOrDefault(x => x.Key == parameters);
        }

        public ActivityTypeDto ActivityType { get; set; }

        protected override Task<bool> EvalAsync(IDataProcess context, CancellationToken ct = default)
        {
            // Compares type Ids only, and the context is cast to ActivityProcess.
            return Task.FromResult((context as ActivityProcess).Activity.ActivityTypeId == ActivityType.Id);
        }
    }
}
