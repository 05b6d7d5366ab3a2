/*
 * Declares the data-access contract for issues: the generic DAO operations for Issue, plus one
 * search that returns its rows as a DataSet.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Issues.Domain;
using System.Data;

namespace Dalnetix.Issues.Dao.Contract;

public interface IIssueDao : IDao<Issue>
{
    /// <summary>
    /// Takes three column lists and filters by date range, institution, id lists and number
    /// strings.
    /// </summary>
    DataSet Search(List<string> columns, List<string> profileColumns, List<string> instColumns,
        DateTime? dateFrom, DateTime? dateTo, Guid? instId,
        List<Guid> types, List<Guid> states, List<Guid> owners, List<Guid> geounits,
        string invoiceNo, string depositNo, string issueNo, string institutionICO);
}
