using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Validation;
using Microsoft.Extensions.Logging;

namespace WebClient.Core.Core;

/// <summary>
/// Model binders that allow injection of CancellationtToken into controller action methods, but don't track cancellation.
/// </summary>
public class NoCancellationSupportModelBinder : IModelBinder
{
    /// <summary>
    /// Acts only when the result already holds a CancellationToken; any other result passes through
    /// unchanged.
    /// </summary>
    public Task BindModelAsync(ModelBindingContext bindingContext)
    {
        if (bindingContext.Result.Model is CancellationToken)
        {
            // The cancellation token returned here won't be connected to the request.
            // That avoids the .NET Core MVC framework from canceling the action method execution on web client
            // connection closures.
            object cancellationToken = CancellationToken.None;
            // Clears the whole validation state, then marks the replacement token as exempt from
            // validation.
            bindingContext.ValidationState.Clear();
            bindingContext.ValidationState.Add(cancellationToken, new ValidationStateEntry { SuppressValidation = true });

            // After setting the result, the framework will read in the mocked value and continue as usual.
            bindingContext.Result = ModelBindingResult.Success(cancellationToken);
        }

        return Task.CompletedTask;
    }
}

/// <summary>
/// Model binders that allow injection of CancellationtToken into controller action methods, but don't track cancellation.
/// </summary>
public class NoCancellationTokenModelBinderProvider : IModelBinderProvider
{
    /// <inheritdoc />
    public IModelBinder GetBinder(ModelBinderProviderContext context)
    {
        // Returning null leaves every other parameter type to other providers; a null context also
        // yields null.
        if (context?.Metadata.ModelType != typeof(CancellationToken))
        {
            return null;
        }

        return _modelBinder;
    }

    /// <summary>
    /// One stateless binder instance is shared by all CancellationToken parameters.
    /// </summary>
    private readonly NoCancellationSupportModelBinder _modelBinder = new NoCancellationSupportModelBinder();
}
