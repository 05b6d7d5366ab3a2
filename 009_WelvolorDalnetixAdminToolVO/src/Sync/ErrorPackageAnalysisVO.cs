/*
 * Holds one row of error-package analysis for display: the owning org unit, the user and login,
 * the person type, the package status and type, four lifecycle timestamps, sequence number,
 * counts, size, database version, and the client, user and package Guids. It is a plain read-write
 * property bag with no base type and no logic, and nothing is checked.
 */
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.Sync
{
    public class ErrorPackageAnalysisVO
    {
    public ErrorPackageAnalysisVO()
    {
    }

    public string OrgUnitName
    {
           set;
           get;
    }
    public string UserName
    {
           set;
           get;
    }
    public string Login
    {
           set;
           get;
    }
    public string PersonType
    {
           set;
           get;
    }
    public string Status
    {
           set;
           get;
    }
    public string Type
    {
           set;
           get;
    }
    /// <summary>
    /// The lifecycle timestamps are nullable, so a stage that has not happened stays null, while
    /// the int counters default to 0.
    /// </summary>
    public Nullable<DateTime> Created
    {
           set;
           get;
    }
    public Nullable<DateTime> Generated
    {
           set;
           get;
    }
    public Nullable<DateTime> Downloaded
    {
           set;
           get;
    }
    public Nullable<DateTime> Confirmed
    {
           set;
           get;
    }
    public int SequenceNo
    {
           set;
           get;
    }
    public int RecordCount
    {
           set;
           get;
    }
    public int Nonprocessedcnt
    {
           set;
           get;
    }
    public int Size
    {
           set;
           get;
    }
    public string DBVersion
    {
           set;
           get;
    }
    public System.Guid SyncClientId
    {
           set;
           get;
    }
    public System.Guid UserId
    {
           set;
           get;
    }
    public System.Guid PackageId
    {
           set;
           get;
    }
    }
}
