/*
 * Exercises the request pipeline with small local entity types: RequestFactory builds new, update
 * and delete requests, RequestObjectSerializer turns them into XML and back, RequestObjectComparer
 * reports which synchronized properties differ, and RequestStaticLists links cached request rows
 * to the batches announced to it. Product takes its request name from its Name property, Broken
 * names a property it lacks, and Named carries a localizable key. Further tests cover the batch
 * status moves WorkflowManager allows, BinaryData equality and its SQL literal, and reading the
 * localizable key back out of serialized XML.
 */
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.RPE.Data;
using Welvolor.Dalnetix.AdminTool.RPE.Serialization;
using Welvolor.Dalnetix.AdminTool.RPE.Util;
using BinaryData = Welvolor.Dalnetix.AdminTool.RPE.BinaryData;

namespace Dalnetix.Tests.AdminToolRpe;

public class RpeTests
{
    /// <summary>
    /// A delete of Product { Name = "Old" } gets the display name "Old" from this property, while a
    /// Product with a null Name falls back to the type name "Product".
    /// </summary>
    [RequestNameProperty("Name")]
    public class Product
    {
        [Synchronization] public string Name { get; set; }
        [Synchronization] public int Price { get; set; }
        /// <summary>
        /// Byte arrays with equal content in separate instances count as unchanged, as the comparer
        /// test shows with Image = [1, 2] on both sides.
        /// </summary>
        [Synchronization] public byte[] Image { get; set; }
    }

    /// <summary>
    /// The named property does not exist, so the name lookup throws InvalidOperationException, and
    /// so does comparing a Product against a Broken.
    /// </summary>
    [RequestNameProperty("Missing")]
    public class Broken { }

    public class Named
    {
        /// <summary>
        /// The last test expects "Aspirin" to be read back from this property in the XML of a
        /// serialized new request.
        /// </summary>
        [EntityLocalizableKey] public string Title { get; set; }
    }

    [Fact]
    public void Serializer_round_trips_an_update_request()
    {
        // The explicit "Prod" argument wins over the name that Product's Name would give.
        var request = RequestFactory.CreateUpdateRequest(new Product { Name = "A", Price = 1 }, new Product { Name = "B", Price = 2 }, "Prod");
        request.BatchId = 7;

        // The request id 42 is supplied when deserializing and shows up as copy.RequestId, while
        // BatchId 7 travels inside the serialized data.
        var copy = RequestObjectSerializer.DeserializeRequest(42, RequestObjectSerializer.SerializeRequest(request, true));

        Assert.Equal((42, 7, "Prod", RequestChangeType.Update), (copy.RequestId, copy.BatchId, copy.DisplayName, copy.RequestChangeType));
        Assert.Equal(("A", "B", 2), (((Product)copy.OriginalObject).Name, ((Product)copy.ModifiedObject).Name, ((Product)copy.ModifiedObject).Price));
    }

    [Fact]
    public void Serializer_keeps_a_delete_request_without_batch_or_modified_object()
    {
        var request = RequestFactory.CreateDeleteRequest(new Product { Name = "Old" });

        // The overload without an id is used here; the assertions do not check the request id.
        var copy = RequestObjectSerializer.DeserializeRequest(RequestObjectSerializer.SerializeRequest(request, false));

        Assert.Equal(("Old", RequestChangeType.Delete), (copy.DisplayName, copy.RequestChangeType));
        Assert.Null(copy.BatchId);
        Assert.Null(copy.ModifiedObject);
        // For a delete, the deleted entity comes back as RequestObject, with no modified object
        // and no batch.
        Assert.Equal("Old", ((Product)copy.RequestObject).Name);
    }

    [Fact]
    public void Request_name_comes_from_the_named_property_or_the_type()
    {
        Assert.Equal("Product", RequestFactory.GetRequestNameFromObject(new Product()));
        Assert.Throws<InvalidOperationException>(() => RequestFactory.GetRequestNameFromObject(new Broken()));
    }

    [Fact]
    public void Comparer_marks_only_changed_properties_of_an_update()
    {
        var original = new Product { Name = "A", Price = 1, Image = [1, 2] };
        var info = RequestObjectComparer.BuildRequestChangedInfoFromRequest(
            RequestFactory.CreateUpdateRequest(original, new Product { Name = "A", Price = 5, Image = [1, 2] }));

        Assert.Equal(ModifiedStatus.Update, info.RequestItemType);
        // Only Price differs (1 against 5), so it is the only property marked Update; Name and
        // Image are equal on both sides.
        Assert.Equal(["Price"], info.ChangedProperties.Where(p => p.Status == ModifiedStatus.Update).Select(p => p.PropertyName));

        var same = RequestObjectComparer.BuildRequestChangedInfoFromRequest(
            RequestFactory.CreateUpdateRequest(original, new Product { Name = "A", Price = 1, Image = [1, 2] }));
        // Every synchronized property matches, so the request reports no changes.
        Assert.False(same.HasChanges);
        Assert.Throws<InvalidOperationException>(() =>
            RequestObjectComparer.BuildRequestChangedInfoFromRequest(RequestFactory.CreateUpdateRequest(original, new Broken())));
    }

    /// <summary>
    /// Each row gives a current status, a target status and whether the move is allowed;
    /// NEW_STATUS, which no other row uses, may still move to LOCKED.
    /// </summary>
    [Theory]
    [InlineData("UNLOCKED", "LOCKED", true)]
    [InlineData("UNLOCKED", "VALIDATION_TEST_OK", false)]
    [InlineData("VALIDATION_LIVE_FAIL", "APPLICATION_LIVE_OK", false)]
    [InlineData("VALIDATION_LIVE_FAIL", "VALIDATION_LIVE_OK", true)]
    [InlineData("APPLICATION_LIVE_OK", "UNLOCKED", false)]
    [InlineData("NEW_STATUS", "LOCKED", true)]
    public void Workflow_blocks_listed_status_moves(string current, string target, bool allowed) =>
        Assert.Equal(allowed, WorkflowManager.CanChangeBatchStatus(current, target));

    [Fact]
    public void BinaryData_compares_by_content_and_writes_a_sql_literal()
    {
        // Byte arrays convert to BinaryData implicitly, and two arrays with the same content
        // compare equal.
        BinaryData a = new byte[] { 1, 255 };
        BinaryData b = new byte[] { 1, 255 };

        Assert.Equal(a, b);
        Assert.NotEqual(a, (BinaryData)new byte[] { 1 });
        BinaryData empty = Array.Empty<byte>();
        Assert.Equal(empty, empty.Clone());
        // The bytes 1 and 255 are written as lowercase hex after 0x, so "0x01ff"; a default
        // BinaryData gives only "0x".
        Assert.Equal("0x01ff", a.ToSqlParameterValue());
        Assert.Equal("0x", new BinaryData().ToSqlParameterValue());
    }

    [Fact]
    public void Batch_added_after_its_request_is_found_by_the_batch_lookup()
    {
        // The row already names batch 9, but no batch 9 is known to the cache when it is built.
        var row = new RequestRow { RequestId = 1, BatchId = 9,
            Data = RequestObjectSerializer.SerializeRequest(RequestFactory.CreateDeleteRequest(new Product { Name = "Old" }), false) };
        var cache = new RequestStaticLists(null, [row]);

        // Announcing batch 9 afterwards must make the earlier row reachable through the batch
        // lookup, as the same instance.
        cache.BatchAdded(new BatchRow { BatchId = 9 });

        Assert.Same(row, Assert.Single(cache.GetAllChangedObjects(9)).RequestRow);
    }

    [Fact]
    public void Localizable_key_of_a_new_request_is_read_from_its_modified_object()
    {
        // A new request carries only a modified object, so the key is found there, working from
        // the XML text alone.
        var data = RequestObjectSerializer.SerializeRequest(RequestFactory.CreateNewRequest(new Named { Title = "Aspirin" }), false).OuterXml;

        Assert.Equal("Aspirin", RpeUtil.GetObjectLocalizableKey(data));
    }
}
