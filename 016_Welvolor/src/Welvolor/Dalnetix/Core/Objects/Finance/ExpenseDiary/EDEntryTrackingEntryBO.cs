/*
 * Wraps one expense diary tracking entry value object and forwards every data operation to the
 * singleton EDEntryTrackingEntryDO. The held VO is exposed through Values and, as IValueObject,
 * through ValuesVO. None of the data methods read it, so callers pass the VO, entry or id
 * explicitly. Saving and deleting also take the user recorded as the one making the change.
 */
using System;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System.Collections.Generic;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;

public class EDEntryTrackingEntryBO : IBusinessObject
{
    // EDEntryTrackingEntry as VO
    private EDEntryTrackingEntryVO _vo = new();

    public EDEntryTrackingEntryBO()
    {
    }

    public EDEntryTrackingEntryBO(EDEntryTrackingEntryVO pVO)
    {
        // A null argument falls back to an empty VO, so Values is not null after construction.
        _vo = pVO ?? new EDEntryTrackingEntryVO();
    }

    public EDEntryTrackingEntryVO Values
    {
        get => _vo;
        set => _vo = value;
    }

    public IValueObject ValuesVO => _vo;

    public bool SyncSave(EDEntryTrackingEntryVO pEDEntryTrackingEntry)
    {
        return EDEntryTrackingEntryDO.Instance.SyncSave(pEDEntryTrackingEntry);
    }

    /// <summary>
    /// Static overload that syncs straight from a raw data row, without building a VO first.
    /// </summary>
    public static bool SyncSave(System.Data.DataRow pData)
    {
        return EDEntryTrackingEntryDO.Instance.SyncSave(pData);
    }

    public static bool Save(EDEntryTrackingEntryVO pEDEntryTrackingEntry, UserVO pChangeUser)
    {
        return EDEntryTrackingEntryDO.Instance.SaveValue(pEDEntryTrackingEntry, pChangeUser);
    }

    public EDEntryTrackingEntryVO Find(EDEntryTrackingEntryVO pEDEntryTrackingEntry)
    {
        return EDEntryTrackingEntryDO.Instance.Find(pEDEntryTrackingEntry);
    }

    public List<EDEntryTrackingEntryVO> List()
    {
        return EDEntryTrackingEntryDO.Instance.List();
    }

    public static List<EDEntryTrackingEntryVO> FindForEDEntry(EntryVO pEDEntry)
    {
        return EDEntryTrackingEntryDO.Instance.FindForEDEntry(pEDEntry);
    }

    public static bool delete(EDEntryTrackingEntryVO pEDEntry, UserVO pChangeUser)
    {
        return EDEntryTrackingEntryDO.Instance.delete(pEDEntry, pChangeUser);
    }

    /// <summary>
    /// Looks entries up by a plain id rather than by a loaded entry VO.
    /// </summary>
    public static List<EDEntryTrackingEntryVO> FindForTDEntry(Guid pTDEntryId)
    {
        return EDEntryTrackingEntryDO.Instance.FindForTDEntry(pTDEntryId);
    }
}
