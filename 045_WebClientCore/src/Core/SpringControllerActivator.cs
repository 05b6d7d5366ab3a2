/*
 * Creates MVC controllers from the Spring application context, looking each one up by the simple
 * name of its controller type. The context is fetched once per activator and then reused.
 */
using Microsoft.AspNetCore.Mvc.Controllers;
using Spring.Context;
using Spring.Context.Support;

namespace WebClient.Core.Core;

public class SpringControllerActivator : IControllerActivator
{
    private IApplicationContext _ctx;

    public object Create(Microsoft.AspNetCore.Mvc.ControllerContext actionContext)
    {
        var controllerType = actionContext.ActionDescriptor.ControllerTypeInfo.AsType();
        // The Spring object id must equal the class name without namespace, such as
        // "HomeController".
        return Context.GetObject(controllerType.Name);
    }

    /// <summary>
    /// Does nothing, so the lifetime and disposal of controllers are left to the Spring container.
    /// </summary>
    public virtual void Release(Microsoft.AspNetCore.Mvc.ControllerContext context, object controller)
    {

    }

    private IApplicationContext Context
    {
        get
        {
            if (_ctx == null)
                _ctx = ContextRegistry.GetContext();
            return _ctx;
        }
    }
}
