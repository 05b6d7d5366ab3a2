// Stand-in for AopAlliance.Aop / AopAlliance.Intercept (the AOP Alliance interfaces shipped with Spring.NET).
using System;
using System.Reflection;

namespace AopAlliance.Aop
{
    /// <summary>Marker for every kind of advice.</summary>
    public interface IAdvice
    {
    }
}

namespace AopAlliance.Intercept
{
    /// <summary>An advice that wraps a method call.</summary>
    public interface IMethodInterceptor : AopAlliance.Aop.IAdvice
    {
        object Invoke(IMethodInvocation invocation);
    }

    /// <summary>A method call caught by a proxy; Proceed runs the next interceptor or the target.</summary>
    public interface IMethodInvocation
    {
        MethodInfo Method { get; }

        object[] Arguments { get; }

        object Target { get; }

        Type TargetType { get; }

        object Proceed();
    }
}
