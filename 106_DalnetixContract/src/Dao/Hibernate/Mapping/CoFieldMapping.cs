using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Common.Domain;

namespace Dalnetix.Contract.Dao.Hibernate.Mapping;

/// <summary>
/// Maps a configurable contract field, including its value list, layout membership and history
/// limits.
/// </summary>
public class CoFieldMapping : BaseMap<CoField>
{
    public CoFieldMapping() : base(3108, Cluster.VersionId_1, true, true)
    {
        Table("`T3108_COFIELD`");
        Schema("dbo");

        Map(x => x.DisplayName, "DISPLAYNAME_3108");
        Map(x => x.PlaceHolder, "PLACEHOLDER_3108");
        Map(x => x.Type, "TYPE_3108");
        Map(x => x.LoadFromPrevious, "LOADFROMPREVIOUS_3108");
        Map(x => x.Sorder, "SORDER_3108");
        Map(x => x.DefaultValue, "DEFAULTVALUE_3108");
        Map(x => x.Key, "KEY_3108");
        Map(x => x.IsMandatory, "ISMANDATORY_3108");
        Map(x => x.LogHistory, "LOGHISTORY_3108");
        // A null value means no count limit for history (see CoValueHistoryDao.Save).
        Map(x => x.HistoryItemCount, "HISTORYITEMCOUNT_3108");
        // A null value disables age-based reuse. Otherwise the oldest entry is reused once it is
        // older than this many months.
        Map(x => x.HistoryInMonths, "HISTORYINMONTHS_3108");

        // The three DramerexType-style references each use their own column, so a field can hold a
        // different type in each role.
        References(x => x.ValidationType).Class(typeof(DramerexType)).Column("ID_0023_VALIDATIONTYPE").Fetch.Select();
        References(x => x.WriteThroughType).Class(typeof(DramerexType)).Column("ID_0023_WRITETHROUGHTYPE").Fetch.Select();
        References(x => x.UpItem).Class(typeof(UpItem)).Column("ID_0141_UPITEM").Fetch.Select();

        //Collection Mapping - VALUE LIST
        HasManyActive(x => x.ValueList, "ID_3108_COFIELD", 3109)//column name for owner side, fk2 column reference
            .Inverse()//specifies that this entity is on the opposite side of relation
            .Fetch.Select()
            .OrderBy("SORDER_3109")
            .AsBag();//we dont want some Set, so change it to Bag
        
        //Collection Mapping - GROUP BOXES
        HasManyActive(x => x.FieldGroupboxs, "ID_3108_COFIELD", 3116)//column name for owner side, fk2 column reference
            .Inverse()//specifies that this entity is on the opposite side of relation
            .Fetch.Select()
            .AsBag();//we dont want some Set, so change it to Bag
    }
}
