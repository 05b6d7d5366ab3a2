// Stand-in for Spring.Transaction (Spring.Data): transaction definitions and status, the [Transaction] attribute,
// the attribute source and the interceptor that runs a [Transaction] method inside a transaction of the
// configured transaction manager (commit on return, rollback on exception or when marked rollback-only; Task
// results are waited for).
using System;
using System.Data;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AopAlliance.Intercept;

namespace Spring.Transaction
{
    public enum TransactionPropagation
    {
        Required,
        RequiresNew,
    }

    public interface ITransactionDefinition
    {
        TransactionPropagation PropagationBehavior { get; }

        IsolationLevel TransactionIsolationLevel { get; }

        bool ReadOnly { get; }
    }

    public interface ITransactionStatus
    {
        bool Completed { get; }

        /// <summary>Commit then rolls the transaction back (or, when it joined one, marks that one rollback-only).</summary>
        void SetRollbackOnly();
    }

    public interface IPlatformTransactionManager
    {
        ITransactionStatus GetTransaction(ITransactionDefinition definition);

        void Commit(ITransactionStatus status);

        void Rollback(ITransactionStatus status);
    }

    public class CannotCreateTransactionException : Exception
    {
        public CannotCreateTransactionException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}

namespace Spring.Transaction.Support
{
    public class DefaultTransactionDefinition : ITransactionDefinition
    {
        public TransactionPropagation PropagationBehavior { get; set; } = TransactionPropagation.Required;

        public IsolationLevel TransactionIsolationLevel { get; set; } = IsolationLevel.Unspecified;

        public bool ReadOnly { get; set; }
    }

    public enum TransactionSynchronizationState
    {
        Always,
        OnActualTransaction,
        Never,
    }
}

namespace Spring.Transaction.Config
{
    public static class TxNamespaceUtils
    {
        public const string TRANSACTION_MANAGER_PROPERTY = "TransactionManager";
    }
}

namespace Spring.Transaction.Interceptor
{
    /// <summary>Marks a method (or a class, for all its methods) whose work runs in one transaction.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public class TransactionAttribute : Attribute, ITransactionDefinition
    {
        public TransactionAttribute()
        {
        }

        public TransactionAttribute(TransactionPropagation propagation)
        {
            PropagationBehavior = propagation;
        }

        public TransactionPropagation PropagationBehavior { get; } = TransactionPropagation.Required;

        public IsolationLevel TransactionIsolationLevel => IsolationLevel.ReadCommitted;

        public bool ReadOnly { get; set; }
    }

    /// <summary>Where a method's transaction settings come from.</summary>
    internal interface ITransactionAttributeSource
    {
        ITransactionDefinition ReturnTransactionAttribute(MethodInfo method, Type targetType);
    }

    /// <summary>Reads [Transaction] from the method, else from its class, else (as Spring.NET) from the interface method it implements, else from that interface.</summary>
    public class AttributesTransactionAttributeSource : ITransactionAttributeSource
    {
        public ITransactionDefinition ReturnTransactionAttribute(MethodInfo method, Type targetType)
        {
            var type = targetType ?? method.DeclaringType;
            var attribute = method.GetCustomAttribute<TransactionAttribute>(true) ?? type?.GetCustomAttribute<TransactionAttribute>(true);
            if (attribute != null || type == null || type.IsInterface) return attribute;
            foreach (var face in type.GetInterfaces())
            {
                var map = type.GetInterfaceMap(face);
                var index = Array.FindIndex(map.TargetMethods, m => m.MethodHandle == method.MethodHandle);
                if (index >= 0 && (map.InterfaceMethods[index].GetCustomAttribute<TransactionAttribute>() ?? face.GetCustomAttribute<TransactionAttribute>()) is { } found)
                    return found;
            }
            return null;
        }
    }

    /// <summary>The status of the transaction that the innermost running [Transaction] method runs in.</summary>
    public class TransactionInterceptor
    {
        internal static readonly AsyncLocal<ITransactionStatus> Current = new();

        public static ITransactionStatus CurrentTransactionStatus =>
            Current.Value ?? throw new InvalidOperationException("No transaction aspect-managed TransactionStatus in scope");
    }

    /// <summary>Runs a method that has transaction settings inside a transaction; Task results are waited for first.</summary>
    public class AsyncTransactionInterceptor : IMethodInterceptor
    {
        public IPlatformTransactionManager TransactionManager { get; set; }

        public AttributesTransactionAttributeSource TransactionAttributeSource { get; set; } = new();

        public object Invoke(IMethodInvocation invocation)
        {
            var definition = TransactionAttributeSource.ReturnTransactionAttribute(invocation.Method, invocation.TargetType);
            if (definition == null) return invocation.Proceed();
            var status = TransactionManager.GetTransaction(definition);
            var outer = TransactionInterceptor.Current.Value;
            TransactionInterceptor.Current.Value = status;
            object result;
            try
            {
                result = invocation.Proceed();
                if (result is Task task) task.GetAwaiter().GetResult();
            }
            catch
            {
                TransactionManager.Rollback(status);
                throw;
            }
            finally
            {
                TransactionInterceptor.Current.Value = outer;
            }
            TransactionManager.Commit(status);
            return result;
        }
    }
}
