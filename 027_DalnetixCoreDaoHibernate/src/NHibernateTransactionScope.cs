using System.Data;
using Dalnetix.Core.ServiceLocator;
using Spring.Data.NHibernate;
using Spring.Transaction;
using Spring.Transaction.Support;
using Locator = Dalnetix.Core.ServiceLocator.Locator;

namespace Dalnetix.Core.Dao.Hibernate;

/// <summary>
/// Manages transaction using a supplied <see cref="HibernateTransactionManager"/>.
/// </summary>
/// <example>
/// Simple example of transaction scope usage that will commit changes made by <c>MyClass</c> to the database:
/// <code>
/// using (NHibernateTransactionScope scope = new NHibernateTransactionScope()) {
///    new MyClass().DoSomething();
///    scope.Complete();  // Commits all changes on success
/// }
/// </code>
/// </example>
public sealed class NHibernateTransactionScope : IDisposable
{
    private readonly HibernateTransactionManager _transactionManager;
    private readonly ITransactionStatus _transactionStatus;

    /// <summary>
    /// Constructs the transaction scope, retrieving an instance of a <see cref="HibernateTransactionManager"/> from the
    /// application's dependency injection container.
    /// </summary>
    public NHibernateTransactionScope() : this(Locator.Get<HibernateTransactionManager>("transactionManager"))
    {
    }

    /// <summary>
    /// Constructs the transaction scope using the supplied <see cref="HibernateTransactionManager"/>.
    /// </summary>
    /// <param name="transactionManager">The transaction manager that should be used.</param>
    public NHibernateTransactionScope(HibernateTransactionManager transactionManager)
    {
        _transactionManager = transactionManager;
        // Required joins a transaction already open on the thread instead of starting a new one.
        // ReadCommitted applies only when a new one is started.
        _transactionStatus = transactionManager.GetTransaction(new DefaultTransactionDefinition
        {
            PropagationBehavior = TransactionPropagation.Required,
            TransactionIsolationLevel = IsolationLevel.ReadCommitted
        });
    }

    /// <summary>
    /// Commits the transaction changes.
    /// If <see cref="Complete"/> is not called, a call to <see cref="Dispose"/> will roll back all changes and the
    /// underlying transaction.
    /// </summary>
    public void Complete()
    {
        // Committing marks the status completed, so the later Dispose does nothing. Without
        // Complete, Dispose rolls the work back.
        _transactionManager.Commit(_transactionStatus);
    }

    /// <summary>
    /// Will roll back changes made in the transaction if it was not completed.
    /// </summary>
    public void Dispose()
    {
        // Skips rollback for a transaction that was already committed or rolled back.
        if (!_transactionStatus.Completed)
        {
            _transactionManager.Rollback(_transactionStatus);
        }
    }
}
