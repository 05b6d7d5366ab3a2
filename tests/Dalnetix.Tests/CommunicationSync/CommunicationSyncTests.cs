/*
 * Tests mapping between package status values and their string keys. Known statuses round-trip,
 * 'confirmed' maps to Confirmed, and an empty key maps to Unknown. Unknown itself has no key and
 * throws ArgumentOutOfRangeException.
 */
using Seltevan.dalnetix.Communication.Synchronization;
using welvolor.dalnetix.Communication.Messages.Package;

namespace Dalnetix.Tests.CommunicationSync;

public class CommunicationSyncTests
{
    [Fact]
    public void Package_status_keys_round_trip_and_unknown_has_no_key()
    {
        foreach (var status in new[] { PackageBO.Statuses.Created, PackageBO.Statuses.Downloaded, PackageBO.Statuses.ConfirmedWithError })
            Assert.Equal(status, PackageDO.MapStatusKey(PackageDO.MapStatusEnumToKey(status)));

        Assert.Equal(PackageBO.Statuses.Confirmed, PackageDO.MapStatusKey("confirmed"));
        Assert.Equal(PackageBO.Statuses.Unknown, PackageDO.MapStatusKey(""));
        Assert.Throws<ArgumentOutOfRangeException>(() => PackageDO.MapStatusEnumToKey(PackageBO.Statuses.Unknown));
    }
}
