/*
 * Pairs a batch row and a request row with the Request object for that row.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Serialization;

namespace Welvolor.Dalnetix.AdminTool.RPE.Data;

public class RequestObjectInfo
{
    public BatchRow Batch { get; set; }
    public RequestRow RequestRow { get; private set; }
    public Request Request { get; private set; }

    public RequestObjectInfo(BatchRow batch, RequestRow requestRow)
    {
        this.Batch = batch;
        this.RequestRow = requestRow;
        // Deserializes the request at construction, so any failure in RequestObjectSerializer
        // surfaces from this constructor.
        this.Request = RequestObjectSerializer.DeserializeRequest(requestRow.RequestId, requestRow.Data);
    }

    /// <summary>
    /// Takes an already built Request. Nothing checks that it matches requestRow.
    /// </summary>
    public RequestObjectInfo(BatchRow batch, RequestRow requestRow, Request request)
    {
        this.Batch = batch;
        this.RequestRow = requestRow;
        this.Request = request;
    }
}
