/*
 * Names the audit action types as public static DramerexTypeDto fields, giving callers typed
 * handles into the lookup table whose generic base is parameterised with this class. Unlike
 * ApplicationTypes and AuditStatusTypes, which index ET by key on every read, these are plain
 * fields, so each holds whatever was last assigned to it rather than a value looked up at call
 * time.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;


namespace Dalnetix.Audit.Contract.ET;

/// <summary>
/// Lookup table of audit action types, inheriting its loading and lookup from
/// DramerexTypeEnumerationTable.
/// </summary>
public class ActionTypes : DramerexTypeEnumerationTable<ActionTypes>
{
    /// <summary>
    /// The fields are public and not readonly, so any code can reassign one and every later reader
    /// sees the new value.
    /// </summary>
    public static DramerexTypeDto Lector;
    public static DramerexTypeDto Student;
    public static DramerexTypeDto ScriptExecutor;
    public static DramerexTypeDto Manager;
    public static DramerexTypeDto MonthExport;
    public static DramerexTypeDto Administration;
    public static DramerexTypeDto ShiftState;
    public static DramerexTypeDto Notify;
    public static DramerexTypeDto PrintPDF;
    public static DramerexTypeDto NotifAdmin;
    public static DramerexTypeDto ModifyRequest;
    public static DramerexTypeDto ViewDataOwnerData;
    public static DramerexTypeDto Supervisor;
    public static DramerexTypeDto ImportFromAccount;
    public static DramerexTypeDto Print;
    public static DramerexTypeDto ExportToDistributor;
    public static DramerexTypeDto Accountant;
    public static DramerexTypeDto AddRequest;
    public static DramerexTypeDto PerformanceMonitor;
    public static DramerexTypeDto DocumentConfirm;
    public static DramerexTypeDto Doctor;
    public static DramerexTypeDto Other;
    public static DramerexTypeDto MedicalAdvisor;
    public static DramerexTypeDto ViewActivity;
    public static DramerexTypeDto SupervisorReadOnly;
    public static DramerexTypeDto Representative;
    public static DramerexTypeDto ExportToAccount;
    public static DramerexTypeDto ViewSubordinatesData;
    public static DramerexTypeDto View;
    public static DramerexTypeDto Confirm;
    public static DramerexTypeDto All;
    public static DramerexTypeDto CreateActivity;
    public static DramerexTypeDto Admin;
    public static DramerexTypeDto ExportToBackOffice;
    public static DramerexTypeDto ChangeType;
    public static DramerexTypeDto Edit;
    public static DramerexTypeDto Vip;

    /// <summary>
    /// An explicit static constructor, even an empty one, stops the type being marked
    /// beforefieldinit, so its static initialisation runs exactly at first use of a member.
    /// </summary>
    static ActionTypes()
    {
    }
}
