/*
 * Checks that the eforms configuration wires FORMS_CALC to the calculator the context holds under
 * the name EformsCalculator. The test registers a RecordingCalculator after Init_eforms, runs the
 * action over a FormProcess, and expects the form back as the result and in the calculator. xUnit
 * runs the classes of the SpringContext collection one after another.
 */
using PRIVONOR.Eforms.Contract.Calculation;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Statemachine;
using Spring.Context.Support;
using Spring.FluentContext;
using Welvolor.StateMachine;
using WebClient.Mobile.Config;

namespace Dalnetix.Tests.WebClientConfig;

[Collection("SpringContext")]
public class EformsConfigTests
{
    private sealed class TestContext() : AbstractApplicationContext("hef-test", true, null), IFluentApplicationContext;

    /// <summary>Stands in for the calculator the eforms piece leaves to the deployment.</summary>
    public sealed class RecordingCalculator : ICalculator
    {
        public FormDto? Calculated { get; private set; }

        public void Calculate(FormDto form) => Calculated = form;
    }

    [Fact]
    public async Task Forms_calc_runs_the_EformsCalculator_of_the_context_over_the_process_form()
    {
        var ctx = new TestContext();
        SpringFluentConfig.Init_eforms(ctx);
        // This is registered after Init_eforms, so the test expects FORMS_CALC to find the
        // calculator by its name.
        ctx.RegisterNamed<RecordingCalculator>("EformsCalculator");

        var action = (IAction)ctx.GetObject("FORMS_CALC");
        var form = new FormDto();
        var result = await action.ExecuteAsync(new FormProcess { Form = form });

        Assert.IsType<CalcAction>(action);
        Assert.Equal(ResultState.OK, result.State);
        Assert.Same(form, result.ResultObject);
        // This holds only if the context returns the same calculator instance that the action
        // used.
        Assert.Same(form, ((RecordingCalculator)ctx.GetObject("EformsCalculator")).Calculated);
    }
}
