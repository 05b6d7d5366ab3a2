/*
 * Lists three SQL execution methods, whose implicit values are 0, 1 and 2 in declaration order.
 */
using System;

namespace TelsaVio.Communication.Messages.Server.Web.Synchronizer
{
    /// <summary> 
    /// method execution
    /// </summary>
    [Serializable]
    public enum SqlExecutionMethodEnum
    {
        ExecuteNonQuery,
        ExecuteScalar,
        ExecuteDataset
    }
}
