/*
 * Condition that passes when the key of the form's type is in m_params, or, with Not set, when it
 * is not. A form with no type id or an empty one always fails, whatever Not says.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.ET;
using Dalnetix.StateMachine;

namespace PRIVONOR.Eforms.Statemachine;

public class IsTypeInCondition : DalnetixCondition<FormProcess>
{
    public bool Not { get; set; }
    protected override Task<bool> EvalAsync(FormProcess context, CancellationToken ct = default)
    {
        if (context?.Form?.TypeId == null || context?.Form?.TypeId == System.Guid.Empty)
        {
            return Task.FromResult(false);
        }

        // First throws if no entry in FormTypeDetails.ET has this type id, so an unknown non-empty
        // id raises an exception instead of returning false.
        var type = FormTypeDetails.ET.First(x => x.Id == context.Form.TypeId);

        if (Not)
        {
            return Task.FromResult(!m_params.Contains(type.Key));
        }

        return Task.FromResult(m_params.Contains(type.Key));
    }
}
