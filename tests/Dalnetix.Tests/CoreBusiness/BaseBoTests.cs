/*
 * Checks what BaseBo forwards to its DAO by recording each call on an IDao<Thing> made with
 * DispatchProxy.
 */
using System.Reflection;
using Dalnetix.Core.Business;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;

namespace Dalnetix.Tests.CoreBusiness;

public class BaseBoTests
{
    public class Thing : BaseObject;

    public class DaoRecorder : DispatchProxy
    {
        public List<string> Calls = [];
        protected override object Invoke(MethodInfo m, object[] args)
        {
            Calls.Add($"{m.Name}({string.Join(",", args)})");
            // Value-type returns get a default instance so the proxy can return them; void and
            // reference types get null.
            return m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : null;
        }
    }

    [Fact]
    public void Find_reads_without_lock_and_List_applies_the_filter()
    {
        var dao = DispatchProxy.Create<IDao<Thing>, DaoRecorder>();
        var bo = new BaseBo<Thing> { Dao = dao };
        var id = Guid.NewGuid();
        bo.Find(id);
        bo.List();
        // Find passes the id with false and List passes true; the cast through object reaches the
        // recorder behind the proxy.
        Assert.Equal([$"Find({id},False)", "List(True)"], ((DaoRecorder)(object)dao).Calls);
    }
}
