/*
 * Decides whether this condition's transition is the form's default first action. A default
 * configured on the form's type takes precedence, and the global default is used only when the
 * type has none or the type is not configured. Ids are compared as parsed Guids, so differences in
 * letter case or string format do not matter. A non-parsable id throws.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Settings;

namespace PRIVONOR.Eforms.Statemachine
{
    /// <summary>
    /// An AbstractCondition that returns true if the transitionID (set via this.TransitionId) of the EformsCondition is the default action (specified in the settings)
    /// </summary>
    public class IsDefaultActionCondition : AbstractCondition
    {
        public EformSettingsProvider SettingsProvider { get; set; }

        public override Task<bool> EvalAsync(IProcess context, object eventdata, CancellationToken ct = default)
        {
            var settings = SettingsProvider.Settings;

            var ctx = context as FormProcess;

            var formTypeId = ctx.Form.TypeId;
            var transitionId = new Guid(this.TransitionId);

            if (settings.Types.Any(x => x.Id == formTypeId))
            {
                // The first settings entry with the form's type id is used.
                var defaultFirstAction = settings.Types.First(x => x.Id == formTypeId).UiSettings?.DefaultFirstAction;

                if (defaultFirstAction != null)
                {
                    return Task.FromResult(transitionId == new Guid(defaultFirstAction.Id));
                }
            }

            if (settings.DefaultFirstAction != null)
            {
                return Task.FromResult(transitionId == new Guid(settings.DefaultFirstAction.Id));
            }

            // With no default configured anywhere, no transition counts as the default.
            return Task.FromResult(false);
        }
    }
}
