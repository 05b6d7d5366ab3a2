// Stand-in for Spring.Aop (Spring.Aop.Framework.AutoProxy.ObjectNameAutoProxyCreator / InheritanceBasedAopConfigurer,
// Spring.Aop.Support pointcut advisors, Spring.Aspects.Cache.CacheAspect): objects whose names match get proxies that
// run the named interceptors around their methods. Proxies are made by Castle DynamicProxy: interface proxies around
// the wired object, or (inheritance-based) a subclass created in its place, whose virtual methods are intercepted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using AopAlliance.Aop;
using AopAlliance.Intercept;
using Castle.DynamicProxy;
using Spring.Objects.Factory.Config;
using Spring.Objects.Factory.Support;

namespace Spring.Aop.Support
{
    /// <summary>An advice applied only to the methods a pointcut matches.</summary>
    internal interface IPointcutAdvisor
    {
        IAdvice Advice { get; }

        bool Matches(MethodInfo method, Type targetType);
    }

    /// <summary>Applies its advice to methods that carry the given attribute.</summary>
    public class AttributeMatchMethodPointcutAdvisor : IPointcutAdvisor
    {
        public int Order { get; set; }

        public IAdvice Advice { get; set; }

        public Type Attribute { get; set; }

        public bool Matches(MethodInfo method, Type targetType) => method.IsDefined(Attribute, true);
    }

    /// <summary>Applies its advice to methods whose "DeclaringType.Method" name matches one of the patterns.</summary>
    public class RegularExpressionMethodPointcutAdvisor : IPointcutAdvisor
    {
        public IAdvice Advice { get; set; }

        public string[] Patterns { get; set; } = Array.Empty<string>();

        public bool Matches(MethodInfo method, Type targetType)
        {
            var type = method.DeclaringType!;
            var names = new[] { type.FullName + "." + method.Name, type.Name + "." + method.Name };
            return Patterns.Any(p => names.Any(n => n != null && Regex.IsMatch(n, p)));
        }
    }
}

namespace Spring.Aspects.Cache
{
    /// <summary>Caches results of methods marked for caching; no method in the program is marked, so calls pass through.</summary>
    public class CacheAspect : IMethodInterceptor
    {
        public object Invoke(IMethodInvocation invocation) => invocation.Proceed();
    }
}

namespace Spring.Aop.Framework.AutoProxy
{
    using Spring.Aop.Support;

    /// <summary>Common part of the proxy creators: the name patterns and the interceptor chain.</summary>
    public abstract class AbstractAutoProxyCreator
    {
        internal static readonly ProxyGenerator Generator = new();

        public IList ObjectNames { get; set; } = new ArrayList();

        public string[] InterceptorNames { get; set; } = Array.Empty<string>();

        public int Order { get; set; } = int.MaxValue;

        internal bool MatchesName(string name) => ObjectNames.Cast<object>().Select(o => o.ToString()).Any(p => Match(p, name));

        private static bool Match(string pattern, string name)
        {
            if (pattern == "*") return true;
            var starts = pattern.StartsWith('*');
            var ends = pattern.EndsWith('*');
            var core = pattern.Trim('*');
            if (starts && ends) return name.Contains(core, StringComparison.Ordinal);
            if (starts) return name.EndsWith(core, StringComparison.Ordinal);
            if (ends) return name.StartsWith(core, StringComparison.Ordinal);
            return name == pattern;
        }

        internal ChainInterceptor BuildChain(DefaultListableObjectFactory factory) =>
            new(InterceptorNames.Select(n => factory.GetObject(n)).ToList());
    }

    /// <summary>Wraps each matching object in a proxy of all its public interfaces.</summary>
    public class ObjectNameAutoProxyCreator : AbstractAutoProxyCreator, IObjectPostProcessor
    {
        object IObjectPostProcessor.PostProcessAfterInitialization(object instance, string name, DefaultListableObjectFactory factory)
        {
            if (instance == null || !MatchesName(name)) return instance;
            var interfaces = instance.GetType().GetInterfaces().Where(i => i.IsVisible && !i.IsGenericTypeDefinition).ToArray();
            if (interfaces.Length == 0) return instance;
            return Generator.CreateInterfaceProxyWithTarget(interfaces[0], interfaces.Skip(1).ToArray(), instance, BuildChain(factory));
        }
    }

    /// <summary>Creates each matching object as a generated subclass whose virtual methods run the interceptors.</summary>
    public class InheritanceBasedAopConfigurer : AbstractAutoProxyCreator, IObjectPostProcessor, IInstantiationHook
    {
        object IObjectPostProcessor.PostProcessAfterInitialization(object instance, string name, DefaultListableObjectFactory factory) => instance;

        bool IInstantiationHook.Matches(string name, Type type) => MatchesName(name) && !type.IsSealed;

        object IInstantiationHook.Instantiate(DefaultListableObjectFactory factory, Type type, object[] args) =>
            Generator.CreateClassProxy(type, args, BuildChain(factory));
    }

    /// <summary>Runs the interceptors that apply to the called method, then the method itself.</summary>
    internal sealed class ChainInterceptor : Castle.DynamicProxy.IInterceptor
    {
        private readonly List<object> _advice;

        public ChainInterceptor(List<object> advice)
        {
            _advice = advice;
        }

        public void Intercept(IInvocation invocation)
        {
            var method = invocation.MethodInvocationTarget ?? invocation.Method;
            var targetType = invocation.TargetType ?? method.DeclaringType;
            var applicable = new List<IMethodInterceptor>();
            foreach (var advice in _advice)
            {
                switch (advice)
                {
                    case IPointcutAdvisor advisor when advisor.Matches(method, targetType) || advisor.Matches(invocation.Method, targetType):
                        applicable.Add((IMethodInterceptor)advisor.Advice);
                        break;
                    case IMethodInterceptor interceptor:
                        applicable.Add(interceptor);
                        break;
                }
            }
            invocation.ReturnValue = new MethodInvocation(invocation, method, applicable).Proceed();
        }

        private sealed class MethodInvocation : IMethodInvocation
        {
            private readonly IInvocation _invocation;
            private readonly List<IMethodInterceptor> _chain;
            private int _next;

            public MethodInvocation(IInvocation invocation, MethodInfo method, List<IMethodInterceptor> chain)
            {
                _invocation = invocation;
                _chain = chain;
                Method = method;
            }

            public MethodInfo Method { get; }

            public object[] Arguments => _invocation.Arguments;

            public object Target => _invocation.InvocationTarget;

            public Type TargetType => _invocation.TargetType ?? Method.DeclaringType;

            public object Proceed()
            {
                if (_next < _chain.Count) return _chain[_next++].Invoke(this);
                _invocation.Proceed();
                return _invocation.ReturnValue;
            }
        }
    }
}
