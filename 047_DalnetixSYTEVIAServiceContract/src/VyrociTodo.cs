/*
 * Property bag for one Vyroci item: its id, type key, optional parent, investor name, Ziskatel id,
 * value and optional last commission date.
 */
namespace Dalnetix.SYTEVIA.Service.Contract;

public class VyrociTodo
{
    #region Properties

    public System.Guid Id { get; set; }

    public string TypeKey { get; set; }

    public System.Guid? ParentId { get; set; }

    public string InvestorName { get; set; }

    public System.Guid ZiskatelId { get; set; }

    public decimal Value { get; set; }

    public System.DateTime? LastCommissionDate { get; set; }

    #endregion
    #region Ctor

    #endregion
}
