/*
 * Checks that SyncHelper remembers synchronised transactions through a cache service faked over a
 * dictionary: Get reads the entry under its first argument, and Add stores its first argument
 * under its second.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.DirectSales.Contract.Dto;
using Dalnetix.Tests.Fakes;
using WebClient.Mobile.Helper;

namespace Dalnetix.Tests.WebClientMobile;

public class SyncHelperTests
{
    [Fact]
    public void A_synchronised_transaction_is_recognised_when_it_comes_again()
    {
        var store = new Dictionary<string, object>();
        var helper = new SyncHelper
        {
            CacheService = Fake.Of<ICacheService>(
                ("Get", a => store.GetValueOrDefault((string)a[0])),
                ("Add", a => store[(string)a[1]] = a[0]))
        };
        var owner = Guid.NewGuid();
        // Each call builds a new but equal transaction, so recognising it depends on its date and
        // owner, not on the object reference.
        DSTransactionDto Tran() => new() { Date = new DateTime(2024, 5, 1), OwnerId = owner };

        Assert.False(helper.CheckIfExists(Tran()));
        helper.Add(Tran());
        helper.Add(Tran());

        Assert.True(helper.CheckIfExists(Tran()));
        // Two Add calls leave one cached list holding a single entry, so a repeated transaction is
        // not stored twice.
        Assert.Single((List<Dalnetix.Core.Dto.ObjectWithIdDto>)store.Values.Single());
        // Another date with the same owner does not count as the same transaction.
        Assert.False(helper.CheckIfExists(new DSTransactionDto { Date = new DateTime(2024, 5, 2), OwnerId = owner }));
        // An object that is not a transaction makes CheckIfExists throw a plain Exception.
        Assert.Throws<Exception>(() => helper.CheckIfExists(new Dalnetix.Core.Dto.ObjectWithIdDto()));
    }
}
