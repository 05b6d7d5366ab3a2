using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values.Report;
using welvolor.dalnetix.Data.Sql.Report;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.Report;

/// <summary>
/// Business object wrapping one RSSettingVO; loading goes through RSSettingDO.
/// </summary>
public class RSSettingBO : IBusinessObject
{
    private RSSettingVO _vo = new();

    public RSSettingBO()
    {
    }

    public RSSettingBO(RSSettingVO pVO)
    {
        // A null argument is replaced by an empty value object, so Values is never null after
        // construction.
        _vo = pVO ?? new RSSettingVO();
    }

    public RSSettingVO Values
    {
        get => _vo;
        set => _vo = value;
    }

    public IValueObject ValuesVO => _vo;

    /// <summary>
    /// Checks, if Object is a New Object and initializes it with data found in the database.
    /// </summary>
    /// <returns>Success of Database select.</returns>
    public bool ensureLoaded()
    {
        // New objects are never looked up and already-loaded ones are not reloaded; only a stored,
        // unloaded object triggers find().
        return _vo.IsNew ? false : _vo.IsLoaded ? true : find();
    }

    public bool find(Guid pId)
    {
        // Replaces the current value object, so any unsaved changes on the old one are discarded.
        _vo = new RSSettingVO(pId);
        return find();
    }

    public bool find()
    {
        return RSSettingDO.Instance.find(_vo);
    }

    public static List<RSSettingVO> list()
    {
        return RSSettingDO.Instance.list();
    }
}
